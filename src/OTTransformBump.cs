/*
 * Briefly scales a transform up and back down. Bump starts a pulse, and Update adds m_bumpDelta
 * weighted by a triangle curve over m_totalBumpTime, then restores the scale captured in Start.
 */
using UnityEngine;

public class OTTransformBump : MonoBehaviour 
{

	private				float	m_bumpTime;
	private				float	m_totalBumpTime = 0.25f;
	private			 	Vector3	m_initScale = Vector3.zero;
	public				bool 	m_isBumping;
	private				Vector3	m_bumpDelta = Vector3.one;

	public Vector3 BumpDelta
	{
		set
		{
			m_bumpDelta = value;
		}
	}
	
	public float TotalBumpTime 
	{
		set
		{
			m_totalBumpTime = value;
		}
	}

	public Vector3 InitScale
	{
		set
		{
			m_initScale = value;
		}
	}
	
	void Start()
	{
		 m_initScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_isBumping )
		{
			m_bumpTime += OTCore.INSTANCE.Time.DeltaTime;
			if (m_bumpTime < m_totalBumpTime)
			{
				float normTime = m_bumpTime / m_totalBumpTime;
				// Turns 0..1 into a rise and fall that peaks at the midpoint; at a quarter of the
				// time, 0.25 becomes 0.5.
				normTime = 1.0f - (Mathf.Abs(normTime - 0.5f) * 2.0f);
				transform.localScale = m_initScale + ( ( m_bumpDelta ) * normTime );
			} else
			{
				m_bumpTime = 0;
				m_isBumping = false;
		 		transform.localScale = m_initScale;   
			}
		}
	}
	
	public void Bump()
	{
		if(m_isBumping) {
			return;
		}
		
		m_bumpTime = 0;
		m_isBumping = true;
	}
	
}
