/*
 * Fills a sale popup from a GameDataPackSale. When the sale is null, it uses fixed defaults and
 * reward row 6 of UnityIAPController.PackReward, and purchases are sent to the matching payment
 * call. While enabled, it closes on CloseUnlimitedViewEvent, and it raises PackSalePostCloseEvent
 * after the base PostClose.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class PackSalePostCloseEvent : CitrusGameEvent
{
    public PackSalePostCloseEvent()
    {
    }
}

public class UIPackSaleView : UIMoveAnimationView {

	public Text originalPrice;
	public Text discountPrice;
	public Text hammerCount;
	public Text unlimitCount;
	public Text coinCount;

	public GameObject plus;
	public GameObject hammerGroup;
	public GameObject unlimitGroup;

	public UITextGrid price;
	public Transform grid;
	public GameObject title1;
	public GameObject title2;

	private GameDataPackSale sale;

	private void OnEnable()
	{
		CitrusEventManager.instance.AddListener<CloseUnlimitedViewEvent>(OnCloseUnlimitedViewEvent);
	}

	private void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<CloseUnlimitedViewEvent>(OnCloseUnlimitedViewEvent);
	}

	public void SetUp(GameDataPackSale packSale)
	{
		sale = packSale;

		//Toggle title
		title1.SetActive(sale != null);
		title2.SetActive(sale == null);


		//Price
		float originalValue = sale != null ? sale.OriginalPrice / 100f : 12.99f;
		// Prices are in hundredths, so an OriginalPrice of 1299 shows $12.99; the percentage below
		// is LableIndex times ten, so 3 shows 30%.
		originalPrice.text = "$" + originalValue;

		//Discount
		discountPrice.text = sale == null ? "60%" : (sale.LableIndex * 10) + "%";

		int coinValue, hammerValue, infiniteValue;
		if (sale == null)
		{
			coinValue = UnityIAPController.PackReward[6][0];
			hammerValue = UnityIAPController.PackReward[6][1];
			infiniteValue = UnityIAPController.PackReward[6][2];
		}
		else
		{
			// Counts[0] must exist; Counts[2] feeds the hammer count and Counts[1] the unlimited
			// count, and either becomes 0 when the list is too short.
			coinValue = sale.Counts[0];
			hammerValue = sale.Counts.Count <= 2 ? 0 : sale.Counts[2];
			infiniteValue = sale.Counts.Count <= 1 ? 0 : sale.Counts[1];
		}
		//Reward
		hammerCount.text = hammerValue.ToString();
		unlimitCount.text = infiniteValue.ToString();
		coinCount.text = coinValue.ToString();
		// Each optional group shows only for a positive count, and the plus sign shows when either
		// group does.
		hammerGroup.SetActive(hammerValue > 0);
		unlimitGroup.SetActive(infiniteValue > 0);
		plus.SetActive(hammerValue > 0 || infiniteValue > 0);

		// The grid moves to a different position when both optional rewards are shown.
		if (hammerValue > 0 && infiniteValue > 0)
		{
			grid.localPosition = new Vector3(249.87f, 156f, 0f);
		}
		else
		{
			grid.localPosition = new Vector3(269.2f, 168f, 0f);
		}

		//Purchase
		price.Setup(sale != null ? sale.Price : 399, true, true);
	}

	public void OnPurchase()
	{
		if(sale != null)
		{
			Singleton<NetworkHost>.Instance.iapController.ProcessPackSalePayment(sale);
		}
		else
		{
			Singleton<NetworkHost>.Instance.iapController.ProcessPayment(6);
		}
	}

	private void OnCloseUnlimitedViewEvent(CloseUnlimitedViewEvent e)
	{
		Close();
	}

	public override void PostClose()
	{
		base.PostClose();
		CitrusEventManager.instance.Raise(new PackSalePostCloseEvent());
	}
}
