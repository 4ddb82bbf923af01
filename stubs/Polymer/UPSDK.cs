// Stand-in for the Polymer ad SDK (UPSDK, UPConstant): the callbacks the game sets and the
// privacy status values. The stand-in's PolyBaseApi invokes these callbacks on later frames.
using System;

namespace Polymer
{
	public static class UPSDK
	{
		public static Action<bool, string> UPSDKInitFinishedCallback;

		public static Action<string, string> UPInterstitialWillShowCallback;
		public static Action<string, string> UPInterstitialDidCloseCallback;

		public static Action<string, string> UPRewardWillOpenCallback;
		public static Action<string, string> UPRewardDidOpenCallback;
		public static Action<string, string> UPRewardDidClickCallback;
		public static Action<string, string> UPRewardDidGivenCallback;
		public static Action<string, string> UPRewardDidAbandonCallback;
		public static Action<string, string> UPRewardDidCloseCallback;
	}

	public static class UPConstant
	{
		public enum UPAccessPrivacyInfoStatusEnum
		{
			UPAccessPrivacyInfoStatusUnset,
			UPAccessPrivacyInfoStatusDenied,
			UPAccessPrivacyInfoStatusFailed
		}
	}
}
