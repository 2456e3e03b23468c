// Stand-in for the store's billing service (in-app purchases): every purchase answers unpaid; only a test's own call (MarkNextPurchasePaid) lets one purchase of a SKU complete.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

/// <summary>A product the store lists: its SKU and, when the store gives one, its price.</summary>
public class GoogleProductTemplate
{
	public string SKU = string.Empty;
	/// <summary>The price as the store shows it (e.g. "$0.99"); empty when the store gave none.</summary>
	public string LocalizedPrice = string.Empty;
	public long PriceAmountMicros;
	public string PriceCurrencyCode = string.Empty;
}

/// <summary>The products the store lists: at the start those of the stand-in's data file Data/billing.json.</summary>
public class BillingInventory
{
	private readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();

	public BillingInventory()
	{
		string path = ServiceStandIns.DataFile("billing.json");
		if (path == null)
		{
			return;
		}
		JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
		{
			foreach (JsonElement product in document.RootElement.GetProperty("products").EnumerateArray())
			{
				products.Add(product.Deserialize<GoogleProductTemplate>(options));
			}
		}
	}

	public List<GoogleProductTemplate> Products
	{
		get { return new List<GoogleProductTemplate>(products); }
	}

	/// <summary>
	/// The listed product with that SKU; a product the store does not list gives a bare template
	/// carrying only the SKU.
	/// </summary>
	public GoogleProductTemplate GetProductDetails(string sku)
	{
		GoogleProductTemplate product = products.Find(p => p.SKU == sku);
		return product ?? new GoogleProductTemplate { SKU = sku ?? string.Empty };
	}
}

/// <summary>A completed purchase.</summary>
public class BillingPurchase
{
	public string SKU;
	/// <summary>The purchase data (order id, product id, token) as JSON text.</summary>
	public string Receipt;
	/// <summary>The stand-in signs nothing: always empty.</summary>
	public string Signature = string.Empty;
}

/// <summary>The answer to a purchase: a success carries the purchase.</summary>
public class BillingResult
{
	public bool IsSuccess;
	public string Message;
	public BillingPurchase Purchase;
}

/// <summary>
/// The billing service. Connect connects it. Purchase answers
/// at once: unpaid (IsSuccess false, nothing bought) unless a test called MarkNextPurchasePaid for
/// that SKU, which lets exactly one following purchase of it complete.
/// </summary>
public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	private readonly BillingInventory inventory = new BillingInventory();
	private readonly Dictionary<string, int> paidMarks = new Dictionary<string, int>();
	private readonly List<BillingResult> history = new List<BillingResult>();
	private int orderCount;

	public bool IsConnected { get; private set; }

	public BillingInventory Inventory { get { return inventory; } }

	/// <summary>Every purchase answered so far, in order (for tests).</summary>
	public List<BillingResult> PurchaseHistory { get { return new List<BillingResult>(history); } }

	public bool Connect()
	{
		IsConnected = true;
		return true;
	}

	/// <summary>
	/// A test's own call: the next purchase of this SKU is paid (once; call again for another).
	/// </summary>
	public void MarkNextPurchasePaid(string sku)
	{
		int marks;
		paidMarks.TryGetValue(sku, out marks);
		paidMarks[sku] = marks + 1;
	}

	/// <summary>Asks for a purchase of the SKU; the answer reaches the callback at once.</summary>
	public void Purchase(string sku, Action<BillingResult> callback)
	{
		BillingResult result = new BillingResult();
		int marks;

		if (!IsConnected)
		{
			result.Message = "Billing is not connected";
		}
		else if (sku != null && paidMarks.TryGetValue(sku, out marks) && marks > 0)
		{
			paidMarks[sku] = marks - 1;
			orderCount++;
			string orderId = "STANDIN." + orderCount.ToString("D4");
			string token = "standin-token-" + orderCount;
			result.IsSuccess = true;
			result.Message = "Purchased";
			result.Purchase = new BillingPurchase
			{
				SKU = sku,
				Receipt = JsonSerializer.Serialize(new Dictionary<string, string> { { "orderId", orderId }, { "productId", sku }, { "purchaseToken", token } }),
			};
		}
		else
		{
			result.Message = "The payment was not completed";
		}

		history.Add(result);
		if (callback != null)
		{
			callback(result);
		}
	}
}
