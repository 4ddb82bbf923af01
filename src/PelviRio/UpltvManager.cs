/*
 * Wraps the ad SDK's static API. InitPolyAdSDK starts the SDK once. When the stored privacy-access
 * status is unset or failed, it first asks whether the user is in the EU, and an EU user also
 * waits for the privacy-status notification before initialisation. ShowRewardVideo stores the load
 * callbacks and the reward-event callbacks on the SDK, then shows the named ad only when a reward
 * ad is ready. ParseAdConfig turns a JSON string into a dictionary with MiniJSON.
 */
using Polymer;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

namespace PelviRio
{
    public class UpltvManager : Singleton<UpltvManager>
    {
        /// <summary>
        /// Set on the first InitPolyAdSDK call and never cleared in this class, so every later call
        /// returns at once.
        /// </summary>
        private bool _isInit;

        /// <summary>
        /// Signature of every reward-video callback: a placement id and an info string.
        /// ShowRewardVideo wraps each one in a System.Action&lt;string, string&gt; for the SDK.
        /// </summary>
        public delegate void _delOnUpltvInvoke(string strPlaceId, string strInfo);

        public bool _isShowing = false;
        public bool _isUseDefaultArgs = false;

        public UpltvManager() { }

        /// <summary>
        /// 初始化polySDK
        /// </summary>
        public void InitPolyAdSDK()
        {
            if (_isInit == true)
            {
                return;
            }
            // Set before the asynchronous checks start, so a call made while the EU or privacy
            // callbacks are pending does not start a second chain.
            _isInit = true;

            UPConstant.UPAccessPrivacyInfoStatusEnum accesPrivacyStatus = PolyBaseApi.getAccessPrivacyInfoStatus();
            if (accesPrivacyStatus == UPConstant.UPAccessPrivacyInfoStatusEnum.UPAccessPrivacyInfoStatusUnset ||
                accesPrivacyStatus == UPConstant.UPAccessPrivacyInfoStatusEnum.UPAccessPrivacyInfoStatusFailed)
            {
                // Initialisation moves to isEuropeanUserCallback, so the SDK has not started when
                // this method returns.
                PolyBaseApi.isEuropeanUnionUser(isEuropeanUserCallback);
            }
            else
            {
                PolyBaseApi.initPolyAdSDK(0);
            }
        }

        /// <summary>
        /// Continues the chain from InitPolyAdSDK. For an EU user it requests the privacy status
        /// and leaves initialisation to accessPrivacyInforCallback; for anyone else it initialises
        /// at once.
        /// </summary>
        private void isEuropeanUserCallback(bool result, string msg)
        {
            if (result)
            {
                PolyBaseApi.notifyAccessPrivacyInfoStatus(accessPrivacyInforCallback);
                Debug.Log("Love:IsEuroper User");
            }
            else
            {
                PolyBaseApi.initPolyAdSDK(0);
                Debug.Log("Love:Not Europer User");
            }
        }

        /// <summary>
        /// Initialises whatever status comes back; result and msg are only logged.
        /// </summary>
        private void accessPrivacyInforCallback(UPConstant.UPAccessPrivacyInfoStatusEnum result, string msg)
        {
            PolyBaseApi.initPolyAdSDK(0);
            Debug.Log("Love===> accessPrivacyInforCallback Event result: " + result + "," + msg);
        }

        /// <summary>
        /// 显示视频广告(带具体回调)
        /// 视频广告的开始和结束没法区分 请注意使用情景
        /// </summary>
        /// <param name="strAdName"></param>
        /// <param name="onRewardLoadSuccess"></param>
        /// <param name="onRewardLoadFail"></param>
        /// <param name="onUPRewardDidGivenCallback"></param>
        /// <param name="onUPRewardDidCloseCallback"></param>
        /// <param name="onUPRewardDidAbandonCallback"></param>
        public void ShowRewardVideo(string strAdName, _delOnUpltvInvoke onRewardLoadSuccess, _delOnUpltvInvoke onRewardLoadFail,
            _delOnUpltvInvoke onUPRewardDidGivenCallback, _delOnUpltvInvoke onUPRewardDidCloseCallback
            , _delOnUpltvInvoke onUPRewardDidAbandonCallback = null)
        {
            // Uses null for the will-open, did-open and click callbacks. The parameter order
            // differs from the full overload, which takes abandon before close.
            ShowRewardVideo(strAdName, onRewardLoadSuccess, onRewardLoadFail, null, null, null, onUPRewardDidGivenCallback, onUPRewardDidAbandonCallback, onUPRewardDidCloseCallback);
        }

        /// <summary>
        /// Every callback may be null. A null callback sets the matching SDK field to null instead
        /// of keeping an earlier registration.
        /// </summary>
        public void ShowRewardVideo(string strAdName, _delOnUpltvInvoke onRewardLoadSuccess, _delOnUpltvInvoke onRewardLoadFail,
            _delOnUpltvInvoke onUPRewardWillOpenCallback, _delOnUpltvInvoke onUPRewardDidOpenCallback, _delOnUpltvInvoke onUPRewardDidClickCallback,
            _delOnUpltvInvoke onUPRewardDidGivenCallback, _delOnUpltvInvoke onUPRewardDidAbandonCallback, _delOnUpltvInvoke onUPRewardDidCloseCallback)
        {
            // A null or empty name returns before any callback is touched, so earlier
            // registrations stay.
            if (string.IsNullOrEmpty(strAdName))
            {
                return;
            }

            PolyBaseApi.setRewardVideoLoadCallback(
                   onRewardLoadSuccess == null ? null : new System.Action<string, string>(onRewardLoadSuccess.Invoke),
                   onRewardLoadFail == null ? null : new System.Action<string, string>(onRewardLoadFail.Invoke)
               );

            // These SDK fields are static, so each call replaces the callbacks of the previous
            // call.
            UPSDK.UPRewardWillOpenCallback = onUPRewardWillOpenCallback == null ? null : new System.Action<string, string>(onUPRewardWillOpenCallback.Invoke);
            UPSDK.UPRewardDidOpenCallback = onUPRewardDidOpenCallback == null ? null : new System.Action<string, string>(onUPRewardDidOpenCallback.Invoke);
            UPSDK.UPRewardDidClickCallback = onUPRewardDidClickCallback == null ? null : new System.Action<string, string>(onUPRewardDidClickCallback.Invoke);
            UPSDK.UPRewardDidGivenCallback = onUPRewardDidGivenCallback == null ? null : new System.Action<string, string>(onUPRewardDidGivenCallback.Invoke);
            UPSDK.UPRewardDidAbandonCallback = onUPRewardDidAbandonCallback == null ? null : new System.Action<string, string>(onUPRewardDidAbandonCallback.Invoke);
            UPSDK.UPRewardDidCloseCallback = onUPRewardDidCloseCallback == null ? null : new System.Action<string, string>(onUPRewardDidCloseCallback.Invoke);

            // When no reward ad is ready nothing is shown, but the callbacks set above stay
            // registered.
            if (PolyBaseApi.isRewardReady())
            {
                PolyBaseApi.showRewardAd(strAdName);
            }
        }

        /// <summary>
        /// Null or empty input gives an empty dictionary. Otherwise the result is cast with as,
        /// which gives null when the parsed value is not a Dictionary&lt;string, object&gt;.
        /// </summary>
        public Dictionary<string, object> ParseAdConfig(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return new Dictionary<string, object>();
            }
            return MiniJSON.Json.Deserialize(str) as Dictionary<string, object>;
        }
    }
}
