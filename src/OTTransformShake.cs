/*
 * Jitters a transform around the position captured in Awake. Shake runs for m_totalShakeTime,
 * while auto shake keeps going until it is switched off, and then the position is restored.
 */
using UnityEngine;

public class OTTransformShake : MonoBehaviour 
{

	private				Vector3	m_initPosition  = Vector3.zero;
	/// <summary>
	/// Starts past any duration, so turning auto shake off before any Shake stops the jitter on the
	/// next update.
	/// </summary>
	private				float	m_shakeTime = 9999;
	private				float	m_totalShakeTime = 0.25f;
	private				bool 	m_isShaking;
	private				bool 	m_isAutoShake;
	private				Vector3	m_shakeDelta = Vector3.one;
	
	public Vector3 ShakeDelta 
	{
		set
		{
			 m_shakeDelta = value;
		}
	}
	
	public float TotalShakeTime 
	{
		set
		{
			 m_totalShakeTime = value;
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		m_initPosition = transform.position;
		m_isShaking = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( m_isShaking )
		{
			m_shakeTime += OTCore.INSTANCE.Time.DeltaTime;
			if (m_shakeTime < m_totalShakeTime || m_isAutoShake)
			{
				// Every frame, each axis moves by a fresh random amount within plus or minus that
				// axis of m_shakeDelta.
				transform.position = m_initPosition + new Vector3( m_shakeDelta.x * Random.Range(-1.0f,1.0f), m_shakeDelta.y * Random.Range(-1.0f,1.0f), m_shakeDelta.z * Random.Range(-1.0f,1.0f) );
			} else
			{
				m_isShaking = false;
				transform.position = m_initPosition;
			}
		}
	}
	
	public void Shake()
	{
		m_shakeTime = 0;
		m_isShaking = true;
		

	}
	
	public void SetAutoShake(bool isAutoShake)
	{
		m_isAutoShake = isAutoShake;
		m_isShaking = true;
	}
}
