/*
 * Plays a timed intro on this object, then switches to the "Game" scene. Start schedules every
 * tween at once, each with a delay built from the constants. After a 0.5 s idle the object moves
 * to z = 25 over 1 s. At 1.5 s the text fades to white while the object grows, and at 3.0 s it
 * shrinks to zero. Update counts elapsed time on its own, brightens a directional light made in
 * Start, and loads the scene when the whole 5.0 s chain is over.
 */
using UnityEngine;

public class Logo : MonoBehaviour 
{
	const float c_idleTime = 0.5f;
	const float c_toastFallTime = 1.0f;
	const float c_toastRotation = 0;
	const float c_textFadeTime = 1.0f;

	const float c_waitTime = 0.5f;
	const float c_endTime = 1.0f;
	const float c_loadTime = 1.0f;

	bool m_didFinish = false;

	float m_globalTime = 0;

	TextMesh m_text;
	Light m_dirLight;

	Color m_lightColor =  Color.grey;

	void Start()
	{
		// The scene must contain an object named "IxviraText" with a TextMesh.
		m_text = GameObject.Find("IxviraText").GetComponent<TextMesh>();

		GameObject lightObject = new GameObject("DirLight");
		lightObject.transform.eulerAngles = new Vector3(52, 69, 325);
		m_dirLight = lightObject.AddComponent<Light>();
		m_dirLight.intensity = 0;
		m_dirLight.color = m_lightColor;
		m_dirLight.renderMode = LightRenderMode.ForcePixel;
		m_dirLight.type = LightType.Directional;

		iTween.RotateAdd(gameObject, iTween.Hash("time", c_toastFallTime, "y", c_toastRotation, "easetype", iTween.EaseType.easeInOutQuad, "delay", c_idleTime));
		iTween.MoveTo(gameObject, iTween.Hash("z", 25.0f, "time", c_toastFallTime, "easetype", iTween.EaseType.easeInOutQuad, "delay", c_idleTime));
		iTween.FadeTo(m_text.gameObject, iTween.Hash("color", Color.white, "time", c_textFadeTime, "easetype", iTween.EaseType.easeOutBack, "delay", c_idleTime + c_toastFallTime));

		iTween.ScaleAdd(gameObject, iTween.Hash("x", 3.5f, "y", 3.5f, "easetype", iTween.EaseType.easeInOutBack, "time", c_textFadeTime, "delay", c_idleTime + c_toastFallTime));

		// The shrink starts at 0.5 + 1 + 1 + 0.5 = 3.0 s and ends at 4.0 s.
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.0f, "y", 0.0f, "time", c_endTime, "easetype", iTween.EaseType.easeInBack, "delay", c_idleTime + c_toastFallTime + c_textFadeTime + c_waitTime));
	}
	
	void Update () 
	{
		m_globalTime += Time.deltaTime;

		// The ramp starts at time zero, not after the idle delay. At 0.5 s the intensity is 0.25,
		// and from 1 s on it stays at 0.5.
		m_dirLight.intensity = Mathf.Lerp(0.0f, 0.5f, Mathf.Clamp01(m_globalTime / c_toastFallTime));

		// The threshold is 5.0 s, which leaves 1 s after the shrink. The flag stops LoadLevel from
		// being called again in the frames before the scene changes.
		if(!m_didFinish && m_globalTime >= c_idleTime + c_toastFallTime + c_textFadeTime + c_waitTime + c_endTime + c_loadTime)
		{
			Application.LoadLevel("Game");
			m_didFinish = true;
		}
	}
}
