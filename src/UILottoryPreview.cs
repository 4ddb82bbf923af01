/*
 * Fills the preview grid, once in Start, with one reward cell per non-paid entry of LottoryDic,
 * keeping only the first entry of RewardType 5.
 */
using UnityEngine;
using PelviRio;
using I2.Loc;
using UnityEngine.UI;

public class UILottoryPreview : UIMoveAnimationView 
{
    public GameObject cell;

	// Use this for initialization
    void Start()
    {
		int index = 0;
		bool bCharacterIn = false;
		for (int i = 0; i < GameLottoryManager.Instance.LottoryDic.Count; i++)
        {
            GameDataLottory data = GameLottoryManager.Instance.LottoryDic[i] as GameDataLottory;
			if(data.LottoryType == "Paid") continue;
			if(data.RewardType == 5)
			{
				if(bCharacterIn) continue;
				else bCharacterIn = true;
			}

            GameObject temp = GameObject.Instantiate(cell);
            temp.transform.SetParent(gridRect, false);
            temp.transform.localScale = Vector3.one * 1.25f;

            UIRewardItem item = temp.GetComponent<UIRewardItem>();
			// A RewardType 5 cell gets -1 as its content and 1 as its number, while other cells
			// show their first reward; index counts only the cells actually created.
			if(data.RewardType == 5)
			{
				item.UpdateInformation(-1, 1, index, data);
			}else
			{
				item.UpdateInformation(data.RewardContent[0], data.RewardNumber[0], index, data);
			}
			buttons.Add(temp.GetComponent<Button>());

			++index;
        }
    }
	
}
