/*
 * Tracks the player's hunger as an integer meter that drains over time, refills on eating, and is
 * emptied by an unresisted bomb; reaching 0 during play starves the player. Start creates the
 * on-screen meter for the wave's mission skin and fills hunger and resist to their totals, and
 * every change is pushed to that meter.
 */
using UnityEngine;

public class PlayerHunger : MonoBehaviour
{
	const int c_hungerMissCost = 0;
	const int c_hungerMissBombCost = 0;
	const int c_hungerTimeCost = 1;

	int m_hungerEatGain = 2;
	float m_hungerTime = 0.75f;
	float m_hungerTimerMult = 1.0f;
	public float HungerTimerMult
	{
		set { m_hungerTimerMult = value; }
	}

	int m_totalHunger;
	int m_hunger;
	public int Hunger
	{
		get { return m_hunger; }
	}

	int m_totalResist;
	int m_resist;
	public int Resist
	{
		get { return m_resist;}
	}

	public delegate void delDeath();
	public delDeath m_onDeath;

	HungerMeter2 m_meter;
	float m_hungerTimer;


	void Start()
	{
		GameObject meterObject = null;
		
		switch (Game.INSTANCE.GetCurrentWave().MissionSkin)
		{
			case eMissionSkin.retro:
				meterObject = Instantiate(Resources.Load("Prefabs/HungerMeterRetro")) as GameObject;
				break;
			default:
				meterObject = Instantiate(Resources.Load("Prefabs/HungerMeter2")) as GameObject;
				break;
		}

		m_meter = meterObject.GetComponent<HungerMeter2>();

		m_totalHunger = Game.INSTANCE.GetCurrentWave().TotalHunger;
		m_hunger = m_totalHunger;

		m_totalResist = Game.INSTANCE.Player.m_totalResist;
		m_resist = m_totalResist;

		m_meter.Init(m_totalHunger, m_totalResist);
	}

	void OnDestroy()
	{
		if (m_meter != null)
		{
			Destroy(m_meter.gameObject);
		}
	}

	void FixedUpdate()
	{
		if (Game.INSTANCE.GameState == Game.eState.Gameplay && m_hungerTime > 0.0f)
		{
			// Example: with m_hungerTime 0.75 and multiplier 2, one point drains every 0.375 s;
			// subtracting the period instead of zeroing keeps leftover time for the next tick.
			m_hungerTimer += OTCore.INSTANCE.Time.FixedDeltaTime * m_hungerTimerMult;

			if (m_hungerTimer > m_hungerTime)
			{
				m_hungerTimer -= m_hungerTime;
				m_hunger = Mathf.Max(m_hunger - c_hungerTimeCost, 0);

				m_meter.SetHunger(m_hunger);

				CheckDeath(false);
			}   
		}
		else
		{
			m_hungerTimer = 0;
			
			// A hunger period of exactly 0 turns draining off and hides the meter.
			if (m_hungerTime == 0)
			{
				SetVisible(false);
			}
		}
	}

	public void OnWaveStart()
	{
		m_hungerEatGain = Game.INSTANCE.GetCurrentWave().EatGain;
		m_hungerTime = Game.INSTANCE.GetCurrentWave().HungerTime;
	}

	public void OnEat(Projectile.eType type)
	{
		// Eating restarts the drain period, so a steady eater delays the next loss.
		m_hungerTimer = 0;

		if (type == Projectile.eType.giant)
		{
			// A giant fruit gives triple gain, capped at the total: with gain 2, hunger 7 of 10
			// becomes 10, not 13.
			m_hunger = Mathf.Min(m_hunger + (m_hungerEatGain * 3), m_totalHunger);
		}
		else
		{
			m_hunger = Mathf.Min(m_hunger + m_hungerEatGain, m_totalHunger);
		}

		m_meter.SetHunger(m_hunger);
	}

	public void OnBomb(bool canResist)
	{
		if (canResist && m_resist > 0)
		{
			m_resist--;
			m_meter.SetResist(m_resist);
		}
		else
		{
			m_hunger = 0;
			m_meter.SetHunger(m_hunger);

			CheckDeath(true);
		}
	}

	public void OnMiss(Projectile.eType type)
	{
		if (type == Projectile.eType.bomb)
		{
			// A missed bomb leaves hunger at least 1, so it can never starve the player here.
			m_hunger = Mathf.Max(m_hunger - c_hungerMissBombCost, 1);
		}
		else if (type == Projectile.eType.fruit)
		{
			m_hunger = Mathf.Max(m_hunger - c_hungerMissCost, 0);
		}

		m_meter.SetHunger(m_hunger);

		CheckDeath(false);
	}
	
	public void SetVisible(bool isVisible)
	{
		m_meter.gameObject.SetActive(isVisible);
	}

	void CheckDeath(bool isMeat)
	{
		if (m_hunger == 0 && Game.INSTANCE.Player.IsPlaying)
		{
			Game.INSTANCE.Player.Starve(isMeat);
		}
	}
}
