/*
 * Plays a wave-in, hold and wave-out animation on its object once DoAnimation is called, then runs
 * the callback and deactivates the object. Update adds delta time and the State setter zeroes it,
 * so each phase is timed from its own start.
 */
using UnityEngine;

public class OTTextWave : MonoBehaviour
{
	enum eState
	{
		none = -1,
		intro,
		wait,
		outro,

		qty
	}
	
	private const float c_introOutroTime = 0.5f;
	private const float c_waitTime = 2;
	private const float c_maxWavePhase = 3;
	private const float c_minWavePhase = 3;
	private const float c_maxWaveHeight = 5;
	private const float c_minWaveHeight = 0.01f;
	
	public delegate void delOnComplete();
	private delOnComplete m_delOnComplete;
	
	private float m_stateTime;
	private eState m_state = eState.none;
	private eState State
	{
		get { return m_state; }
		set
		{
			m_state = value;
			m_stateTime = 0;
		}
	}	
	
	private void Update()
	{
		m_stateTime += OTCore.INSTANCE.Time.DeltaTime;
		switch(State)
		{
		case eState.intro:
			UpdateIntro();
			break;
		case eState.wait:
			UpdateWait();
			break;
		case eState.outro:
			UpdateOutro();
			break;
		}
	}
	
	public void DoAnimation(delOnComplete onComplete)
	{
		m_delOnComplete = onComplete;
		State = eState.intro;
	}
	
	/// <summary>
	/// Alpha is squared before it reaches the shader; the outline colour is touched only when the
	/// material has one.
	/// </summary>
	public void UpdateWaveShader( float phase, float height, float alpha )
	{
		gameObject.renderer.material.SetFloat("_Phase", phase);
		gameObject.renderer.material.SetFloat("_Height", height);
		Color col = gameObject.renderer.material.GetColor("_Color");
		gameObject.renderer.material.SetColor("_Color", new Color(col.r, col.g, col.b,alpha * alpha));
		if(gameObject.renderer.material.HasProperty("_Outline"))
		{
			col = gameObject.renderer.material.GetColor("_Outline");
			gameObject.renderer.material.SetColor("_Outline", new Color(col.r, col.g, col.b,alpha * alpha));
		}
	}
	
	private void UpdateIntro()
	{
		float t = m_stateTime / c_introOutroTime;
		
		if(t >= 1)
		{
			State = eState.wait;
			UpdateWaveShader(c_minWavePhase, c_minWaveHeight, 1);
			transform.localScale = new Vector3(1,1,1);
		}
		else
		{
			// Over 0.5 s the text shrinks from 51 to 1 wide and grows from 0 to 1 tall; at t = 0.5
			// the scale is (26, 0.25) and the shader alpha 0.0625.
			transform.localScale = new Vector3(51 - t * 50, t * t, 1);
			UpdateWaveShader(0, 0, t * t);
		}
	}
	
	private void UpdateWait()
	{
		float t = m_stateTime / c_waitTime;
		
		if(t >= 1)
		{
			State = eState.outro;
		}
	}
	
	private void UpdateOutro()
	{
		float t = m_stateTime / c_introOutroTime;
		
		if(t >= 1)
		{
			State = eState.none;
			
			if(m_delOnComplete != null)
			{
				m_delOnComplete();
			}
			
			gameObject.SetActive(false);
		}
		else
		{
			// The reverse stretch: 1 to 51 wide, 1 to 0 tall, with shader alpha (1 - t) squared.
			transform.localScale = new Vector3(t * 50 + 1,1 - t*t,1);
			UpdateWaveShader(0, 0, 1 - t);
		}
	}
}
