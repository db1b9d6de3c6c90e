/*
 * Scales a collider-backed button up while a touch is over it and back down when none is. Each
 * LateUpdate raycasts the touches through the GUI camera and feeds the result to State.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider))]
public class OTButton : MonoBehaviour
{
	public enum eState
	{
		idle = 0,
		hover,
	}

	private eState m_state = eState.idle;

	
	#region Properties
	private eState State
	{
		get { return m_state; }
		set
		{
			// A tween starts only on a transition, so setting the same state every frame does not
			// restart the 0.25 s scale animation.
			if (m_state == eState.idle && value == eState.hover)
				OnHover();
			if (m_state == eState.hover && value == eState.idle)
				OnIdle();
			
			m_state = value;
		}
	}
	#endregion
	
	#region Build-ins
	private void Start()
	{
	}
	
	private void LateUpdate()
	{
		if (IsCursorAbove())
			State = eState.hover;
		else
			State = eState.idle;
	}
	#endregion
	
	#region Helpers
	private bool IsCursorAbove()
	{
		for (int i = 0; i < Input.touchCount; ++i)
			if (IsCursorAbove(Input.GetTouch(i).position))
				return true;

		return false;
	}

	private bool IsCursorAbove(Vector3 v3Position)
	{
		RaycastHit hit;
		// The nearest hit must be this object's own collider, so another collider in front of it
		// blocks hover.
		if (Physics.Raycast(OTCameras.INSTANCE.GUICamera.camera.ScreenPointToRay(v3Position), out hit))
			return (hit.collider.gameObject == gameObject);
		
		return false;
	}
	#endregion
	
	#region Events
	private void OnHover()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.12f, "y", 1.12f, "time", 0.25f, "easetype", iTween.EaseType.easeInOutBack));
	}
	
	private void OnIdle()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.25f, "easetype", iTween.EaseType.easeInOutBack));
	}
	
	private void OnClick()
	{
	}
	#endregion
}
