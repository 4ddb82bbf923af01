// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): initialises at once and never
// logs in. A login answers cancelled and a Graph call, app request or share answers with an
// error, each on a later frame. No network address is contacted.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		const string NotInitialised = "Facebook is not initialised: FB.Init was not called";
		const string NotLoggedIn = "Not logged in to Facebook";

		/// <summary>True once FB.Init ran in this engine's life; a fresh engine starts uninitialised.</summary>
		public static bool IsInitialized { get { return FacebookFrames.Initialised; } }

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			FacebookFrames.State.initialised = true;
			Debug.Log("Facebook stand-in: initialised (no network, nobody can log in)");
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
			Debug.Log("Facebook stand-in: login with read permissions [" + asked + "] refused (no login in this build)");
			Answer(callback, IsInitialized ? StandInResult.Cancel() : StandInResult.Fail(NotInitialised));
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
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
			Answer(callback, StandInResult.Fail(IsInitialized ? NotLoggedIn : NotInitialised));
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Debug.Log("Facebook stand-in: share of " + contentURL + " not sent");
			Answer(callback, StandInResult.Fail(IsInitialized ? NotLoggedIn : NotInitialised));
		}

		static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
		{
			if (callback != null)
			{
				Engine.Later(() => callback(result));
			}
		}
	}

	/// <summary>Hidden object that holds whether the SDK is initialised (Engine.Hidden).</summary>
	class FacebookFrames : MonoBehaviour
	{
		static FacebookFrames sRunner;

		internal bool initialised;

		public static bool Initialised { get { return sRunner != null && sRunner.initialised; } }

		public static FacebookFrames State { get { return Engine.Hidden(ref sRunner, "FacebookStandIn"); } }
	}
}
