/*
 * Applies the night-skin effect. While enabled it shows the Root child, turns the material black
 * and fades a dark overlay; when disabled it hides Root, restores white and fades a light overlay.
 */
using UnityEngine;

public class Night : MonoBehaviour
{
	public Material m_materialHandle;
	private Transform m_root;

	private void Awake()
	{
		m_root = transform.FindChild("Root");
		m_root.gameObject.SetActive(false);
		
		m_materialHandle.color = Color.white;
	}
	
	private void OnDestroy()
	{
		if (!OTCore.IsAppQuitting)
		{
			// Restores white so the material is not left black after this object is gone.
			m_materialHandle.color = Color.white;
		}
	}
	
	private void OnEnable()
	{
		SetActive(true);
	}
	
	private void OnDisable()
	{
		if (!OTCore.IsAppQuitting)
		{
			SetActive(false);
		}
	}
	
	public void SetActive(bool isActive)
	{
		m_root.gameObject.SetActive(isActive);
		m_materialHandle.color = (isActive) ? Color.black : Color.white;
		if (isActive)
			OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.FadeOut, 2, new Color(0, 0, 0, 0.7f), eSortingLayer.Foreground, 0, eLayer.Game);
		else
			OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.FadeOut, 2, new Color(1, 1, 1, 0.7f), eSortingLayer.Foreground, 0, eLayer.Game);
	}
}
