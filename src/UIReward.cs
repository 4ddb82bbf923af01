/*
 * Shows one reward as an icon and a number. UpdateInformation maps an item id to a GiftType and
 * passes it to Setup. Setup turns on only the image whose list index equals that type's numeric
 * value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PelviRio;

public class UIReward : MonoBehaviour 
{
    public List<GameObject> images;
    public Text number;

	// Use this for initialization
	void Start () 
    {

	}

	// Update is called once per frame
	void Update () 
    {
	}

    public void Setup(MyReward reward, string extraText = "x")
    {
        for (int i = 0; i < images.Count; ++i)
        {
            // The images list must follow GiftType's numeric order. A type whose value has no
            // matching index leaves every image off.
            images[i].SetActive(i == (int)reward.type);
        }
        // Unlimited lives are shown in hours, so a value of 2 reads "2h". Every other type is
        // prefixed by extraText, so 3 reads "x3".
        if (reward.type == GiftType.UnlimitedLive)
        {
            number.text = reward.value.ToString() + "h";
        }
        else
        {
            number.text = extraText + reward.value.ToString();
        }
    }

    public void UpdateInformation(int id, int count)
    {
        // Unmatched ids leave the type at MyReward's initial value. Setup runs only when that type
        // is not GiftType.error.
        MyReward temp = new MyReward();
        temp.value = count;
        if (id == UserItemManager.diamondId)
        {
            temp.type = GiftType.Coins;
        }
        else if (id == UserItemManager.hammerId)
        {
            temp.type = GiftType.Hammers;
        }
        else if (id == UserItemManager.staminaId)
        {
            temp.type = GiftType.Lives;
        }
        else if (id == UserItemManager.infiniteId)
        {
            temp.type = GiftType.UnlimitedLive;
        }
        else if (id == UserItemManager.preItem1)
        {
            temp.type = GiftType.PreItem1;
        }
        else if (id == UserItemManager.preItem2)
        {
            temp.type = GiftType.PreItem2;
        }
        else if (id == UserItemManager.preItem3)
        {
            temp.type = GiftType.PreItem3;
        }
        if (temp.type != GiftType.error)
        {
            Setup(temp);
        }
    }
}
