/*
 * Holds fixed plugin version strings for the iOS and Android sides of the trace SDK, which the two
 * static getters return unchanged, plus an enum that picks a foreign or domestic zone.
 */
namespace UPTrace {
    public class UPTraceConstant {
        /**
        SDK当前在UnityPlugin中的版本号 和外层SDK版本号无关
        **/
        static readonly string Version_Of_Ios_In_Plugin = "3012.0";
        static readonly string Version_Of_Android_In_Plugin = "3205";

        public enum UPTraceSDKZoneEnum
        {
            //国外区 isCN为NO 
            UPTraceSDKZoneForeign,
            //国内区 isCN为YES 
            UPTraceSDKZoneDomestic,
        }

        /**返回iOS平台的uptraceSDK的版本号*/
        public static string sdkVersionOfIos()
        {
            return Version_Of_Ios_In_Plugin;
        }

        /**返回Android平台的uptraceSDK的版本号*/
        public static string sdkVersionOfAndroid()
        {
            return Version_Of_Android_In_Plugin;
        }
    }
}
