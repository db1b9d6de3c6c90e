/*
 * Rescales a camera for the screen shape: Awake stores the starting orthographic size or field of
 * view, and LateUpdate reapplies it on any aspect or resolution change, then fires
 * OTCameras.OnCameraUpdate.
 */
using UnityEngine;

public class OTCameraBase : MonoBehaviour
{
	protected float m_initPerspSize;
	protected float m_lastAspect;
	protected int m_lastWidth, m_lastHeight;

	virtual protected void Awake()
	{
		if(camera.isOrthoGraphic)
			m_initPerspSize = camera.orthographicSize;
		else
			m_initPerspSize = camera.fieldOfView;
	}

	virtual protected void LateUpdate()
	{
		if(camera.aspect != m_lastAspect || m_lastWidth != Screen.width || m_lastHeight != Screen.height)
		{
			if(camera.isOrthoGraphic)
				camera.orthographicSize = m_initPerspSize / Mathf.Min(camera.aspect, 1);
			else
				camera.fieldOfView = m_initPerspSize / Mathf.Min(camera.aspect, 1);

			m_lastAspect = camera.aspect;
			m_lastWidth = Screen.width;
			m_lastHeight = Screen.height;

			if(OTCameras.OnCameraUpdate != null)
			{
				OTCameras.OnCameraUpdate();
			}
		}
	}
}
