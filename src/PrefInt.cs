/*
 * Integer setting stored in PlayerPrefs. Assigning Value saves it, and Load falls back to the
 * reset value when the key is absent.
 */
using UnityEngine;

public class PrefInt : Pref
{
	
	private int	m_value;
	private int	m_resetValue;
	public int Value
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
	
	public PrefInt(string key, int resetValue) : base(key)
	{
		m_resetValue = resetValue;
		
		m_value = m_resetValue;
	}
	
	public override void Save()
	{
		PlayerPrefs.SetInt(Key, Value);
	}
	public override void Load()
	{
		m_value = PlayerPrefs.GetInt(Key, m_resetValue);
	}
	
	public override void Reset()
	{
		m_value = m_resetValue;
	}		
}
