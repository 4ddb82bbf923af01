/*
 * Displays one purchasable pack. Setup picks the background and banner by pack number, then fills
 * the product id and reward labels from a GameDataPackSale or from the static UnityIAPController
 * shop tables, and refreshes the price. UpdatePrice prefers the store's localized price for
 * productId, then falls back to the sale price, the shop table, and finally a placeholder. While
 * enabled, the cell listens for UpdatePackCellEvent; only cells set up with bShowPin in the puzzle
 * main scene respond, by running Setup again with the next valid pack. OnPurchase sends the sale
 * or the pack index to the matching payment call.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using PelviRio;
using System;
using System.Collections.Generic;

public class UIPackCell : MonoBehaviour
{
	public List<Image> packBG;
	public List<Sprite> bannerSprites;
	public Image bannerImage;

	public List<Text> rewardLabels;
	public Text priceLabel;

	public List<GameObject> infiniteGroups;

	private int packIndex;
	private Product iapProduct;
	private string productId = string.Empty;

	private GameDataPackSale sale;
	private bool bCanUpdate = false;

	private void OnEnable()
	{
		CitrusEventManager.instance.AddListener<UpdatePackCellEvent>(OnUpdatePackCellEvent);
		ResetNoAds();

		UpdatePrice();
	}

	private void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<UpdatePackCellEvent>(OnUpdatePackCellEvent);
	}

	private void OnUpdatePackCellEvent(UpdatePackCellEvent e)
	{
		if (bCanUpdate && UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
		{
			int index = UserStatusManager.Instance.FindNextValidPack();
			Setup(index, true);

			UIImageUpdate imgUpdater = GetComponent<UIImageUpdate>();
			imgUpdater.UpdateImage(0);
			ResetNoAds();
		}
	}

	private void SetupTimeLabel()
	{
	}

	public void ResetNoAds()
	{
	}

	public int GetPackIndex()
	{
		return packIndex;
	}

	public void Setup(int number, bool bShowPin = false, GameDataPackSale packSale = null)
	{
		sale = packSale;
		bCanUpdate = bShowPin;

		packIndex = number;
		for (int i = 0; i < packBG.Count; i++)
		{
			// Only the background at index number stays active; number also indexes bannerSprites,
			// so it must lie within that list.
			packBG[i].gameObject.SetActive(i == number);
		}

		bannerImage.sprite = bannerSprites[number];
		bannerImage.SetNativeSize();

		if(sale != null)
		{
			productId = sale.PlayId;
			//Set up UI
			rewardLabels[0].text = sale.Counts[0].ToString();
			// Sale counts map to the labels out of order: label 1 takes Counts[2] and label 2
			// takes Counts[1], each shown as 0 when the list is too short; Counts[0] must exist.
			rewardLabels[1].text = (sale.Counts.Count <= 2 ? 0 : sale.Counts[2]).ToString();
			rewardLabels[2].text = (sale.Counts.Count <= 1 ? 0 : sale.Counts[1]).ToString() + "H";
		}
		else if (Singleton<NetworkHost>.Instance.iapController != null)
		{
			productId = UnityIAPController.ShopPackItems[packIndex];
			for (int i = 0; i < rewardLabels.Count; i++)
			{
				int value = UnityIAPController.ShopPackReward[packIndex][i];
				if (i == 2)
				{
					for(int j = 0; j < infiniteGroups.Count; j++)
					{
						infiniteGroups[j].SetActive(value > 0);
					}
					// Shop reward slot 2 uses integer division by 60, so 90 shows as 1h; any
					// positive value also turns on the infinite groups.
					rewardLabels[i].text = (value / 60).ToString() + "h";
				}
				else
				{
					rewardLabels[i].text = value.ToString();
				}
			}
		}

		UpdatePrice();
		SetupTimeLabel();
	}

	private void UpdatePrice()
	{
		if (Singleton<NetworkHost>.Instance.iapController != null)
		{
			iapProduct = Singleton<NetworkHost>.Instance.iapController.GetProductById(productId);
		}
		else
		{
			iapProduct = null;
		}

		if (iapProduct != null && iapProduct.metadata != null && iapProduct.metadata.localizedPriceString != null)
		{
			priceLabel.text = GameUtility.ShortenPriceString(iapProduct.metadata.localizedPriceString);
		}
		else if(sale != null)
		{
			// Sale prices are stored in hundredths, so 399 shows as $3.99.
			priceLabel.text = "$" + (sale.Price/100f);
		}
		else if (Singleton<NetworkHost>.Instance.iapController != null)
		{
			priceLabel.text = "$" + UnityIAPController.ShopPackPrice[packIndex];
		}
		else
		{
			priceLabel.text = "$0.01";
		}
	}

	public void OnPurchase()
	{
		CitrusEventManager.instance.Raise(new ShopOperationEvent());
		if(sale != null)
		{
			Singleton<NetworkHost>.Instance.iapController.ProcessPackSalePayment(sale);
			return;
		}
		Singleton<NetworkHost>.Instance.iapController.ProcessShopPackPayment(packIndex);
	}

	public void OnPressQuestion()
	{

	}

	public void ShowEffect(bool bShow)
	{
	}
}
