/*
 * Spawns flies at random child pivots of this object on a per-wave interval, only while the player
 * and the enemy manager are both playing. m_nextFlyTime of 0 means no fly is scheduled; any stop
 * in play, or a wave interval of 0 or less, resets it so the next spawn waits a full interval
 * again. Each scheduling reads the wave's current interval and then accelerates it.
 */
using UnityEngine;

public class FlyManager : MonoBehaviour
{
	static string[] c_arFlyPrefabNames =
	{
		"FlyGreen",
		"FlyPurple",
		"FlyRed",
	};

	float m_nextFlyTime = 0;

	void FixedUpdate()
	{
		if (Game.INSTANCE.Player != null
		    && Game.INSTANCE.Player.IsPlaying
		    && Game.INSTANCE.EnemyManager.IsPlaying)
		{
			if (Game.INSTANCE.GetCurrentWave().FlyAppearTime.CurrentValue > 0)
			{
				if (m_nextFlyTime == 0)
				{
					CalculateNextFlyTime();
				}

				// Example: at FixedTime 10 with an interval of 3, the first fly appears at 13 and
				// the next is scheduled from then using the accelerated interval.
				if (OTCore.INSTANCE.Time.FixedTime >= m_nextFlyTime)
				{
					CreateFly();
				}
			}
			else
			{
				m_nextFlyTime = 0;
			}
		}
		else
		{
			m_nextFlyTime = 0;
		}
	}

	void CalculateNextFlyTime()
	{
		m_nextFlyTime = OTCore.INSTANCE.Time.FixedTime + Game.INSTANCE.GetCurrentWave().FlyAppearTime.CurrentValue;
		Game.INSTANCE.GetCurrentWave().FlyAppearTime.Accelerate();
	}

	void CreateFly()
	{
		// Random.Range with int bounds excludes the upper bound, so this picks one of the three
		// prefab names evenly.
		GameObject fly = Instantiate(Resources.Load("Prefabs/" + c_arFlyPrefabNames[Random.Range(0, c_arFlyPrefabNames.Length)])) as GameObject;
		fly.name = "fly";
		fly.transform.position = GetRandomPivot().position;

		CalculateNextFlyTime();
	}

	Transform GetRandomPivot()
	{
		// Each child transform is a possible spawn point, picked with equal chance.
		return transform.GetChild(Random.Range(0, transform.childCount));
	}
}
