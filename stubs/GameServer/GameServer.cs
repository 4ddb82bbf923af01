// Stand-in for the game's own server behind NetworkHost: nothing is connected to. It keeps in
// memory the player's record as the game uploads it, logs what else the game sends (requests to
// friends, feedback) and answers from that, in JSON, on a later frame. The friends' records and
// the mail of the account in the tester's facebook.json (see FB.Account) are answered to that
// account only; a mail the game deletes is taken out of the file too, so it stays gone at the
// next start. Without the file there are no friends and no mail.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using MiniJSON;
using UnityEngine;

public class GameServer : MonoBehaviour
{
	static GameServer sServer;

	/// <summary>Player records as their games upload them, by account (Facebook) id.</summary>
	readonly Dictionary<string, Dictionary<string, object>> mPlayers = new Dictionary<string, Dictionary<string, object>>();
	readonly List<string> mFriends = new List<string>();
	/// <summary>The tester's file (id, name, friends, mail); null without it.</summary>
	Dictionary<string, object> mAccount;

	/// <summary>A fresh engine destroys the hidden object, so the server starts again from the file.</summary>
	static GameServer Server { get { return Engine.Hidden(ref sServer, "GameServerStandIn"); } }

	void Awake()
	{
		mAccount = FB.Account();
		if (mAccount != null)
		{
			foreach (Dictionary<string, object> friend in (List<object>)mAccount["friends"])
			{
				mPlayers[(string)friend["id"]] = friend;
				mFriends.Add((string)friend["id"]);
			}
		}
	}

	/// <summary>Answers the command with body (JSON, "id" the asking player's account) on a later frame.</summary>
	public static void Request(string command, string body, Action<string> answer)
	{
		string reply = Json.Serialize(Server.Answer(command, (Dictionary<string, object>)Json.Deserialize(body)));
		Engine.Later(() => answer(reply));
	}

	object Answer(string command, Dictionary<string, object> request)
	{
		string id = (string)request["id"];
		bool bAccount = mAccount != null && id == (string)mAccount["id"];
		switch (command)
		{
			case "download":
				return mPlayers.TryGetValue(id, out Dictionary<string, object> record) ? record : null;
			case "friends":
				return bAccount ? mFriends.Select(f => mPlayers[f]).ToList() : new List<Dictionary<string, object>>();
			case "players":
				return mPlayers.Values.Where(p => ((List<object>)request["ids"]).Contains(p["id"])).ToList();
			case "scores":
				int level = Convert.ToInt32(request["level"]);
				return mPlayers.Values
					.Where(p => Score(p, level) > 0 && (!request.ContainsKey("ids") || ((List<object>)request["ids"]).Contains(p["id"])))
					.OrderByDescending(p => Score(p, level)).Take(30)
					.Select(p => new Dictionary<string, object> { { "id", p["id"] }, { "name", p["name"] }, { "picture", p["picture"] }, { "score", Score(p, level) } })
					.ToList();
			case "sunflower":
				List<Dictionary<string, object>> ranked = mPlayers.Values.Where(p => Convert.ToInt64(p["sunflower"]) > 0).OrderByDescending(p => Convert.ToInt64(p["sunflower"])).ToList();
				int place = ranked.FindIndex(p => (string)p["id"] == id);
				return new Dictionary<string, object> { { "users", ranked.Take(10).ToList() }, { "rank", place < 0 ? -1 : place + 1 } };
			case "mail":
				return bAccount ? mAccount["mail"] : new List<object>();
		}
		Debug.Log("Game server stand-in: " + command + " " + Json.Serialize(request));
		if (command == "upload")
		{
			mPlayers[id] = request;
		}
		else if (command == "purchase")
		{
			// No store to check a receipt against: a purchase is never verified, as billing answers unpaid.
			return false;
		}
		else if (command == "delete" && bAccount)
		{
			((List<object>)mAccount["mail"]).RemoveAll(m => ((Dictionary<string, object>)m)["id"].Equals(request["request"]));
			File.WriteAllText(FB.AccountFile, Json.Serialize(mAccount));
		}
		return true;
	}

	static long Score(Dictionary<string, object> player, int level)
	{
		List<object> scores = (List<object>)player["scores"];
		return level < scores.Count ? Convert.ToInt64(scores[level]) : 0;
	}
}
