/*
 * Shows a countdown button for the current pack sale. StartToUpdate restarts a coroutine that,
 * every second, fetches the sale, hides the root when there is none, and writes the remaining time
 * as HH:MM:SS. OnClick raises ShowPackSaleEvent with the last sale fetched, and HideButton stops
 * the updates and hides the root.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using PelviRio;

public class UIPackSale : MonoBehaviour {

	public Transform root;
	public Text timer;
	private GameDataPackSale currentSale;

	private void Start()
	{
	}
	public void StartToUpdate()
	{
		StopAllCoroutines();
		StartCoroutine(crUpdateTime());
	}

	private IEnumerator crUpdateTime()
	{
		GameDataPackSale sale = GamePackSaleManager.Instance.GetCurrentPackSale();
		currentSale = sale;

		root.gameObject.SetActive(sale != null);

		if (sale != null)
		{
			long lastSaleTime = UserStatusManager.Instance.GetLastPackSaleTick();
			// The stored tick count is read from DateTime zero; when the end falls on a different
			// calendar day than now, it is cut back to midnight of its own day.
			DateTime start = new DateTime().AddTicks(lastSaleTime);
			DateTime end = start.AddHours(sale.Duration);
			DateTime now = UnbiasedTime.Instance.Now();
			if(end.Day != now.Day)
			{
				end = new DateTime(end.Year, end.Month, end.Day);
			}
			if (end.CompareTo(now) > 0)
			{
				TimeSpan timeout = end - now;
				timer.text = string.Format("{0:00}", (int)timeout.TotalHours) + ":" + string.Format("{0:00}", timeout.Minutes) + ":" + string.Format("{0:00}", timeout.Seconds);
			}
			else
			{
				timer.text = "00:00:00";
			}
		}
		yield return new WaitForSeconds(1f);
		StartCoroutine(crUpdateTime());
	}

	public void OnClick()
	{
		if (currentSale != null)
		{
			CitrusEventManager.instance.Raise(new ShowPackSaleEvent(currentSale));
		}
	}

	public void HideButton()
	{
		StopAllCoroutines();
		root.gameObject.SetActive(false);
	}
}
