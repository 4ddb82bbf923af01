// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): initialises at once. A login
// takes the account the tester names in facebook.json in the save folder (its id and name), else
// answers cancelled; a Graph call, app request or share answers with an error, each on a later
// frame. No network address is contacted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		const string NotInitialised = "Facebook is not initialised: FB.Init was not called";
		const string NotLoggedIn = "Not logged in to Facebook";
		const string NoNetwork = "No network: Facebook cannot be reached";

		/// <summary>True once FB.Init ran in this engine's life; a fresh engine starts uninitialised.</summary>
		public static bool IsInitialized { get { return FacebookStandIn.Initialised; } }

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		/// <summary>The tester's file in the save folder: the account a login takes (id, name), and its friends and mail for the game-server stand-in.</summary>
		internal static string AccountFile { get { return Path.Combine(Application.persistentDataPath, "facebook.json"); } }

		/// <summary>The tester's file as JSON, or null when there is none.</summary>
		internal static Dictionary<string, object> Account()
		{
			return File.Exists(AccountFile) ? (Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(AccountFile)) : null;
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			FacebookStandIn.State.initialised = true;
			Debug.Log("Facebook stand-in: initialised (no network; a login takes the account in facebook.json)");
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void ActivateApp()
		{
			Debug.Log("Facebook stand-in: app activated");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			string asked = permissions == null ? string.Empty : string.Join(",", permissions);
			Dictionary<string, object> account = IsInitialized ? Account() : null;
			if (account == null)
			{
				Debug.Log("Facebook stand-in: login with read permissions [" + asked + "] refused (no facebook.json in the save folder)");
				Answer(callback, IsInitialized ? StandInResult.Cancel() : StandInResult.Fail(NotInitialised));
				return;
			}
			FacebookStandIn.State.token = new AccessToken((string)account["id"]);
			Debug.Log("Facebook stand-in: logged in as " + account["name"] + " (" + account["id"] + ") with read permissions [" + asked + "]");
			Answer(callback, StandInResult.LogIn(AccessToken.CurrentAccessToken));
		}

		public static void LogOut()
		{
			FacebookStandIn.State.token = null;
			Debug.Log("Facebook stand-in: logged out");
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Debug.Log("Facebook stand-in: Graph " + method + " " + query + " not sent (no network)");
			Answer(callback, StandInResult.Fail(IsInitialized ? "No network: the Graph API cannot be reached" : NotInitialised));
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Debug.Log("Facebook stand-in: app request \"" + message + "\" not sent");
			Answer(callback, StandInResult.Fail(!IsInitialized ? NotInitialised : IsLoggedIn ? NoNetwork : NotLoggedIn));
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Debug.Log("Facebook stand-in: share of " + contentURL + " not sent");
			Answer(callback, StandInResult.Fail(!IsInitialized ? NotInitialised : IsLoggedIn ? NoNetwork : NotLoggedIn));
		}

		static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
		{
			if (callback != null)
			{
				Engine.Later(() => callback(result));
			}
		}
	}

	/// <summary>Hidden object that holds whether the SDK is initialised and the login's token (Engine.Hidden).</summary>
	class FacebookStandIn : MonoBehaviour
	{
		static FacebookStandIn sStandIn;

		internal bool initialised;
		internal AccessToken token;

		public static bool Initialised { get { return sStandIn != null && sStandIn.initialised; } }

		public static AccessToken Token { get { return sStandIn == null ? null : sStandIn.token; } }

		public static FacebookStandIn State { get { return Engine.Hidden(ref sStandIn, "FacebookStandIn"); } }
	}
}
