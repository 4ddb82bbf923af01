// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the result interfaces, the callback
// delegates, HttpMethod and AccessToken. A login's token carries the id of the account in the
// tester's facebook.json and no token string: no sign-in service issues one.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);

	public enum HttpMethod
	{
		GET,
		POST
	}

	public class AccessToken
	{
		/// <summary>The logged-in user's token; null until a login, and in a fresh engine.</summary>
		public static AccessToken CurrentAccessToken { get { return FacebookStandIn.Token; } }
		public string TokenString { get; }
		public string UserId { get; }

		internal AccessToken(string userId)
		{
			UserId = userId;
		}
	}

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
	}

	public interface IShareResult : IResult
	{
	}

	public interface IPayResult : IResult
	{
	}

	/// <summary>
	/// A result the stand-in answers with: a login with its token, cancelled, or failed with an
	/// error message. The raw result is the JSON of its dictionary.
	/// </summary>
	class StandInResult : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
	{
		StandInResult(string error, bool cancelled, AccessToken token = null)
		{
			Error = error;
			Cancelled = cancelled;
			AccessToken = token;
			ResultDictionary = new Dictionary<string, object>();
			if (cancelled)
			{
				ResultDictionary["cancelled"] = true;
			}
			if (error != null)
			{
				ResultDictionary["error"] = error;
			}
			RawResult = JsonSerializer.Serialize(ResultDictionary);
		}

		public static StandInResult Cancel() { return new StandInResult(null, true); }
		public static StandInResult Fail(string error) { return new StandInResult(error, false); }
		public static StandInResult LogIn(AccessToken token) { return new StandInResult(null, false, token); }

		public string Error { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }
		public string RawResult { get; private set; }
		public bool Cancelled { get; private set; }
		/// <summary>A login's token; null in any other result.</summary>
		public AccessToken AccessToken { get; private set; }
	}
}
