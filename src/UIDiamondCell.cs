using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// One diamond product of the shop, or the shop's no-ads cell. Its button buys the product.
/// </summary>
public class UIDiamondCell : MonoBehaviour
{
    public Text countText;
    public Text priceText;

    private string productId;
    private float price;
    private int diamond;

    /// <summary>
    /// Shows diamond product index of the shop view: the coins of the product with store id
    /// DiamondIds[index], and its price.
    /// </summary>
    public void UpdateInformation(int index, UIDiamondView view)
    {
        productId = UnityIAPController.Prefix + UnityIAPController.DiamondIds[index];
        GameDataDiamond data = GameDiamondManager.Instance.GetDiamondDataByItemId(productId);
        diamond = data.diamondInformation.Diamond;
        price = data.diamondInformation.Price;
        countText.text = diamond.ToString();
        ShowPrice();
        GetComponent<Button>().onClick.AddListener(OnPurchase);
    }

    /// <summary>
    /// Makes this the shop view's no-ads cell.
    /// </summary>
    public void SetNoAdsCell(UIDiamondView view)
    {
        productId = UnityIAPController.NoAdsPack;
        price = UnityIAPController.NoAdsPrice;
        diamond = 0;
        ShowPrice();
        GetComponent<Button>().onClick.AddListener(OnPurchase);
    }

    /// <summary>
    /// The store's localized price when it has one, else the configured dollar price.
    /// </summary>
    private void ShowPrice()
    {
        UnityIAPController iap = Singleton<NetworkHost>.Instance.iapController;
        Product product = iap == null ? null : iap.GetProductById(productId);
        if (product != null && product.metadata != null && product.metadata.localizedPriceString != null)
        {
            priceText.text = GameUtility.ShortenPriceString(product.metadata.localizedPriceString);
        }
        else
        {
            priceText.text = "$" + price;
        }
    }

    private void OnPurchase()
    {
        CitrusEventManager.instance.Raise(new ShopOperationEvent());
        CitrusEventManager.instance.Raise(new StartPurchaseEvent());
        Singleton<NetworkHost>.Instance.iapController.ProcessPayment(price, productId, diamond);
    }
}
