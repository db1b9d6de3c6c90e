/*
 * Base for a named PlayerPrefs setting that can save, load and reset its value.
 */
using UnityEngine;

public abstract class Pref
{
	protected string Key;
	public Pref(string key)
	{
		Key = key;
	}
	
	public abstract void Save();
	public abstract void Load();
	public abstract void Reset();
}
