/*
 * Tracks whether GUI input is locked, either explicitly or while a message is shown, with an
 * optional timed auto-unlock.
 */
using UnityEngine;
using System;

public class OTGUI : MonoBehaviour
{
	// Flags
	private bool m_isGameUIHidden = false;
	private bool m_isGUILocked = false;
	private bool m_isDisplayingMsg = false;
	
	private float m_lockTimeout = 0;

	public bool IsGUILocked
	{
		get { return (m_isGUILocked || m_isDisplayingMsg); }
	}

	public bool IsGameUIHidden
	{
		get { return m_isGameUIHidden; }
		set { m_isGameUIHidden = value; }
	}
	
	void Update()
	{
		if (m_lockTimeout > 0)
		{
			m_lockTimeout -= Time.deltaTime;
			if (m_lockTimeout <= 0)
				SetGUILocked(false, 0);
		}
	}
	
	public void SetGUILocked(bool isLocked, float lockTimeout = 0)
	{
		// A timeout of 0 keeps the lock until it is cleared. For example, SetGUILocked(true, 2) is
		// undone by Update after two seconds of scaled time.
		m_lockTimeout = lockTimeout;
		m_isGUILocked = isLocked;
	}

	public void SetDisplayingMsg(bool isDisplaying )
	{
		m_isDisplayingMsg = isDisplaying;
	}
}
