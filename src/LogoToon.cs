/*
 * A 2D logo splash like the other logo scripts, with two differences: the logo camera's
 * orthographic size is refitted every frame, and touches also skip it. The fade states are used
 * the other way round here: fadeout when the scene starts and fadein when it leaves.
 */
using UnityEngine;

public class LogoToon : MonoBehaviour {
	const float c_inOutFadeTime = 1.0f;
	const float c_waitTime = 3.0f;
	
	enum eState
	{
		none,
		wait,
	};
	
	eState m_state;
	OTSpriteFade m_fade;
	float m_timer;
	private float m_initPerspSize;
	private Camera m_logoCam;

	void Awake()
	{
		OTCore.Create();
	}

	void Start()
	{
		m_fade = FindObjectOfType(typeof(OTSpriteFade)) as OTSpriteFade;
		m_fade.FadeTime = c_inOutFadeTime;
		m_fade.State = OTSpriteFade.eState.fadeout;
		m_state = eState.wait;
		m_logoCam = transform.FindChild("LogoCamera").camera;
		// The size from the scene is kept as the base for the refit in Update.
		m_initPerspSize = m_logoCam.orthographicSize;
	}
	
	void Update()
	{
		m_timer += Time.deltaTime;

		if(m_logoCam != null)
		{
			// Only narrow screens are enlarged. At aspect 0.5, a base size of 5 becomes 10; at
			// aspect 1 or wider it stays 5.
			m_logoCam.orthographicSize = m_initPerspSize / Mathf.Min(m_logoCam.aspect, 1.0f);
		}
		if(OTCore.IsCreated && m_state == eState.wait)
		{
			// Leaves after 4 s, or on a key or touch once 1 s has passed.
			if(m_timer >= c_waitTime + c_inOutFadeTime || ((Input.anyKey || Input.touchCount > 0) && m_timer >= c_inOutFadeTime))
			{
				m_fade.State = OTSpriteFade.eState.fadein;
				m_state = eState.none;
				// The load waits for the fade plus a 0.1 s margin.
				Invoke("InvokedLoadLevel", c_inOutFadeTime + 0.1f);
			}
		}
	}
	
	void InvokedLoadLevel()
	{
		Application.LoadLevel("Game");
	}	
	
}
