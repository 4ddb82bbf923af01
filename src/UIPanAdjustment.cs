/*
 * When a banner is shown, Awake raises this RectTransform by 120 and sets its height delta to 240.
 */
using UnityEngine;

public class UIPanAdjustment : MonoBehaviour
{
	void Awake()
	{
		if (GameLevelManager.Instance.HaveBanner)
		{
			RectTransform rt = GetComponent<RectTransform>();
			rt.anchoredPosition = new Vector2(0, 120);
			rt.sizeDelta = new Vector2(0, 240);
		}
	}

	void Update()
	{
	}
}
