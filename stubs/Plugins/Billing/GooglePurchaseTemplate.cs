// Stand-in for the Android billing plugin: a completed purchase.
public class GooglePurchaseTemplate
{
	public string SKU;

	public GooglePurchaseTemplate(string sku)
	{
		SKU = sku;
	}
}
