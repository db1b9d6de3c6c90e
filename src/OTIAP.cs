/*
 * IAPConfig ties a product SKU to a purchased flag and callbacks. OTIAP keeps a static list of
 * these configs, so every instance and subclass shares one registry. RegisterIAP adds entries.
 * Purchase marks matching entries as bought and runs the entry callback and the global callback.
 * Reset clears every flag. RestorePurchases replays the callbacks for entries already marked as
 * bought. In this base class purchases complete at once with no store involved; Init does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * OTIAP
 * 
 * Provides In-App purchase capabilities for a store.  Supplies a delegate callback for a purchase.
 * 
 */
public class IAPConfig
{
    public delegate void delIAP();
    public string SKU;
    public bool isPurchased;
    public delIAP onPurchased;
    public delIAP onReset;
    /// <summary>
    /// isPurchased starts as false. A restored purchase needs Purchase to be called again.
    /// </summary>
    public IAPConfig(string sku, delIAP onpurchased, delIAP onreset)
    {
        SKU = sku;
        onPurchased = onpurchased;
        onReset = onreset;
    }
}

public class OTIAP : MonoBehaviour 
{
	//-----------------------------------------------------------------------------------------------
	public delegate void IAPDelegate(string SKU);

	//-----------------------------------------------------------------------------------------------
	public static IAPDelegate OnAnyPurchase = null;
	/// <summary>
	/// These global hooks run after each per-product handling, so listeners can react to any SKU.
	/// </summary>
	public static IAPDelegate OnAnyReset = null;

    //-----------------------------------------------------------------------------------------------
    static protected bool m_isInited = false;
    static public bool isInited { get { return m_isInited; } }
	/// <summary>
	/// RegisterIAP does not check for duplicates. If a SKU is registered twice, Purchase handles
	/// both entries and IsProductPurchased reports the first.
	/// </summary>
	static protected List<IAPConfig> m_arIAPConfigs = new List<IAPConfig>();


	//-----------------------------------------------------------------------------------------------
	public virtual void RegisterIAP(IAPConfig iapConfig)
	{
		m_arIAPConfigs.Add(iapConfig);
	}

	//-----------------------------------------------------------------------------------------------
	public virtual void Init()
	{
	}

	//-----------------------------------------------------------------------------------------------
	public virtual void Reset()
	{
        foreach (IAPConfig iap in m_arIAPConfigs)
        {
            iap.isPurchased = false;
		// Only the global reset hook is called here; each entry's onReset is not called by Reset.
		if(OnAnyReset != null) OnAnyReset(iap.SKU); 
			
        }
	}

	//-----------------------------------------------------------------------------------------------
	public virtual bool IsProductPurchased(string SKU)
	{
        foreach (IAPConfig iap in m_arIAPConfigs)
        {
            if (iap.SKU == SKU)
            {
                // Unknown SKUs fall through to false.
                return iap.isPurchased;
            }
        }
        return false;
	}

	//-----------------------------------------------------------------------------------------------
	public virtual void Purchase(string SKU)
	{
        foreach (IAPConfig iap in m_arIAPConfigs)
        {
            if (iap.SKU == SKU)
            {
                iap.isPurchased = true;
                // Called without a null check, so every registered config needs an onPurchased
                // delegate.
                iap.onPurchased();
                if (OnAnyPurchase != null) OnAnyPurchase(SKU);
            }
        }
	}

	//-----------------------------------------------------------------------------------------------
	public virtual void RestorePurchases()
	{
        foreach (IAPConfig iap in m_arIAPConfigs)
        {
            if (iap.isPurchased)
            {
                // Entries that have never been bought are skipped, so after Reset this replays
                // nothing.
                iap.onPurchased();
                if(OnAnyPurchase != null) OnAnyPurchase(iap.SKU); 
            }
        }
    }
}
