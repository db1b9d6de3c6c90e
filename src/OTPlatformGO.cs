/*
 * Turns on one platform's list of GameObjects and turns off the other platform's list; Awake
 * applies the Android set.
 */
using UnityEngine;
using System.Collections.Generic;

public class OTPlatformGO : MonoBehaviour
{
	
	public enum ePlatform
	{
		android,
		ios,
		qty
	}
	
	public	ePlatform		m_defaultPlatform;
	public	List<GameObject>	m_androidGO;
	public	List<GameObject>	m_iOSGO;
	
	void Awake()
	{
		SetPlatform(ePlatform.android);
	}
	
	/// <summary>
	/// Deactivation runs before activation, so an object listed for both platforms ends up active.
	/// </summary>
	private void SetPlatform( ePlatform platform )
	{	
		switch (platform)
		{
			case ePlatform.android:
				foreach (GameObject go in m_iOSGO)
				{
					go.SetActive(false);
				}
				foreach (GameObject go in m_androidGO)
				{
					go.SetActive(true);
				}
				break;
			
			case ePlatform.ios:
				foreach (GameObject go in m_androidGO)
				{
					go.SetActive(false);
				}
				foreach (GameObject go in m_iOSGO)
				{
					go.SetActive(true);
				}
				break;
			
		}
	}
}
