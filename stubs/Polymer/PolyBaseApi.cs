// Stand-in for the Polymer ad SDK's PolyBaseApi: no ad network. Ads are always loaded; one shows
// at a time. Showing a rewarded video calls will-open and did-open, then did-give-reward, then
// did-close, each on a later frame; an interstitial calls will-show, then did-close. Init and
// the privacy checks answer on a later frame. Calls are logged with Debug.Log; no network
// address is contacted and no remote A/B config exists, so a config is an empty JSON object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Polymer
{
	public static class PolyBaseApi
	{
		// EU and EEA countries, whose players are asked for privacy consent.
		const string ConsentRegions = "AT BE BG HR CY CZ DK EE FI FR DE GR HU IE IT LV LT LU MT NL PL PT RO SK SI ES SE IS LI NO";

		public static UPConstant.UPAccessPrivacyInfoStatusEnum getAccessPrivacyInfoStatus()
		{
			return PolymerStandIn.State.privacyStatus;
		}

		/// <summary>Answers from the region of the system's culture (no location service here).</summary>
		public static void isEuropeanUnionUser(Action<bool, string> callback)
		{
			string region = SystemRegion();
			bool inEu = region != null && Array.IndexOf(ConsentRegions.Split(' '), region) >= 0;
			Debug.Log("Polymer stand-in: EU user check, region " + (region ?? "unknown") + ": " + inEu);
			Engine.Later(() =>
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
			PolymerStandIn sdk = PolymerStandIn.State;
			sdk.privacyStatus = UPConstant.UPAccessPrivacyInfoStatusEnum.UPAccessPrivacyInfoStatusDenied;
			Debug.Log("Polymer stand-in: no privacy dialog in this build, consent denied");
			Engine.Later(() =>
			{
				if (callback != null)
				{
					callback(sdk.privacyStatus, "no privacy dialog in this build");
				}
			});
		}

		public static void initPolyAdSDK(int zone)
		{
			PolymerStandIn sdk = PolymerStandIn.State;
			if (sdk.initStarted)
			{
				Debug.Log("Polymer stand-in: init already started");
				return;
			}
			sdk.initStarted = true;
			Debug.Log("Polymer stand-in: init, zone " + zone);
			Engine.Later(() => Invoke(UPSDK.UPSDKInitFinishedCallback, true, "init finished (stand-in, no ad network)"));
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
			Engine.Later(() => Invoke(success, "reward", "reward video loaded"));
		}

		public static bool isRewardReady()
		{
			return !PolymerStandIn.State.showing.Contains("rewarded video");
		}

		public static void showRewardAd(string placeId)
		{
			Show("rewarded video", placeId, UPSDK.UPRewardDidCloseCallback,
				() =>
				{
					Invoke(UPSDK.UPRewardWillOpenCallback, placeId, "reward video will open");
					Invoke(UPSDK.UPRewardDidOpenCallback, placeId, "reward video did open");
				},
				() => Invoke(UPSDK.UPRewardDidGivenCallback, placeId, "reward given"));
		}

		public static bool isInterstitialReady(string placeId)
		{
			return !PolymerStandIn.State.showing.Contains("interstitial");
		}

		public static void showInterstitialAd(string placeId)
		{
			Show("interstitial", placeId, UPSDK.UPInterstitialDidCloseCallback, () => Invoke(UPSDK.UPInterstitialWillShowCallback, placeId, "interstitial will show"));
		}

		/// <summary>Shows an ad of this kind unless one is showing: each step on its own later frame, then it closes.</summary>
		static void Show(string kind, string placeId, Action<string, string> closed, params Action[] steps)
		{
			HashSet<string> showing = PolymerStandIn.State.showing;
			if (!showing.Add(kind))
			{
				Debug.Log("Polymer stand-in: " + kind + " is showing already, " + placeId + " not shown");
				return;
			}
			Debug.Log("Polymer stand-in: " + kind + " " + placeId + " shown");
			Engine.Later(steps.Append(() =>
			{
				showing.Remove(kind);
				Debug.Log("Polymer stand-in: " + kind + " " + placeId + " closed");
				Invoke(closed, placeId, kind + " closed");
			}).ToArray());
		}

		static void Invoke<T>(Action<T, string> callback, T first, string message)
		{
			if (callback != null)
			{
				callback(first, message);
			}
		}
	}

	/// <summary>Hidden object that holds the SDK's state (Engine.Hidden).</summary>
	class PolymerStandIn : MonoBehaviour
	{
		static PolymerStandIn sStandIn;

		internal UPConstant.UPAccessPrivacyInfoStatusEnum privacyStatus = UPConstant.UPAccessPrivacyInfoStatusEnum.UPAccessPrivacyInfoStatusUnset;
		internal bool initStarted;
		/// <summary>The kinds of ad showing now (a rewarded video, an interstitial).</summary>
		internal readonly HashSet<string> showing = new HashSet<string>();

		public static PolymerStandIn State { get { return Engine.Hidden(ref sStandIn, "PolymerStandIn"); } }
	}
}
