/*
 * Fills the welcome-back reward panel from a list of amounts: each positive amount shows its slot
 * with an "x" count, and zero or less hides that slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PelviRio;
using UnityEngine.Purchasing;

public class UIWelcomebackView : UIMoveAnimationView
{
    public List<GameObject> rewards;
    public List<Text> numbers;
	void Start()
    {

    }

    void Update()
    {
    }

    public void Setup(List<int> reward)
    {
        for (int i = 0; i < reward.Count; ++i)
        {
            if (reward[i] > 0)
            {
                rewards[i].SetActive(true);
                // Slots 0–2 show plain counts and later slots add "h", so 2 in slot 3 shows "x2h";
                // rewards and numbers need at least reward.Count entries.
                if (i < 3)
                {
                    numbers[i].text = "x" + reward[i].ToString();
                }
                else
                {
                    numbers[i].text = "x" + reward[i].ToString() + "h";
                }
            }
            else
            {
                rewards[i].SetActive(false);
            }
        }
    }
}
