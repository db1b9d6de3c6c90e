/*
 * Turns a collider with idle and hover child objects into a touch button. Each LateUpdate it
 * raycasts every touch through the GUI camera, shows the hover child while a touch is over it, and
 * fires the sound and callback one frame after that touch ends. Its own lock, a locked GUI, or a
 * paused game for time-sensitive buttons force it idle.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class OTSpriteButton :MonoBehaviour
{
	public delegate void delOnClick();

	private delOnClick m_onClick;

	public enum eState
	{
		idle,
		hover
	}

	private eState m_state;
	/// <summary>
	/// Only real idle/hover transitions refresh the children, so setting the same state each frame
	/// changes nothing.
	/// </summary>
	private eState State
	{
		get { return m_state;}
		set
		{
			eState prevState = m_state;
			m_state = value;

			if(prevState == eState.idle && value == eState.hover)
			{
				OnHover();
			}
			if(prevState == eState.hover && value == eState.idle)
			{
				OnIdle();
			}
		}
	}

	public delOnClick DelOnClick{ set{ m_onClick = value; } }

	private GameObject m_idle;
	private GameObject m_hover;
	private bool m_hadTouch;
	private bool m_isLocked;
	private Touch m_lastTouch;
	private bool m_canBeDisabled = true;

	public GUISounds.eGUISound m_sound;
	public bool m_isTimeSensitive;

	public bool IsLocked { set { m_isLocked = value; } }
	public bool CanBeDisabled { set { m_canBeDisabled = value; } }


	private void Awake()
	{
		m_idle = transform.FindChild("idle").gameObject;
		m_hover = transform.FindChild("hover").gameObject;

		UpdateGraphics();
	}

	private void LateUpdate()
	{
		if(OTCore.INSTANCE == null || (OTCore.INSTANCE.GUI.IsGUILocked && m_canBeDisabled) || m_isLocked
		   || (m_isTimeSensitive && OTCore.INSTANCE.Time.TimeScale == 0)
		   )
		{
			State = eState.idle;
			return;
		}
	
		// Uses the touch stored last frame: a touch ending over the button sets hover with phase
		// Ended, and the next frame clicks. This must run before the refresh below, which
		// overwrites m_hadTouch.
		if(State == eState.hover)
		{
			if (m_hadTouch && m_lastTouch.phase == TouchPhase.Ended)
			{
				OnClick();
			}
		}

		if (IsCursorAbove())
		{
			State = eState.hover;
		}
		else
		{
			State = eState.idle;
		}
	}

	public void ForceState(eState state)
	{
		State = state;
	}

	public void SetColor( Color col )
	{
		m_idle.renderer.material.color = col;
		m_hover.renderer.material.color = col;
	}

	public Color GetColor()
	{
		return m_idle.renderer.material.color;
	}

	/// <summary>
	/// The first touch over the button wins and is kept for the click check.
	/// </summary>
	private bool IsCursorAbove()
	{
		m_hadTouch = false;
		for( int i = 0; i < Input.touchCount; i++ )
		{
			if( IsCursorAbove( Input.GetTouch(i).position ) )
			{
				m_lastTouch = Input.GetTouch(i);
				m_hadTouch = true;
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
			// Only the nearest hit within 256 units counts, so a collider in front blocks the
			// button.
			return hit.collider.transform == transform;
		}
		
		return false;
	}

	private void OnHover()
	{
		UpdateGraphics();
	}

	private void OnIdle()
	{
		UpdateGraphics();
	}

	private void UpdateGraphics()
	{
		if(m_hover == null || m_idle == null)
			return;

		m_hover.SetActive(m_state == eState.hover);
		m_idle.SetActive(m_state == eState.idle);
	}

	private void OnClick()
	{
		if(m_sound != GUISounds.eGUISound.none)
		{
			Game.INSTANCE.Sounds.PlaySound(m_sound);
		}

		if(m_onClick != null)
		{
			m_onClick();
		}
	}
}
