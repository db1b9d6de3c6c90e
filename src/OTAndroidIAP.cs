/*
 * Handles Android in-app purchases through the billing plugin, using a chain of one-shot events.
 * RegisterIAP records each config in the shared OTIAP list and adds its SKU to the store manager.
 * After Init loads the store, a successful billing connection requests product details. When the
 * details arrive, UpdateStoreData replays each config's purchased or reset callbacks from the
 * inventory before m_isInited is set. Later purchases reach the matching configs through
 * OnProductPurchased.
 */
using UnityEngine;
using UnionAssets.FLE;

public class OTAndroidIAP : OTIAP 
{
	public override void RegisterIAP(IAPConfig iapConfig)
	{
		OTIAP.m_arIAPConfigs.Add(iapConfig);
		AndroidInAppPurchaseManager.instance.addProduct(iapConfig.SKU);
	}

	public override void Init()
	{
		AndroidInAppPurchaseManager.instance.addEventListener(AndroidInAppPurchaseManager.ON_PRODUCT_PURCHASED, OnProductPurchased);
		AndroidInAppPurchaseManager.instance.addEventListener(AndroidInAppPurchaseManager.ON_BILLING_CONNECTED, OnBillingConnected);
		
		AndroidInAppPurchaseManager.instance.loadStore(OTKeys.AndroidLicenseKey);
	}

	public override bool IsProductPurchased(string SKU)
	{
		return AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(SKU);
	}

	public override void Purchase(string SKU)
	{
		// Only SKUs registered through RegisterIAP are purchased; any other SKU just logs an
		// error.
		foreach(IAPConfig config in OTIAP.m_arIAPConfigs)
		{
			if (config.SKU == SKU)
			{
				AndroidInAppPurchaseManager.instance.purchase(SKU);

				return;
			}
		}
		
		Debug.LogError("SKU was not registered!");
	}

	private static void OnBillingConnected(CEvent e) 
	{
		BillingResult result = e.data as BillingResult;


		//unregistrer listner when you are done with it!
		AndroidInAppPurchaseManager.instance.removeEventListener(AndroidInAppPurchaseManager.ON_BILLING_CONNECTED, OnBillingConnected);

		// Product details are requested only after a successful billing connection; on failure the
		// chain stops here and m_isInited is not set.
		if(result.isSuccess) {
			AndroidInAppPurchaseManager.instance.addEventListener(AndroidInAppPurchaseManager.ON_RETRIVE_PRODUCTS_FINISHED, OnRetriveProductsFinised);
			AndroidInAppPurchaseManager.instance.retrieveProducDetails();
		}
		
		Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
	}

	private static void OnRetriveProductsFinised(CEvent e)
	{
		BillingResult result = e.data as BillingResult;
		
		//unregistrer listner when you are done with it!
		AndroidInAppPurchaseManager.instance.removeEventListener(AndroidInAppPurchaseManager.ON_RETRIVE_PRODUCTS_FINISHED, OnRetriveProductsFinised);
		
		if(result.isSuccess) {	
			// Store state is applied before m_isInited is set, so code that finds the flag true
			// also finds the callbacks already run.
			UpdateStoreData();
			OTIAP.m_isInited = true;
		} else {
			
		}
	}

	private static void UpdateStoreData() 
	{
		// Each registered config gets one of two callback pairs: the purchased callbacks when the
		// inventory holds its SKU, otherwise the reset callbacks.
		foreach(IAPConfig config in OTIAP.m_arIAPConfigs)
		{
			if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(config.SKU))
			{
				if (config.onPurchased != null)
				{
					config.onPurchased();
				}
				
				if (OTIAP.OnAnyPurchase != null)
				{
					OTIAP.OnAnyPurchase(config.SKU);
				}
			}
			else if (!AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(config.SKU))
			{
				if (config.onReset != null)
				{
					config.onReset();
				}
				
				if (OTIAP.OnAnyReset != null)
				{
					OTIAP.OnAnyReset(config.SKU);
				}
			}
		}
	}

	private static void OnProductPurchased(CEvent e) 
	{
		BillingResult result = e.data as BillingResult;
		
		// A failed purchase only reaches the log below.
		if(result.isSuccess) 
		{
			OnProcessingPurchasedProduct(result.purchase);
		} 
		else 
		{
			
		}
		
		Debug.Log("Purchased Responce: " + result.response.ToString() + " " + result.message);
	}

	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
	{
		foreach(IAPConfig config in OTIAP.m_arIAPConfigs)
		{
			// Every config with the matching SKU is notified, so a SKU registered twice fires its
			// callbacks twice, OnAnyPurchase included.
			if (config.SKU == purchase.SKU)
			{
				if (config.onPurchased != null)
				{
					config.onPurchased();
				}
				
				if (OTIAP.OnAnyPurchase != null)
				{
					OTIAP.OnAnyPurchase(purchase.SKU);
				}
			}
		}
	}
}
