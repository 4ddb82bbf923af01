// Stand-in for the Polymer ad SDK's PolyBaseApi: no ad network. Ads are always loaded; one shows
// at a time. Showing a rewarded video calls will-open and did-open, then did-give-reward, then
// did-close, each on a later frame; an interstitial calls will-show, then did-close. Init and
// the privacy checks answer on a later frame. Calls are logged with Debug.Log; no network
// address is contacted and no remote A/B config exists, so a config is an empty JSON object.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace Polymer
{
	public static class PolyBaseApi
	{
		// EU and EEA countries, whose players are asked for privacy consent.
		const string ConsentRegions = "AT BE BG HR CY CZ DK EE FI FR DE GR HU IE IT LV LT LU MT NL PL PT RO SK SI ES SE IS LI NO";

		public static UPConstant.UPAccessPrivacyInfoStatusEnum getAccessPrivacyInfoStatus()
		{
			return AdFrames.State.privacyStatus;
		}

		/// <summary>Answers from the region of the system's culture (no location service here).</summary>
		public static void isEuropeanUnionUser(Action<bool, string> callback)
		{
			string region = SystemRegion();
			bool inEu = region != null && Array.IndexOf(ConsentRegions.Split(' '), region) >= 0;
			Debug.Log("Polymer stand-in: EU user check, region " + (region ?? "unknown") + ": " + inEu);
			AdFrames.Later(() =>
			{
				if (callback != null)
				{
					callback(inEu, "region " + (region ?? "unknown"));
				}
			});
		}

		static string SystemRegion()
		{
			string culture = CultureInfo.CurrentCulture.Name;
			if (string.IsNullOrEmpty(culture))
			{
				return null;
			}
			try
			{
				return new RegionInfo(culture).TwoLetterISORegionName;
			}
			catch (ArgumentException)
			{
				return null;
			}
		}

		/// <summary>There is no consent dialog to show here, so consent is not given.</summary>
		public static void notifyAccessPrivacyInfoStatus(Action<UPConstant.UPAccessPrivacyInfoStatusEnum, string> callback)
		{
			AdFrames sdk = AdFrames.State;
			sdk.privacyStatus = UPConstant.UPAccessPrivacyInfoStatusEnum.UPAccessPrivacyInfoStatusDenied;
			Debug.Log("Polymer stand-in: no privacy dialog in this build, consent denied");
			AdFrames.Later(() =>
			{
				if (callback != null)
				{
					callback(sdk.privacyStatus, "no privacy dialog in this build");
				}
			});
		}

		public static void initPolyAdSDK(int zone)
		{
			AdFrames sdk = AdFrames.State;
			if (sdk.initStarted)
			{
				Debug.Log("Polymer stand-in: init already started");
				return;
			}
			sdk.initStarted = true;
			Debug.Log("Polymer stand-in: init, zone " + zone);
			AdFrames.Later(() => Invoke(UPSDK.UPSDKInitFinishedCallback, true, "init finished (stand-in, no ad network)"));
		}

		public static void initAbtConfigJson(string gameAccountId, bool completeTask, int isPaid, string promotionChannelName, string gender, int age, string[] tags = null)
		{
			Debug.Log("Polymer stand-in: A/B config for account " + gameAccountId + ", completeTask " + completeTask + ", paid " + isPaid
				+ ", channel " + promotionChannelName + ", gender " + gender + ", age " + age + ", tags [" + (tags == null ? string.Empty : string.Join(", ", tags)) + "]");
		}

		public static string getAbtConfig(string placeId)
		{
			Debug.Log("Polymer stand-in: no remote A/B config for " + placeId);
			return "{}";
		}

		public static void setRewardVideoLoadCallback(Action<string, string> success, Action<string, string> fail)
		{
			// The video is loaded already, so the load succeeds.
			AdFrames.Later(() => Invoke(success, "reward", "reward video loaded"));
		}

		public static bool isRewardReady()
		{
			return !AdFrames.State.rewardShowing;
		}

		public static void showRewardAd(string placeId)
		{
			AdFrames sdk = AdFrames.State;
			if (sdk.rewardShowing)
			{
				Debug.Log("Polymer stand-in: a rewarded video is showing already, " + placeId + " not shown");
				return;
			}
			sdk.rewardShowing = true;
			Debug.Log("Polymer stand-in: rewarded video " + placeId + " shown");
			AdFrames.Later(
				() =>
				{
					Invoke(UPSDK.UPRewardWillOpenCallback, placeId, "reward video will open");
					Invoke(UPSDK.UPRewardDidOpenCallback, placeId, "reward video did open");
				},
				() => Invoke(UPSDK.UPRewardDidGivenCallback, placeId, "reward given"),
				() =>
				{
					sdk.rewardShowing = false;
					Debug.Log("Polymer stand-in: rewarded video " + placeId + " closed");
					Invoke(UPSDK.UPRewardDidCloseCallback, placeId, "reward video closed");
				});
		}

		public static bool isInterstitialReady(string placeId)
		{
			return !AdFrames.State.interstitialShowing;
		}

		public static void showInterstitialAd(string placeId)
		{
			AdFrames sdk = AdFrames.State;
			if (sdk.interstitialShowing)
			{
				Debug.Log("Polymer stand-in: an interstitial is showing already, " + placeId + " not shown");
				return;
			}
			sdk.interstitialShowing = true;
			Debug.Log("Polymer stand-in: interstitial " + placeId + " shown");
			AdFrames.Later(
				() => Invoke(UPSDK.UPInterstitialWillShowCallback, placeId, "interstitial will show"),
				() =>
				{
					sdk.interstitialShowing = false;
					Debug.Log("Polymer stand-in: interstitial " + placeId + " closed");
					Invoke(UPSDK.UPInterstitialDidCloseCallback, placeId, "interstitial closed");
				});
		}

		static void Invoke<T>(Action<T, string> callback, T first, string message)
		{
			if (callback != null)
			{
				callback(first, message);
			}
		}
	}

	/// <summary>
	/// Hidden object that holds the SDK's state and runs its callbacks on later frames. A fresh
	/// engine destroys it, so the SDK starts afresh with the next player.
	/// </summary>
	class AdFrames : MonoBehaviour
	{
		static AdFrames sRunner;

		internal UPConstant.UPAccessPrivacyInfoStatusEnum privacyStatus = UPConstant.UPAccessPrivacyInfoStatusEnum.UPAccessPrivacyInfoStatusUnset;
		internal bool initStarted;
		internal bool rewardShowing;
		internal bool interstitialShowing;

		public static AdFrames State
		{
			get
			{
				if (sRunner == null)
				{
					GameObject go = new GameObject("PolymerStandIn");
					go.hideFlags = HideFlags.HideAndDontSave;
					UnityEngine.Object.DontDestroyOnLoad(go);
					sRunner = go.AddComponent<AdFrames>();
				}
				return sRunner;
			}
		}

		/// <summary>Runs each step on its own later frame, in order.</summary>
		public static void Later(params Action[] steps)
		{
			Engine.Later(steps);
		}
	}
}
