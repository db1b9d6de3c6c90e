// Stand-in for the Android billing plugin: a store that connects and lists products, where nothing is owned and a purchase is refused unless a test marked the product paid.
// As the native store does, it answers a request on a later frame, never inside the call.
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
	private readonly List<KeyValuePair<string, BillingResult>> m_answers = new List<KeyValuePair<string, BillingResult>>();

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

	// Connects (the key is neither checked nor kept) and answers ON_BILLING_CONNECTED with a successful BillingResult.
	public void loadStore(string base64EncodedPublicKey)
	{
		m_isConnected = true;
		UnityEngine.Debug.Log("Billing: store connected");
		Answer(ON_BILLING_CONNECTED, new BillingResult(BillingResult.RESPONSE_OK, "Billing connected"));
	}

	// Answers ON_RETRIVE_PRODUCTS_FINISHED with a successful BillingResult (the inventory is as MarkPaid left it).
	public void retrieveProducDetails()
	{
		Answer(ON_RETRIVE_PRODUCTS_FINISHED, new BillingResult(BillingResult.RESPONSE_OK, "Products retrieved"));
	}

	// Answers ON_PRODUCT_PURCHASED: a successful BillingResult with the purchase when the product was marked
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
		Answer(ON_PRODUCT_PURCHASED, result);
	}

	private void Answer(string eventName, BillingResult result)
	{
		m_answers.Add(new KeyValuePair<string, BillingResult>(eventName, result));
	}

	private void Update()
	{
		List<KeyValuePair<string, BillingResult>> answers = new List<KeyValuePair<string, BillingResult>>(m_answers);
		m_answers.Clear();
		foreach (KeyValuePair<string, BillingResult> answer in answers)
		{
			dispatchEvent(answer.Key, answer.Value);
		}
	}
}
