/*
 * Fades a sprite in or out with a small state machine. Setting State resets the timer and runs
 * that state's init delegate. Each Update adds DeltaTime and runs the state's update delegate,
 * which derives alpha from the timer and returns to none when finished.
 */
using UnityEngine;

public class OTSpriteFade : MonoBehaviour
{
	#region Embedded classes
	public enum eState
	{
		none = 0,
		fadein,
		fadeout,
		
		qty,
	};
	#endregion

	#region Callback
	private delegate void StateDelegate();
	#endregion
	
	private StateDelegate[] m_stateDelegates;

	private eState m_state;
	private SpriteRenderer m_sprite;
	
	private float m_stateTimer;
	private float m_fadeTime = 1;
	
	#region Member properties
	public eState State
	{
		set
		{
			m_stateTimer = 0;
			m_state = value;
			// The state can be set before Awake runs (an inactive object), so it is run on demand.
			if( m_stateDelegates == null )Awake();
			InitState();
		}
	}
	
	public float FadeTime
	{
		get{ return m_fadeTime; }
		set{ m_fadeTime = value; }
	}
	
	private StateDelegate InitState
	{
		// Delegates are stored as init/update pairs in enum order, so state n uses entries 2n and
		// 2n+1. For example, fadeout (2) uses InitFadeOut at 4 and UpdateFadeOut at 5.
		get{ return m_stateDelegates[(int)m_state * 2]; }
	}
	
	private StateDelegate UpdateState
	{
		get{ return m_stateDelegates[(int)m_state * 2 + 1]; }
	}
	#endregion
	
	#region Built-in methods
	// Use this for initialization
	private void Awake()
	{
		m_sprite = GetComponent<SpriteRenderer>();
		
		m_stateDelegates = new StateDelegate[]
		{
			InitNone,
			UpdateNone,
			
			InitFadeIn,
			UpdateFadeIn,
			
			InitFadeOut,
			UpdateFadeOut
		};
	}
	
	// Update is called once per frame
	private void Update()
	{
		m_stateTimer += OTCore.INSTANCE.Time.DeltaTime;
		UpdateState();
	}
	#endregion
	
	#region Helper methods
	private void SetAlpha(float alpha)
	{
		// Colour is forced to white with the given alpha. Without a SpriteRenderer, the renderer's
		// shared material is tinted instead.
		if (m_sprite != null)
			m_sprite.color = new Color(1, 1, 1, alpha);
		else
			renderer.sharedMaterial.color = new Color(1, 1, 1, alpha);
	}
	#endregion
	
	#region Default
	private void InitNone(){}
	private void UpdateNone(){}
	#endregion
	
	#region Fade in
	private void InitFadeIn()
	{
		gameObject.SetActive(true);
	}
	
	private void UpdateFadeIn()
	{
		// With FadeTime 1, after 0.25 s t is 0.25, so alpha is 0.25.
		float t = Mathf.Clamp01(m_stateTimer / m_fadeTime);
		SetAlpha(t);
		
		if (t == 1)
			State = eState.none;
	}
	#endregion
	
	#region Fade out
	private void InitFadeOut()
	{
		gameObject.SetActive(true);
	}
	
	private void UpdateFadeOut()
	{
		float t = Mathf.Clamp01(m_stateTimer / m_fadeTime);
		SetAlpha(1 - t);
		
		if (t == 1)
		{
			// Fade-out ends with the object deactivated, which also stops its Update until it is
			// shown again.
			gameObject.SetActive(false);
			State = eState.none;
		}
	}
	#endregion
}
