// Stand-in for the Android billing plugin: the products the player owns (only those a test marked paid).
using System.Collections.Generic;

public class AndroidInventory
{
	private readonly HashSet<string> m_ownedSkus = new HashSet<string>();

	public bool IsProductPurchased(string sku)
	{
		return m_ownedSkus.Contains(sku);
	}

	internal void Add(string sku)
	{
		m_ownedSkus.Add(sku);
	}
}
