/*
 * Moves one fly from its spawn point toward the player, blocks the player's mouth flow by starving
 * it on arrival, and lets the player tap it away first. A two-state machine (normal, dying) drives
 * Update, and changing State through the property restarts m_stateTime so each phase times itself
 * from zero. Start samples the wave's fly speed and then advances it, so every later fly in the
 * wave gets the accelerated value.
 */
using UnityEngine;

public class Fly : MonoBehaviour
{
	const float c_dyingTime = 1.0f;

	public AudioSource m_dieSound;
	public AudioSource m_flySound;

	enum eState
	{
		normal,
		dying,
	};

	eState m_state;
	/// <summary>
	/// Always assign through this property rather than m_state, because the setter is what resets
	/// the per-state timer used by both Update branches.
	/// </summary>
	eState State
	{
		get { return m_state;  }
		set
		{
			m_stateTime = 0;
			m_state = value;
		}
	}
	float m_stateTime;

	Vector3 m_initPosition = Vector3.zero;
	/// <summary>
	/// Despite the name this is the travel duration in seconds: t = stateTime / m_speed, so a
	/// larger value is a slower fly. With 5, the fly is halfway (t = 0.5) after 2.5 s.
	/// </summary>
	float m_speed = 5.0f;

	// Use this for initialization
	void Start ()
	{
		m_initPosition = transform.position;

		m_speed = Game.INSTANCE.GetCurrentWave().FlySpeed.CurrentValue;
		Game.INSTANCE.GetCurrentWave().FlySpeed.Accelerate();

		// Sound is muted by zeroing both volumes rather than skipping Play, so Die can still call
		// Play and Stop unconditionally.
		if (!Game.INSTANCE.GameData.HasSFX.Value)
		{
			m_dieSound.volume = 0.0f;
			m_flySound.volume = 0.0f;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (State == eState.normal)
		{
			// Dying here before the switch matters: the switch reads m_state, now dying, so the
			// normal branch never touches a null Player.
			if (Game.INSTANCE.Player == null || !Game.INSTANCE.Player.IsPlaying)
			{
				Die();
			}
		}

		float t = 0;
		m_stateTime += OTCore.INSTANCE.Time.DeltaTime;

		switch (m_state)
		{
			case eState.normal:

				t = Mathf.Clamp01(m_stateTime / m_speed);
				transform.position = Vector3.Lerp(m_initPosition, Game.INSTANCE.Player.transform.position, t);

				// Spiral wobble around the straight path: the radius is 0.5 * (1 - t), so it
				// starts at 0.5 and shrinks to 0 exactly on arrival, while the angle t * 50
				// radians winds about eight turns.
				float power = 0.5f;
				transform.position += new Vector3(
					(power * Mathf.Cos(t * 50.0f) * (1 - t)),
			        (power * Mathf.Sin(t * 50.0f) * (1 - t)),
			        0
					);

				if (Input.GetMouseButtonDown(0) && IsCursorAbove(Input.mousePosition))
				{
					Die();
				}
				else if (t >= 1)
				{
					Game.INSTANCE.Player.Starve(true);
					Destroy(gameObject);
				}
				break;

			case eState.dying:
				// The fall accelerates quadratically over c_dyingTime (1 s): at t = 0.5 the
				// per-frame drop is 0.025 units, at t = 1 it is 0.1, then the object is destroyed.
				t = Mathf.Clamp01(m_stateTime / c_dyingTime);
				transform.position += Vector3.down * (t*t) * 0.1f;
				if (t >= 1)
				{
					Destroy(gameObject);
				}

				break;
		}

	}

	void Die()
	{
		if (m_dieSound != null)
		{
			m_dieSound.Play();
		}
		if (m_flySound != null)
		{
			m_flySound.Stop();
		}
		State = eState.dying;
	}

	bool IsCursorAbove(Vector3 v3Position)
	{
		// Casts from the GUI camera through the screen point, up to 100 units, only against layer
		// mask 512, and succeeds if any hit is this fly's own collider.
		var hits = Physics.RaycastAll(OTCameras.INSTANCE.GUICamera.camera.ScreenPointToRay(v3Position), 100, 512);
		
		foreach (RaycastHit hit in hits)
		{
			if (hit.collider.transform == transform)
			{
				return true;
			}
		}

		return false;
	}
}
