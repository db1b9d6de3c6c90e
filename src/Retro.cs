/*
 * Applies the retro-skin effect. Enabling it fades a translucent black overlay, and disabling it
 * fades a translucent white one unless the app is quitting.
 */
using UnityEngine;

public class Retro : MonoBehaviour
{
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
		if (isActive)
			OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.FadeOut, 2, new Color(0, 0, 0, 0.7f), eSortingLayer.Foreground, 0, eLayer.Game);
		else
			OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.FadeOut, 2, new Color(1, 1, 1, 0.7f), eSortingLayer.Foreground, 0, eLayer.Game);
	}
}
