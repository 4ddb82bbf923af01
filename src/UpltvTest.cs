/*
 * Test harness for the ad manager. Start hides the object when _isDebug is off, sets the SDK-init
 * callback, starts initialisation and wires two buttons. One button requests a reward video with
 * logging callbacks; the other logs an A/B config value.
 */
using MiniJSON;
using Polymer;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UpltvTest : MonoBehaviour
{
    public Button _btn;
    public Button _btnGetArgs;

    public bool _isDebug;
    private void Start()
    {
        // Deactivating does not return, so the SDK start and button wiring below still run.
        if (!_isDebug){
            gameObject.SetActive(false);
        }

        // Assigned before InitPolyAdSDK so the callback is in place before initialisation is
        // requested.
        UPSDK.UPSDKInitFinishedCallback = actionForSdkInitFinish;
		Singleton<UpltvManager>.Instance.InitPolyAdSDK();

        _btn.onClick.AddListener(RegeisterAd);

        _btnGetArgs.onClick.AddListener(GetArgs);
    }

    private void actionForSdkInitFinish(bool result, string msg)
    {
        Debug.Log("===> actionForSdkInitFinish Callback r: " + result + ", msg: " + msg);
        PolyBaseApi.initAbtConfigJson("mygameAccountId_123", true, 18, "324000", "gender", 33, new string[] { "This is the first element.", "The second one.", "The last one." });
    }

    public void onUPRewardDidOpenCallback(string placeId, string info)
    {
        Debug.Log("onUPRewardDidOpenCallback" + placeId + info);
    }

    public void onUPRewardDidGivenCallback(string placeId, string info)
    {
        Debug.Log("onUPRewardDidGivenCallback" + placeId + info);
    }

    public void onUPRewardDidAbandonCallback(string placeId, string info)
    {
        Debug.Log("onUPRewardDidAbandonCallback" + placeId + info);
    }

    public void onUPRewardDidCloseCallback(string placeId, string info)
    {
        Debug.Log("onUPRewardDidCloseCallback" + placeId + info);
    }

    public void RegeisterAd()
    {
        // Uses the nine-argument overload, which registers the open, given, abandon and close
        // callbacks and clears the load, will-open and click callbacks.
        Singleton<UpltvManager>.Instance.ShowRewardVideo("adName", null, null, null, onUPRewardDidOpenCallback
            ,
            null, onUPRewardDidGivenCallback, onUPRewardDidAbandonCallback, onUPRewardDidCloseCallback);
		
		print("button Click");	
    }

    public void GetArgs()
    {
        string str = PolyBaseApi.getAbtConfig("gameAwake");
        Debug.Log("==> onBtnGetABConfig_Click:" + str);
    }

}
