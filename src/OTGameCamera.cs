/*
 * Drives the main orthographic game camera each LateUpdate: it eases zoom toward a full-screen or
 * pixel-based target, eases position toward a target picked by the translate state, and applies a
 * behaviour that may change volume, culling or rotation. It also spins the view while the current
 * wave has a spiral speed. Results are optionally snapped to 0.01-unit steps and clamped, and any
 * change fires OTCameras.OnCameraUpdate.
 */
using UnityEngine;

public class OTGameCamera : OTCameraBase
{
	public enum eBehaviour
	{
		normal,
		sleepy,
		zoomaudiovolume,
		flipped,

		qty
	}

	public enum eTranslateState
	{
		Idle,
		LeftRight,
		Player,
		Average,

		qty
	}

	public const float DEFAULT_ZOOM_TIME = 1.0f;
	private const float m_maxScreen = 2.56f;
	private const float m_fullScreen = 1.28f;
	private const float m_translateSpeed = 1f;
	private const float m_spiralSpeed = 3;
	private const float m_volumeRestoreTime = 3;
	private const float m_pixelRatio = 0.01f;

	private Vector3 m_currentPosition = Vector3.zero;
	private Vector3 m_finalPosition = Vector3.zero;
	private Vector3 m_currentPositionVel = Vector3.zero;

	private bool m_pixelSnap = true;
	private bool m_clampBounds;
	private float m_zoomTime = DEFAULT_ZOOM_TIME;
	private float m_currentZoom;
	private float m_prevZoom;
	private float m_finalZoom;
	private float m_specialZoom;
	private float m_currentZoomVel;
	private float m_currentAudioVel;
	private eBehaviour m_behaviour;
	private int m_initCullingMask;
	private eTranslateState m_translateState;


	private float MaxOffset
	{
		// Shrinks to 0 as the view grows to MaxScreen: at aspect 1 or more and size 1.28, (1 -
		// 1.28/2.56) * 2.56 = 1.28; at size 2.56 it is 0.
		get{ return ( 1 - ( camera.orthographicSize / MaxScreen ) ) * m_maxScreen; }
	}
	/// <summary>
	/// Default zoom target; at aspect 0.75 it is 1.28 / 0.75 ≈ 1.707, at any landscape aspect 1.28.
	/// </summary>
	public float FullScreen{ get { return m_fullScreen / Mathf.Min(camera.aspect, 1); } }
	public float MaxScreen{ get { return m_maxScreen / Mathf.Min(camera.aspect, 1); } }
	public float FinalZoom { set { m_finalZoom = value; } }
	public float ZoomTime { set { m_zoomTime = value; } }
	/// <summary>
	/// Pixel height of a forced zoom; 0 means none, and any non-zero value overrides FinalZoom in
	/// UpdateZooms and on resolution change.
	/// </summary>
	public int SpecialZoomPixels { set { m_specialZoom = value; } }
	public eBehaviour Behaviour 
	{
		set 
		{
			// The switch sees the old value in m_behaviour: leaving flipped for normal fades and
			// resets rotation, entering flipped fades and turns the spiral off. Listeners are
			// notified on every set, even an unchanged one.
			switch(value)
			{
			case eBehaviour.normal:
				camera.cullingMask = m_initCullingMask;
				if(m_behaviour == eBehaviour.flipped)
				{
					OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.FadeOut, 2,new Color(1,1,1,0.7f),eSortingLayer.Foreground,0,eLayer.Game);
					transform.localEulerAngles = new Vector3(0,0,0);
				}
				break;
			case eBehaviour.flipped:
				OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.FadeOut, 2,new Color(1,1,1,0.7f),eSortingLayer.Foreground,0,eLayer.Game);
				SetSpiralActive(false);
				SetSpiralVisible(false);
				break;
			}

			m_behaviour = value; 

			if(OTCameras.OnCameraUpdate != null)
			{
				OTCameras.OnCameraUpdate();
			}
		} 
	}

	protected override void Awake()
	{
		base.Awake();
		InitZooms();
		// Starting at the target means the first frame shows full screen with no ease-in.
		m_currentZoom = m_finalZoom;
		
		for( int i = 0; i < m_spiral.childCount; i++ )
		{
			m_spiral.GetChild(i).gameObject.SetActive(false);
		}

		// Saved so normal and sleepy can restore the mask after sleepy sets it to 0.
		m_initCullingMask = camera.cullingMask;
	}
	
	protected override void LateUpdate()
	{
		// While paused the camera freezes, unless a screenshot is being taken.
		if(OTCore.INSTANCE.Time.TimeScale == 0 && !OTCore.IsScreenshot)
			return;

		// Snapshots let the end of the frame tell whether anything moved.
		m_prevZoom = m_currentZoom;
		float initSize = camera.orthographicSize;
		Vector3 initPos = transform.position;
		
		UpdateZooms();

		UpdateTranslateState();

		m_currentPosition = Vector3.SmoothDamp(m_currentPosition, m_finalPosition, ref m_currentPositionVel, DEFAULT_ZOOM_TIME );
		
		UpdateBehaviour();

		bool isDirty = false;
		
		// On a resolution or aspect change the zoom target is recomputed and applied at once
		// rather than eased.
		if(camera.aspect != m_lastAspect || m_lastWidth != Screen.width || m_lastHeight != Screen.height)
		{
			InitZooms();
			camera.orthographicSize = m_initPerspSize / Mathf.Min(camera.aspect, 1);
			
			if( m_specialZoom != 0)
			{
				m_currentZoom = m_specialZoom / Constants.PixelsPerUnit / Mathf.Min(camera.aspect, 1);
			}
			else
			{
				m_currentZoom = m_finalZoom;
			}
			
			m_lastAspect = camera.aspect;
			m_lastWidth = Screen.width;
			m_lastHeight = Screen.height;
			
			isDirty = true;
		}
		
		if(m_pixelSnap)
		{
			//pixel snap the camera movement so that any pixel artwork doesnt break up
			camera.orthographicSize = Mathf.Round(m_currentZoom/m_pixelRatio) * m_pixelRatio;
			if(m_clampBounds)
			{
				// Rounding to 0.01 steps: x = 0.4567 becomes 46 * 0.01 = 0.46, then is held within
				// ±MaxOffset.
				transform.position = new Vector3(Mathf.Clamp(Mathf.Round(m_currentPosition.x/m_pixelRatio) * m_pixelRatio, -MaxOffset, MaxOffset), 
				                                 Mathf.Clamp(Mathf.Round(m_currentPosition.y/m_pixelRatio) * m_pixelRatio, -MaxOffset, MaxOffset), 
				                                 transform.position.z);
			}
			else
			{
				transform.position = new Vector3(Mathf.Round(m_currentPosition.x/m_pixelRatio) * m_pixelRatio, 
				                                 Mathf.Round(m_currentPosition.y/m_pixelRatio) * m_pixelRatio, transform.position.z);
				
			}
		}
		else
		{
			camera.orthographicSize = m_currentZoom;
			if(m_clampBounds)
			{
				transform.position = new Vector3(Mathf.Clamp(m_currentPosition.x, -MaxOffset, MaxOffset), 
				                                 Mathf.Clamp(m_currentPosition.y, -MaxOffset, MaxOffset), 
				                                 transform.position.z);
			}
			else
			{
				transform.position = new Vector3(m_currentPosition.x, m_currentPosition.y, transform.position.z);
				
			}
		}
		
		// Flipped has no case here, so its 180 degree roll from UpdateBehaviour is left alone.
		switch(m_behaviour)
		{
		case eBehaviour.normal:
		case eBehaviour.sleepy:
		case eBehaviour.zoomaudiovolume:
			// Spin eases toward the wave's SpiralSpeed over three seconds and the angle is timer
			// times spin, so rotation starts smoothly from rest.
			if(m_isSpiralActive && Game.INSTANCE.GetCurrentWave().SpiralSpeed != 0 && Game.INSTANCE.IsPlaying)
			{
				m_curSpin = Mathf.SmoothDamp(m_curSpin, Game.INSTANCE.GetCurrentWave().SpiralSpeed, ref m_curSpinVel, m_spiralSpeed);
				m_spiralTimer +=OTCore.INSTANCE.Time.DeltaTime;
				transform.localEulerAngles = new Vector3(0,0, m_spiralTimer * m_curSpin);
			}
			//dampen when we've stopped the wave
			else if(Mathf.Abs(Mathf.DeltaAngle(0, transform.localEulerAngles.z)) > 1 || m_spiralTimer != 0)
			{
				// Spin state is reset at once, and the angle eases back to 0 over one second
				// through m_spiralVel.
				m_curSpin = 0;
				m_curSpinVel = 0;
				m_spiralTimer = 0;

				transform.localEulerAngles = new Vector3(0,0,Mathf.SmoothDampAngle(transform.localEulerAngles.z, 0, ref m_spiralVel, DEFAULT_ZOOM_TIME));
			}
			
			// A deactivated spiral stays visible until the rotation is within one degree of
			// upright, then fades out and the angle is set exactly to 0.
			if(!m_isSpiralActive && m_isSpiralVisible)
			{
				if(Mathf.Abs(Mathf.DeltaAngle(0, transform.localEulerAngles.z)) <= 1)
				{
					SetSpiralVisible(false);
					transform.localEulerAngles = Vector3.zero;
					isDirty = true;
				}
			}
			break;
		}
		
		// Any non-zero rotation counts as a change, so while spinning or flipped listeners are
		// notified every frame.
		if(m_prevZoom != m_currentZoom 
		   || camera.orthographicSize != initSize
		   || transform.position != initPos
		   || transform.localEulerAngles != Vector3.zero)
		{
			isDirty = true;
		}

		if( isDirty && OTCameras.OnCameraUpdate != null)
		{
			OTCameras.OnCameraUpdate();
		}
	}
	
	
	/// <summary>
	/// Red marks the target position, green the eased one.
	/// </summary>
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(m_finalPosition, m_pixelRatio);
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(m_currentPosition, m_pixelRatio);
	}
	
	
	public void SetTranslateState( eTranslateState state )
	{
		m_translateState = state;
	}

	
	
	
	
	
	public Transform m_spiral;
	private bool m_isSpiralActive;
	private bool m_isSpiralVisible;
	private float m_spiralTimer;
	private float m_spiralVel;
	private float m_curSpin;
	private float m_curSpinVel;
	/// <summary>
	/// Showing activates every child and fades it in; hiding only starts a fade-out on active
	/// children and does not deactivate them here.
	/// </summary>
	private void SetSpiralVisible( bool isVisible )
	{
		m_isSpiralVisible = isVisible;
		
		for( int i = 0; i < m_spiral.childCount; i++ )
		{
			if(m_isSpiralVisible)
			{
				m_spiral.GetChild(i).gameObject.SetActive(true);
				m_spiral.GetChild(i).GetComponent<OTSpriteFade>().State = OTSpriteFade.eState.fadein;
			}
			else
			{
				if(m_spiral.GetChild(i).gameObject.activeSelf)
					m_spiral.GetChild(i).GetComponent<OTSpriteFade>().State = OTSpriteFade.eState.fadeout;
			}
		}

	}
	/// <summary>
	/// Repeated calls with the same value do nothing; deactivating leaves the spiral visible until
	/// LateUpdate sees the rotation upright.
	/// </summary>
	public void SetSpiralActive( bool isActive )
	{
		if( m_isSpiralActive == isActive )
			return;

		m_isSpiralActive = isActive;

		if(m_isSpiralActive)
		{
			SetSpiralVisible(true);
		}
	}

	private void InitZooms()
	{
		m_finalZoom = FullScreen;
	}
	
	/// <summary>
	/// A special zoom eases over ZoomTime toward pixels / PixelsPerUnit / min(aspect, 1). Otherwise
	/// zoom eases over one second until within 0.01 of FinalZoom, then snaps, so a gap of 0.005
	/// closes in one frame.
	/// </summary>
	private void UpdateZooms()
	{
		if( m_specialZoom != 0)
		{
			m_currentZoom = Mathf.SmoothDamp(m_currentZoom, m_specialZoom / Constants.PixelsPerUnit / Mathf.Min(camera.aspect, 1), 
			                                 ref m_currentZoomVel, m_zoomTime );
		}
		else if(Mathf.Abs(m_finalZoom - m_currentZoom) > m_pixelRatio )
		{
			m_currentZoom = Mathf.SmoothDamp(m_currentZoom, m_finalZoom, ref m_currentZoomVel, DEFAULT_ZOOM_TIME );			
		}
		else if(m_currentZoom != m_finalZoom)
		{
			m_currentZoom = m_finalZoom;
		}
	}

	private void UpdateTranslateState()
	{
		// Idle centres on the origin; LeftRight sweeps x as sin(0.5 t) * MaxOffset, one cycle
		// every 4π ≈ 12.6 seconds; Player aims at the last point of throw path 0; Average takes
		// the mean of the player and every enemy, the player alone with no enemies. With objects
		// missing, the previous target stays.
		switch(m_translateState)
		{
		case eTranslateState.Idle:
			m_finalPosition = Vector3.zero;
			break;
		case eTranslateState.LeftRight:
			m_finalPosition = new Vector3(Mathf.Sin(OTCore.INSTANCE.Time.ApplicationTime * 0.5f) * MaxOffset, 0, 0);
			break;
		case eTranslateState.Player:
			if(Game.INSTANCE != null && Game.INSTANCE.Player != null)
			{
				ProjectilePath path = ProjectilePathManager.INSTANCE.GetThrowPath(0);
				m_finalPosition = path.ChildPositions[path.ChildPositions.Length - 1];
			}
			break;
		case eTranslateState.Average:
			if(Game.INSTANCE != null && Game.INSTANCE.Player != null && Game.INSTANCE.EnemyManager != null)
			{
				Vector3 avgPosition = Game.INSTANCE.Player.transform.position;
				
				for( int i = 0; i < Game.INSTANCE.EnemyManager.EnemyCount; i++ )
				{
					avgPosition += Game.INSTANCE.EnemyManager.GetEnemy(i).transform.position;
				}
				m_finalPosition = avgPosition / (Game.INSTANCE.EnemyManager.EnemyCount + 1);
			}
			break;
		}
	}
	
	private void UpdateBehaviour()
	{
		// Normal eases the global listener volume back to 1 over three seconds.
		switch(m_behaviour)
		{
		case eBehaviour.normal:
			if(AudioListener.volume != 1)
			{
				AudioListener.volume = Mathf.SmoothDamp(AudioListener.volume, 1, ref m_currentAudioVel, m_volumeRestoreTime);
			}
			break;
		case eBehaviour.sleepy:
			// Relies on enum order: states up to End count as still in play; after
			// that the behaviour drops back to normal.
			if((int)Game.INSTANCE.GameState <= (int)Game.eState.End)
			{
				// Sleepy renders nothing, mask 0, unless the player's mouth is open.
				if(Game.INSTANCE.Player.IsMouthOpen)
				{
					camera.cullingMask = m_initCullingMask;
				}
				else
				{
					camera.cullingMask = 0;
				}
			}
			else
				Behaviour = eBehaviour.normal;
			break;
		case eBehaviour.zoomaudiovolume:
			if((int)Game.INSTANCE.GameState <= (int)Game.eState.End)
			{
				//zoom in audio
				float zoomScale = m_finalZoom / m_currentZoom;
				// Volume follows the squared zoom ratio: zoomed out to 2.56 with a 1.28 target
				// gives 0.5, eased toward 0.25.
				AudioListener.volume = Mathf.SmoothDamp(AudioListener.volume, zoomScale*zoomScale, ref m_currentAudioVel, DEFAULT_ZOOM_TIME);
			}
			else
				Behaviour = eBehaviour.normal;
			break;
		case eBehaviour.flipped:
			// Flipped reapplies the 180 degree roll every frame.
			transform.localEulerAngles = new Vector3(0,0,180);
			break;
		}
	}
}
