using System;
using UnityEngine;

/// <summary>
/// Gives the rewards that wait for the player when the loading scene starts: a link that opened
/// the game may carry "rewards=" and the amounts in gift type order (coins, hammers, lives,
/// unlimited hours). They join the player's reward list, which the loading scene hands out and
/// shows; a link gives once.
/// </summary>
public class RewardUtility
{
    static RewardUtility sSelf;
    public static RewardUtility Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new RewardUtility();
            }
            return sSelf;
        }
    }

    string mGivenLink = string.Empty;

    public void GetReward()
    {
        string link = Application.absoluteURL;
        int at = link.IndexOf("rewards=");
        if (at < 0 || link == mGivenLink)
        {
            return;
        }
        mGivenLink = link;

        string[] amounts = link.Substring(at + "rewards=".Length).Split('&')[0].Split(',');
        UserStatusManager.Instance.GetRewardList().Add(new RewardList(Array.ConvertAll(amounts, int.Parse)));
        UserStatusManager.Instance.SaveData();
    }
}
