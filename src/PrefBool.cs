/*
 * Boolean setting stored in PlayerPrefs as the integer 1 or 0; assigning Value saves it right
 * away.
 */
using UnityEngine;

public class PrefBool : Pref
{
	
	private bool m_value;
	private bool m_resetValue;
	public bool Value
	{
		set
		{
			m_value = value;
			Save();
		}
		get
		{
			return m_value;
		}
	}
	
	public PrefBool(string key, bool resetValue) : base(key)
	{
		m_resetValue = resetValue;
		
		m_value = m_resetValue;
	}
	
	public override void Save()
	{
		PlayerPrefs.SetInt(Key, Value ? 1 : 0);
	}
	public override void Load()
	{
		m_value = (PlayerPrefs.GetInt(Key, m_resetValue ? 1 : 0)) == 1 ? true : false;
	}
	
	public override void Reset()
	{
		// Reset changes only the value in memory; it is written out only by Save or the next Value
		// assignment.
		m_value = m_resetValue;
	}		
}
