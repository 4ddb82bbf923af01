// Stand-in for the game's own server behind NetworkHost: nothing is connected to. It keeps in
// memory the player's record as the game uploads it, logs what else the game sends (requests to
// friends, feedback) and answers from that, in JSON, on a later frame. It starts empty: no other players, no friends, no mail; a
// test may add friends and mail as other players' games would have made them.
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;

public class GameServer : MonoBehaviour
{
	static GameServer sServer;

	/// <summary>Player records as their games upload them, by account (Facebook) id.</summary>
	readonly Dictionary<string, Dictionary<string, object>> mPlayers = new Dictionary<string, Dictionary<string, object>>();
	readonly List<string> mFriends = new List<string>();
	readonly List<object> mMail = new List<object>();

	/// <summary>A fresh engine destroys the hidden object, so the server starts empty again.</summary>
	static GameServer Server { get { return Engine.Hidden(ref sServer, "GameServerStandIn"); } }

	/// <summary>A player's record as its game uploads it (id, name, progress, stars, scores, sunflower, picture), made a friend of the player.</summary>
	public static void AddFriend(string record)
	{
		Dictionary<string, object> player = (Dictionary<string, object>)Json.Deserialize(record);
		Server.mPlayers[(string)player["id"]] = player;
		Server.mFriends.Add((string)player["id"]);
	}

	/// <summary>A request to the player, shaped as Facebook's app requests (id, from, object, action_type, data).</summary>
	public static void AddMail(string request)
	{
		Server.mMail.Add(Json.Deserialize(request));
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
		switch (command)
		{
			case "download":
				return mPlayers.TryGetValue(id, out Dictionary<string, object> record) ? record : null;
			case "friends":
				return mFriends.Select(f => mPlayers[f]).ToList();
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
				return mMail;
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
		else if (command == "delete")
		{
			mMail.RemoveAll(m => ((Dictionary<string, object>)m)["id"].Equals(request["request"]));
		}
		return true;
	}

	static long Score(Dictionary<string, object> player, int level)
	{
		List<object> scores = (List<object>)player["scores"];
		return level < scores.Count ? Convert.ToInt64(scores[level]) : 0;
	}
}
