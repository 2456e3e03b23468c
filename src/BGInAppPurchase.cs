using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's side of the store's billing. A purchase asks billing; only a purchase that billing
/// answers as completed is credited (UIInAppPurchase.PurchaseCompleted), anything else shows the
/// failure window and credits nothing. A completed purchase also sets the PlayerPrefs key
/// "Purchase", which marks the first ruby spend after a purchase for analytics.
/// </summary>
public class BGInAppPurchase : MonoBehaviour
{
	public const string PURCHASE_KEY = "Purchase";

	public static BGInAppPurchase Instance { get { return Singleton<BGInAppPurchase>.Instance; } }

	/// <summary>
	/// The prices billing shows for its products, by SKU; null when billing is not connected or
	/// gives no prices.
	/// </summary>
	public Dictionary<string, string> localizedPrizes
	{
		get
		{
			if (!IsConnected())
			{
				return null;
			}

			Dictionary<string, string> prices = new Dictionary<string, string>();
			foreach (GoogleProductTemplate product in AndroidInAppPurchaseManager.Instance.Inventory.Products)
			{
				if (!string.IsNullOrEmpty(product.SKU) && !string.IsNullOrEmpty(product.LocalizedPrice))
				{
					prices[product.SKU] = product.LocalizedPrice;
				}
			}
			return prices.Count > 0 ? prices : null;
		}
	}

	/// <summary>
	/// Whether billing is connected; connects it when it is not yet.
	/// </summary>
	public bool IsConnected()
	{
		AndroidInAppPurchaseManager billing = AndroidInAppPurchaseManager.Instance;
		if (!billing.IsConnected)
		{
			billing.Connect();
		}
		return billing.IsConnected;
	}

	public void PurchaseProduct(string productID)
	{
		if (!IsConnected())
		{
			UIInAppSuccess.get.UI_DoVisible_Fail(productID);
			return;
		}

		AndroidInAppPurchaseManager.Instance.Purchase(productID, result => PurchaseProduct_Complete(productID, result));
	}

	private void PurchaseProduct_Complete(string productID, BillingResult result)
	{
		if (result == null || !result.IsSuccess || result.Purchase == null || result.Purchase.SKU != productID)
		{
			Debug.Log("BGInAppPurchase: " + productID + " not purchased" + (result != null ? ": " + result.Message : string.Empty));
			UIInAppSuccess.get.UI_DoVisible_Fail(productID);
			return;
		}

		PlayerPrefs.SetInt(PURCHASE_KEY, 1);

		GoogleProductTemplate product = AndroidInAppPurchaseManager.Instance.Inventory.GetProductDetails(productID);
		BGGameAnalytics.Instance.SubmitIAPPurchase(productID, product.PriceCurrencyCode, (int)(product.PriceAmountMicros / 10000), result.Purchase.Receipt, result.Purchase.Signature);

		UIInAppPurchase.get.PurchaseCompleted(productID);
	}
}
