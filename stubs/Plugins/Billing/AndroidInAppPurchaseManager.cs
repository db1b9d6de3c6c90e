// Stand-in for the Android billing plugin: a store that connects and lists products, where nothing is owned and a purchase is refused unless a test marked the product paid.
using System.Collections.Generic;

public class AndroidInAppPurchaseManager : PluginSingleton<AndroidInAppPurchaseManager>
{
	public const string ON_PRODUCT_PURCHASED = "on_product_purchased";
	public const string ON_BILLING_CONNECTED = "on_billing_connected";
	public const string ON_RETRIVE_PRODUCTS_FINISHED = "on_retrive_products_finished";

	private readonly AndroidInventory m_inventory = new AndroidInventory();
	private readonly List<string> m_products = new List<string>();
	private readonly List<string> m_purchaseRequests = new List<string>();
	private readonly HashSet<string> m_paidSkus = new HashSet<string>();
	private bool m_isConnected;

	public AndroidInventory inventory { get { return m_inventory; } }

	// Every addProduct call, in order.
	public List<string> Products { get { return m_products; } }

	// Every purchase call, in order, whatever its outcome.
	public List<string> PurchaseRequests { get { return m_purchaseRequests; } }

	// True after loadStore.
	public bool IsConnected { get { return m_isConnected; } }

	// Test hook: the player has paid for this product. From now on the inventory holds it and a purchase of it succeeds.
	public void MarkPaid(string sku)
	{
		m_paidSkus.Add(sku);
		m_inventory.Add(sku);
	}

	public void addProduct(string sku)
	{
		m_products.Add(sku);
	}

	// Connects (the key is neither checked nor kept) and sends ON_BILLING_CONNECTED at once with a successful BillingResult.
	public void loadStore(string base64EncodedPublicKey)
	{
		m_isConnected = true;
		UnityEngine.Debug.Log("Billing: store connected");
		dispatchEvent(ON_BILLING_CONNECTED, new BillingResult(BillingResult.RESPONSE_OK, "Billing connected"));
	}

	// Sends ON_RETRIVE_PRODUCTS_FINISHED at once with a successful BillingResult (the inventory is as MarkPaid left it).
	public void retrieveProducDetails()
	{
		dispatchEvent(ON_RETRIVE_PRODUCTS_FINISHED, new BillingResult(BillingResult.RESPONSE_OK, "Products retrieved"));
	}

	// Sends ON_PRODUCT_PURCHASED at once: a successful BillingResult with the purchase when the product was marked
	// paid and the store is connected; otherwise a failed one (user cancelled, or billing unavailable before loadStore).
	public void purchase(string sku)
	{
		m_purchaseRequests.Add(sku);

		BillingResult result;
		if (!m_isConnected)
		{
			result = new BillingResult(BillingResult.RESPONSE_BILLING_UNAVAILABLE, "Billing is not connected");
		}
		else if (m_paidSkus.Contains(sku))
		{
			result = new BillingResult(BillingResult.RESPONSE_OK, "Purchase successful", new GooglePurchaseTemplate(sku));
		}
		else
		{
			result = new BillingResult(BillingResult.RESPONSE_USER_CANCELED, "User cancelled the purchase");
		}
		dispatchEvent(ON_PRODUCT_PURCHASED, result);
	}
}
