/*
 * Scrolls an object at constant velocity. Once it fully leaves the visible width, it jumps to the
 * opposite side and m_onWrap is invoked.
 */
using UnityEngine;

public class OTSpriteScrollWrap : MonoBehaviour
{
	#region Delegates
	public delegate void OnWrap();
	#endregion

	public OnWrap m_onWrap;
	
	public Camera m_camera;
	public Vector3 m_scrollSpeed = Vector3.zero;
	
	private void LateUpdate()
	{
		if (m_camera != null)
		{
			transform.position += m_scrollSpeed * OTCore.INSTANCE.Time.DeltaTime;
			
			Quaternion cameraRotation = m_camera.transform.rotation;
			// Edges are computed with the camera rotation zeroed and the rotation is restored at
			// the end, so a tilted camera does not skew them.
			m_camera.transform.rotation = Quaternion.identity;
			
			if (m_scrollSpeed.x > 0)
			{
				if (transform.position.x - renderer.bounds.extents.x > Mathf.Min(m_camera.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x, (Constants.MaxScreenWidth/Constants.PixelsPerUnit))){
					// The visible edge is the screen's right world x capped at MaxScreenWidth /
					// PixelsPerUnit. Example: with edge 5, extents 1 and x 6.1, the left side is
					// at 5.1 > 5, so x drops by 2*5 + 2*1 = 12 to -5.9, just past the left edge.
					transform.position -= Vector3.right * ((Mathf.Min(m_camera.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x, (Constants.MaxScreenWidth/Constants.PixelsPerUnit)) * 2) + (renderer.bounds.extents.x * 2));
					
					if (m_onWrap != null)
						m_onWrap();
				}
			}
			
			if (m_scrollSpeed.x < 0)
			{
				if (transform.position.x + renderer.bounds.extents.x < Mathf.Max(m_camera.ScreenToWorldPoint(new Vector3(0, 0)).x, -(Constants.MaxScreenWidth/Constants.PixelsPerUnit))){
					transform.position += Vector3.right * ((Mathf.Min(m_camera.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x, (Constants.MaxScreenWidth/Constants.PixelsPerUnit)) * 2) + (renderer.bounds.extents.x * 2));
					
					if (m_onWrap != null)
						m_onWrap();
				}
			}
			
			m_camera.transform.rotation = cameraRotation;
		}
	}
}
