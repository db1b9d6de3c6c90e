/*
 * Game clock that multiplies frame deltas by its own time scale, which eases toward Target with
 * SmoothDamp and reads as zero while paused. Paused frames are added to counters, so
 * ApplicationTime and FixedTime leave out the time spent paused.
 */
using UnityEngine;

public class OTTime : MonoBehaviour
{
	public enum eState
	{
		normal,
		paused,
		qty
	}
	
	/// <summary>
	/// Once the scale is within this distance of the target it snaps to the target, ending the
	/// SmoothDamp approach.
	/// </summary>
	private const float c_minTimeDiff = 0.001f;
	private eState	m_state;
	private float	m_target = 1.0f;
	/// <summary>
	/// Smoothing time passed to SmoothDamp; larger values make the scale reach the target more
	/// slowly.
	/// </summary>
	private float	m_speed  = 0.01f;
	private float	m_vel;
	private float	m_timeScale = 1.0f;
	private float	m_pausedTime = 0;
	private float 	m_fixedPausedTime = 0;
	
	public eState State
	{
		set
		{
			m_state = value;
		}
	}
	
	public float Target
	{
		set
		{
			m_target = value;
		}
	}
	
	public float TimeScale
	{
		get
		{
			switch( m_state )
			{
			case eState.paused:
				return 0;
			}
				return m_timeScale;
		}
	}
		
	public float ApplicationTime
	{
		get
		{
			// After 10 seconds of play with 2 of them paused, this returns 8.
			return Time.time - m_pausedTime;
		}
	}
	
	public float FixedTime
	{
		get
		{
			return Time.fixedTime - m_fixedPausedTime;
		}
	}
	
	public float DeltaTime
	{
		get
		{
			return Time.deltaTime * TimeScale;
		}
		
	}
	
	public float FixedDeltaTime
	{
		get
		{
			return Time.fixedDeltaTime * TimeScale;
		}	
	}
	
	public float Speed
	{
		set
		{
			m_speed = value;
		}
		get
		{
			return m_speed;
		}
	}
	
	void Update()
	{
		switch( m_state)
		{
		case eState.normal:
			UpdateNormal();
		break;
		case eState.paused:
			UpdatePaused();
		break;
		}
	}
	
	void FixedUpdate()
	{
		switch( m_state)
		{
		case eState.normal:
			FixedUpdateNormal();
		break;
		case eState.paused:
			FixedUpdatePaused();
		break;
		}
	}
	
	private void UpdateNormal()
	{
		if( Mathf.Abs( m_timeScale - m_target ) > c_minTimeDiff )
		{
			m_timeScale = Mathf.SmoothDamp( m_timeScale, m_target, ref m_vel, m_speed );
		}
		else
		if( m_timeScale != m_target )
		{
			m_timeScale = m_target;
		}
	}
	
	private void UpdatePaused()
	{
		m_pausedTime += Time.deltaTime;
	}
	
	private void FixedUpdateNormal()
	{
		
	}
	
	private void FixedUpdatePaused()
	{
		m_fixedPausedTime += Time.fixedDeltaTime;
	}
}
