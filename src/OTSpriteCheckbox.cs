/*
 * A touch checkbox with idle and active child objects. Each LateUpdate, unless it or the GUI is
 * locked, a touch whose phase is Ended over its collider toggles the state, shows the matching
 * child, plays the check or uncheck sound and passes the new value to the callback.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class OTSpriteCheckbox :MonoBehaviour
{
	public delegate void delOnClick( bool isActive );

	private delOnClick m_onClick;

	public enum eState
	{
		idle,
		active
	}
	
	private eState m_state;
	/// <summary>
	/// Setting State from outside swaps the children but plays no sound and skips the callback.
	/// </summary>
	public eState State
	{
		get { return m_state; }
		set
		{
			eState prevState = m_state;
			m_state = value;
			
			if(prevState == eState.idle && value == eState.active)
			{
				OnActive();
			}
			if(prevState == eState.active && value == eState.idle)
			{
				OnIdle();
			}
		}
	}
	public delOnClick DelOnClick{ set{ m_onClick = value; } }

	private GameObject m_idle;
	private GameObject m_active;
	private bool m_isLocked;
	private Touch m_lastTouch;

	/// <summary>
	/// Only m_uncheckSound gets an initial value; m_checkSound starts at enum value 0 unless set in
	/// the inspector.
	/// </summary>
	public GUISounds.eGUISound m_checkSound, m_uncheckSound = GUISounds.eGUISound.close;

	
	public bool IsLocked { set { m_isLocked = value; } }
	
	
	private void Awake()
	{
		m_idle = transform.FindChild("idle").gameObject;
		m_active = transform.FindChild("active").gameObject;

		UpdateGraphics();
	}
	
	private void LateUpdate()
	{
		// Unlike OTSpriteButton, a lock just skips input and leaves the shown state as it is.
		if(OTCore.INSTANCE == null || OTCore.INSTANCE.GUI.IsGUILocked || m_isLocked)
			return;
		
		// Clicks in the same frame the touch ends; with no touch over it, the stale m_lastTouch is
		// never read.
		if(IsCursorAbove() && m_lastTouch.phase == TouchPhase.Ended)
		{
			OnClick();
		}
	}

	public void SetColor( Color col )
	{
		m_idle.renderer.material.color = col;
		m_active.renderer.material.color = col;
	}

	public Color GetColor()
	{
		return m_idle.renderer.material.color;
	}
	
	private bool IsCursorAbove()
	{
		for( int i = 0; i < Input.touchCount; i++ )
		{
			if( IsCursorAbove( Input.GetTouch(i).position ) )
			{
				m_lastTouch = Input.GetTouch(i);
				return true;
			}
		}
		
		return false;
	}
	
	private bool IsCursorAbove( Vector3 v3Position )
	{
		RaycastHit hit;
		if (Physics.Raycast(OTCameras.INSTANCE.GUICamera.camera.ScreenPointToRay(v3Position), out hit, 256))
		{
			return hit.collider.transform == transform;
		}
		
		return false;
	}
	
	private void OnActive()
	{
		UpdateGraphics();
	}
	
	private void OnIdle()
	{
		UpdateGraphics();
	}
	
	private void UpdateGraphics()
	{

		m_active.SetActive(m_state == eState.active);
		m_idle.SetActive(m_state == eState.idle);
	}
	
	private void OnClick()
	{
		State = m_state == eState.active ? eState.idle : eState.active;
		Game.INSTANCE.Sounds.PlaySound(m_state == eState.active ? m_checkSound : m_uncheckSound);

		if(m_onClick != null)
		{
			m_onClick( m_state == eState.active);
		}
	}
}
