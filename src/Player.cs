/*
 * Runs the player creature: a touch holds its mouth open, and each projectile hit is routed to
 * eating, a bomb, or a bounce. Awake attaches and keeps the score, hunger and sound helpers that
 * these routes call. Game and animation callbacks set the order: OnGameIntroStart plays the intro,
 * OnIntroAnimEnd enables play, OnGameIntroEnd resets per-wave state, and OnWaveEnd or Starve stops
 * play. Size follows the current wave's scale times the scale found in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Player : MonoBehaviour
{	
	const float c_shakeDelta = 0.02f;

	/// <summary>
	/// qty ends the list so its value equals the number of real skins (4); none sits below them at
	/// -1.
	/// </summary>
	public enum eSkin
	{
		none = -1,
		normal,
		tophat,
		retro,
		cthulhu,
		qty
	};

	public eSkin m_skin = eSkin.normal;
	/// <summary>
	/// Read by PlayerHunger.Start as the number of bombs the player can swallow before one empties
	/// hunger.
	/// </summary>
	public int m_totalResist;
	Animator m_animator;

	bool m_isPlaying = false;
	public bool IsPlaying
	{
		get {return m_isPlaying;}
	}

	bool m_isMouthOpen = false;
	public bool IsMouthOpen
	{
		get {return m_isMouthOpen;}
	}

	bool m_hasGiantFruit = false;
	public bool HasGiantFruit
	{
		get {return m_hasGiantFruit;}
		set {m_hasGiantFruit = value;}
	}

	float m_totalPlayTime;
	public float TotalPlayTime
	{
		get {return m_totalPlayTime;}
	}

	Vector3 m_scaleVel = Vector3.zero;
	float m_initScale = 1.0f;

	public float TotalMouthOpenTime
	{
		get {return m_totalMouthOpenTime;}
	}

	float m_totalMouthOpenTime;
	
	public Animator	Animator
	{
		get {return m_animator;}
	}

	/// <summary>
	/// Cleared at each OnGameIntroEnd along with m_projectilesMissed, while m_totalProjectilesEaten
	/// keeps growing across waves.
	/// </summary>
	List<Projectile.eFruitType> m_projectilesEaten = new List<Projectile.eFruitType>();
	public List<Projectile.eFruitType> ProjectilesEaten
	{
		get { return m_projectilesEaten; }
	}

	List<Projectile.eFruitType> m_totalProjectilesEaten = new List<Projectile.eFruitType>();
	public List<Projectile.eFruitType> TotalProjectilesEaten
	{
		get { return m_totalProjectilesEaten; }
	}

	List<Projectile.eFruitType> m_projectilesMissed = new List<Projectile.eFruitType>();
	public List<Projectile.eFruitType> ProjectilesMissed
	{
		get { return m_projectilesMissed; }
	}

	PlayerSounds m_sounds;
	public PlayerSounds Sounds
	{
		get { return m_sounds; }
	}

	PlayerScore m_score;
	public PlayerScore Score
	{
		get { return m_score; }
	}

	PlayerHunger m_hunger;
	public PlayerHunger Hunger
	{
		get { return m_hunger; }
	}

	OTTransformBump m_bump;
	OTTransformShake m_shake;

	ParticleSystem m_biteParticle = null;
	ParticleSystem m_scoreParticle = null;

	void Awake()
	{
		// The starting x scale is captured before any wave scaling so later sizes are always
		// SharkScale times this base.
		m_initScale = transform.localScale.x;
		m_animator = GetComponent<Animator>();
		m_bump = GetComponent<OTTransformBump>();
		m_shake = GetComponent<OTTransformShake>();

		m_score = gameObject.AddComponent<PlayerScore>();
		m_hunger = gameObject.AddComponent<PlayerHunger>();
		m_sounds = gameObject.AddComponent<PlayerSounds>();

		// The object must have children named BiteParticles and ScoreParticles; FindChild is
		// looked up once here and reused by the bite and bomb effects.
		m_biteParticle = transform.FindChild("BiteParticles").GetComponent<ParticleSystem>();
		m_scoreParticle = transform.FindChild("ScoreParticles").GetComponent<ParticleSystem>();

		// Depends on m_skin already holding its serialized value, since the skin picks the sound
		// set.
		m_sounds.LoadSounds(m_skin);

		if (m_bump != null)
		{	
			m_bump.BumpDelta = Vector3.one * 0.05f;
			m_bump.TotalBumpTime = 0.1f;
		}

		if (m_shake != null)
		{	
			m_shake.ShakeDelta = new Vector3(c_shakeDelta, c_shakeDelta, 0.0f);
			m_shake.TotalShakeTime = 0.25f;
		}

		if (Game.INSTANCE.GetCurrentWave().MissionSkin == eMissionSkin.night)
		{
			foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
			{
				particle.startColor = Color.black;
			}
		}

		transform.localScale = Game.INSTANCE.GetCurrentWave().SharkScale * m_initScale;
	}

	public static bool IsSkinUnlocked(eSkin skin)
	{
		switch (skin)
		{
		case eSkin.normal:
			return true;
		case eSkin.tophat:
			// Tophat needs missions 0 to ThreeStarsNb - 1 perfect and retro needs the next block
			// complete; if ThreeStarsNb were 10, these would be 0–9 and 10–19.
			return Game.INSTANCE.GameData.AreMissionsPerfect(0, Constants.ThreeStarsNb-1);
		case eSkin.retro:
			return Game.INSTANCE.GameData.AreMissionsComplete(Constants.ThreeStarsNb, Constants.ThreeStarsNb * 2 - 1);
		case eSkin.cthulhu:
			return Game.INSTANCE.GameData.HasCthulhu.Value || Game.INSTANCE.GameData.EverythingFree.Value;
		}

		return false;
	}

	void Update()
	{
		// A zero time scale freezes scaling, mouth input and play-time counters together.
		if (OTCore.INSTANCE.Time.TimeScale == 0)
		{
			return;
		}

		if (transform.localScale != Game.INSTANCE.GetCurrentWave().SharkScale)
		{
			// SmoothDamp eases toward the wave's scale over about 0.5 s, carrying velocity in
			// m_scaleVel between frames.
			transform.localScale = Vector3.SmoothDamp(transform.localScale, Game.INSTANCE.GetCurrentWave().SharkScale * m_initScale, ref m_scaleVel, 0.5f);
		}
								
		if (m_isPlaying)
		{
			m_totalPlayTime += OTCore.INSTANCE.Time.DeltaTime;
			// GetKey has been replaced by GetTouch for better Ipad support.
			if(Input.touchCount > 0)
			{    			
				// Open and close sounds fire only on a state change, not every frame the touch is
				// held.
				if (!m_isMouthOpen)
				{
					m_sounds.OpenMouth();
				}
				m_isMouthOpen = true;
			}
			else
			{
				if (m_isMouthOpen)
				{
					m_sounds.CloseMouth();
				}
				m_isMouthOpen = false;
			}

			if (m_isMouthOpen)
			{
				m_totalMouthOpenTime += OTCore.INSTANCE.Time.DeltaTime;
			}
		}
		else
		{
			m_isMouthOpen = false;
		}

		m_animator.SetBool("IsMouthOpen", m_isMouthOpen);
	}

	void LateUpdate()
	{
		if (m_animator != null)
		{
			// Animations follow the game's own time scale, so they freeze with it.
			m_animator.speed = OTCore.INSTANCE.Time.TimeScale;
		}
	}

	public void OnGameIntroStart()
	{
		m_animator.SetTrigger("IntroTrigger");
		m_sounds.Appear();
	}

	public void OnIntroAnimEnd()
	{
		m_isPlaying = true;
	}

	public void OnEndAnimSplash()
	{
		m_sounds.Dissapear();
	}

	public void OnGameIntroEnd()
	{
		m_projectilesEaten.Clear();
		m_projectilesMissed.Clear();

		m_hunger.OnWaveStart();
		m_score.OnWaveStart();
	}

	public void OnWaveStart()
	{
		if (m_bump != null)
		{
			m_bump.InitScale = Game.INSTANCE.GetCurrentWave().SharkScale * m_initScale;
		}
	}

	public void OnWaveEnd()
	{
		m_isPlaying = false;

		m_animator.SetTrigger("EndTrigger");

		StopAllParticles();
		m_score.OnWaveEnd();
	}

	public bool OnProjectileHit(Projectile projectile)
	{
		// Checked before the mouth state: with a giant fruit held, any hit counts as an
		// unresistable bomb and reports not eaten.
		if (HasGiantFruit)
		{
			Bomb(false);//can't resist a bomb with a giant fruit in mouth
			return false;
		}

		if (IsMouthOpen)
		{
			if (projectile.Type == Projectile.eType.bomb)
			{
				Bomb(true);
			}
			else
			{
				Bite(projectile);
			}

			return true;
		}
		else
		{
			Ouch(projectile);
			return false;
		}
	}

	public void Starve(bool isMeat)
	{
		// Clearing m_isPlaying first means later CheckDeath calls, Bomb effects and Ouch scoring
		// see the game as stopped and do not fire again.
		m_isPlaying = false;

		m_animator.SetTrigger("TriggerBomb");

		m_sounds.Lose(isMeat);

		switch (m_skin)
		{
			case eSkin.cthulhu:
			transform.FindChild("LightningParticles").GetComponent<ParticleSystem>().Play();
			transform.FindChild("FlashParticles").GetComponent<ParticleSystem>().Play();
			break;
		}

		Game.INSTANCE.OnGameFinished();
	}

	public void BiteParticles(Color color)
	{
		if (Game.INSTANCE.GetCurrentWave().MissionSkin == eMissionSkin.night)
		{
			m_scoreParticle.startColor = m_biteParticle.startColor = Color.black;
		}
		else
		{
			m_scoreParticle.startColor = m_biteParticle.startColor = color;
		}
		// Score particles get the same colour but are played by Bite only in survival; bite
		// particles play only once the creature is at least full size.
		if (transform.localScale.x >= 1.0f)
		{
			m_biteParticle.Play();
		}
	}

	private void StopAllParticles()
	{
		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
		{
			particle.Stop();
		}
	}

	void Bite(Projectile projectile)
	{
		m_hunger.OnEat(projectile.Type);

		m_projectilesEaten.Add(projectile.FruitType);
		m_totalProjectilesEaten.Add(projectile.FruitType);

		BiteParticles(projectile.m_color);

		if (Game.INSTANCE.Mode ==  Game.eMode.survival)
		{
			m_scoreParticle.Play();
		}

		if (m_bump != null)
		{
			m_bump.Bump();
		}
		
		m_score.OnPoint();
		if (projectile.Type == Projectile.eType.giant)
		{
			m_sounds.ChompGiant();
		}
		else
		{
			m_sounds.Chomp();
		}
	}

	void Bomb(bool canResist)
	{
		// OnBomb either spends one resist or zeroes hunger, which can starve the player; the
		// effects below play only if that left the player alive and playing.
		m_hunger.OnBomb(canResist);
		if (m_hunger.Hunger > 0 && m_isPlaying)
		{
			if (m_shake != null)
			{
				m_shake.Shake();
			}
			m_sounds.ChompMeat();

			if (Game.INSTANCE.GetCurrentWave().MissionSkin == eMissionSkin.night)
			{
				//small fix since those red bites are not really readable in darkness
				m_scoreParticle.startColor = m_biteParticle.startColor = Color.black;
			}
			else
			{
				m_scoreParticle.startColor = m_biteParticle.startColor = Color.red;
			}

			m_biteParticle.Play();
		}
	}

	void Ouch(Projectile projectile)
	{
		if (m_isPlaying)
		{
			// Only fruit and giant hits count as misses for the lists and score; bombs still go to
			// hunger.
			if (projectile.Type != Projectile.eType.bomb)
			{
				m_projectilesMissed.Add(projectile.FruitType);
				m_score.OnMiss();
			}
			
			m_hunger.OnMiss(projectile.Type);
		}
		// Bounce feedback is skipped only when this miss starved the player during play.
		if (m_hunger.Hunger > 0 || !m_isPlaying)		
		{
			m_animator.SetTrigger("TriggerFood");

			m_sounds.Ouch();
		}

		m_score.UpdateText();
	}
}
