// Stand-in for the server that checks the store receipts the game posts (UserSocialManager.crVerify).
// Nothing is connected to, so no purchase can be confirmed: every receipt is answered as not
// verified, with an errorCode other than 0.
using System.Text;
using MiniJSON;
using UnityEngine;

public static class ReceiptServer
{
	/// <summary>The answer to a posted receipt check: JSON with errorCode 1.</summary>
	public static string Check(string url, byte[] postData)
	{
		Debug.Log("Receipt server stand-in: " + url + " " + Encoding.UTF8.GetString(postData) + " not verified");
		return Json.Serialize(new System.Collections.Generic.Dictionary<string, object> { { "errorCode", 1 }, { "message", "receipt not verified" } });
	}
}
