/*
 * Popup that shows a login-streak reward: Init writes the day count, switches on the reward icons
 * whose item ids appear in the bonus array and labels each gift with its amount, and the Claim
 * button closes the view.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using PelviRio;

public class UILoginBonusView : UIMoveAnimationView
{
    [SerializeField]
    private Text EntryText;
    [SerializeField]
    private GridLayoutGroup GiftImages;
    [SerializeField]
    private Button Claim;
    

    public List<GameObject> items;
    

    // Use this for initialization
    void Start()
    {
        Claim.onClick.AddListener(delegate 
        {
            Close();
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(int[] bonus,int[] count,int day)
    {
        EntryText.text = "You got a gift for logged in <color=#fe69d6><size=60>" + day.ToString() + "</size></color> days";
        int[] rewardItem = { UserItemManager.diamondId,UserItemManager.hammerId,UserItemManager.preItem1,UserItemManager.preItem2,UserItemManager.preItem3,UserItemManager.staminaId,UserItemManager.infiniteId};
        // Each of the seven slots in items matches the id at the same index in rewardItem and is
        // shown only if that id appears anywhere in bonus, so items needs at least seven entries.
        for(int i =0; i < 7; i++)
        {
            int item =rewardItem[i];
            bool bActive = false;
            for (int j = 0; j<bonus.Length;j++)
            {
                if (bonus[j]== item)
                {
                    bActive = true;
                    break;
                }
            }
            items[i].SetActive(bActive);
        }
        Text[] texts = GiftImages.GetComponentsInChildren<Text>();
        // Labels pair bonus[i] and count[i] with the i-th Text under GiftImages, so bonus needs at
        // least count.Length entries; a FreeTime amount of 30 reads "x30min".
        for (int i = 0; i < count.Length; i++)
        {
            if(bonus[i] == (int)GameItemManager.ItemType.FreeTime)
            {
                texts[i].text = "x" + count[i].ToString() + "min";
            }
            else
            {
                texts[i].text = "x" + count[i].ToString();
            }
        }
    } 
    
}
