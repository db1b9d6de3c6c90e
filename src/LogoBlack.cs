/*
 * A 2D logo splash. It creates the shared core, fades in, and slides the "Toast" child up into
 * place. After 4 s, or on a key press once the fade-in has finished, it fades out and loads the
 * "Game" scene.
 */
using UnityEngine;

public class LogoBlack : MonoBehaviour {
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
	
	void Awake()
	{
		// Created in Awake so that Update can hold the exit until OTCore.IsCreated is true.
		OTCore.Create();
	}

	void Start()
	{
		m_fade = FindObjectOfType(typeof(OTSpriteFade)) as OTSpriteFade;
		m_fade.FadeTime = c_inOutFadeTime;
		m_fade.State = OTSpriteFade.eState.fadein;
		m_state = eState.wait;

		GameObject toast = transform.FindChild("Toast").gameObject;
		// MoveFrom starts the toast 3 units lower on y. After a 1 s delay it eases back to its
		// placed position over 1 s.
		iTween.MoveFrom(toast, iTween.Hash("y", -3.0f, "time", 1.0f, "delay", 1.0f, "easetype", iTween.EaseType.easeOutQuart));
	}
	
	void Update()
	{
		m_timer += Time.deltaTime;

		if(OTCore.IsCreated && m_state == eState.wait)
		{
			// The exit fires at 3 + 1 = 4 s, or on any key from 1 s on.
			if(m_timer >= c_waitTime + c_inOutFadeTime || (Input.anyKey && m_timer >= c_inOutFadeTime))
			{
				m_fade.State = OTSpriteFade.eState.fadeout;
				m_state = eState.none;
				Invoke("InvokedLoadLevel", c_inOutFadeTime + 0.1f);
			}
		}
	}
	
	void InvokedLoadLevel()
	{
		Application.LoadLevel("Game");
	}	
	
}
