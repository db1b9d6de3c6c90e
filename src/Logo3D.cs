/*
 * Shows a 3D logo scene. It fades in, sways the main camera with device tilt, and loads the "Game"
 * scene after a timeout or a key press. Start needs an OTSpriteFade in the scene and records the
 * camera's start position, which Update uses as the sway centre.
 */
using UnityEngine;

public class Logo3D : MonoBehaviour {
	const float c_inOutFadeTime = 1.0f;
	const float c_waitTime = 30.0f;
	
	enum eState
	{
		none,
		wait,
	};
	
	Vector3 m_cameraInitPosition = Vector3.zero;
	Vector3 m_dampVel = Vector3.zero;
	
	eState m_state;
	OTSpriteFade m_fade;
	float m_timer;
	
	void Awake()
	{
		// Every camera's view size is divided by its aspect. For example, a 60° field of view at
		// aspect 1.5 becomes 40°, so wider screens zoom in further.
		foreach (Camera c in Camera.allCameras) {
			if (c.isOrthoGraphic) {
				c.orthographicSize /= c.aspect;
			}
			else {
				c.fieldOfView /= c.aspect;
			}
		}
	}

	void Start()
	{
		m_fade = FindObjectOfType(typeof(OTSpriteFade)) as OTSpriteFade;
		m_fade.FadeTime = c_inOutFadeTime;
		m_fade.State = OTSpriteFade.eState.fadein;
		m_state = eState.wait;
		m_cameraInitPosition = Camera.main.transform.position;
	}
	
	void Update()
	{
		m_timer += Time.deltaTime;

		// The camera eases toward its start position plus one fifth of the accelerometer vector,
		// with 0.5 s smoothing. LookAt keeps the origin in the centre.
		Camera.main.transform.position = Vector3.SmoothDamp(Camera.main.transform.position, m_cameraInitPosition + Input.acceleration/5.0f, ref m_dampVel, 0.5f);
		Camera.main.transform.LookAt(Vector3.zero);

		if(m_state == eState.wait)
		{
			// Leaves after 31 s. A key press is accepted only from 1 s on, so keys pressed during
			// the fade-in are ignored.
			if(m_timer >= c_waitTime + c_inOutFadeTime || (Input.anyKey && m_timer >= c_inOutFadeTime))
			{
				m_fade.State = OTSpriteFade.eState.fadeout;
				// Leaving the wait state makes this branch run only once.
				m_state = eState.none;
				// The load waits for the fade-out plus a 0.1 s margin.
				Invoke("InvokedLoadLevel", c_inOutFadeTime + 0.1f);
			}
		}
	}
	
	void InvokedLoadLevel()
	{
		Application.LoadLevel("Game");
	}	
	
}
