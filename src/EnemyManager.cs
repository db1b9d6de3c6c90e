/*
 * Spawns up to MaxEnemies enemy prefabs, places them on pivot points and paces their throws over a
 * wave. Awake instantiates and hides the enemies, OnWaveStart shows the first NbMonkeys of them,
 * and OnGameIntroEnd loads the wave's counts and difficulty values and starts play. FixedUpdate
 * then counts down a shared timer. Each time the timer expires, a random shown enemy throws a
 * projectile whose kind comes from the wave pattern or from cumulative probabilities.
 * CalculateNextThrowTime resets the timer, accelerates the difficulty values and moves one throw
 * from the unscheduled count to the pending count, and play ends through Game.OnEnemyEnd once the
 * counts run out.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
/// <summary>
/// Sets the enemies to the scene and works controls them
/// </summary>
public class EnemyManager : MonoBehaviour
{

    /// <summary>
    /// Also sizes m_enemies and m_smoke, and must match the three pivot indices shuffled in
    /// RandomizeEnemies.
    /// </summary>
    public const int MaxEnemies = 3;

    //-----------------------------------------------------------------------------
    #region Properties

    /// <summary>
    /// Names of all enemy types that are in Resource folder
    /// </summary>
    string[] m_arEnemyNames = new string[] { "Ginger",              //0
                                             "Blue",               //1
                                             "Green",              //2
                                             "Pink",               //3
                                             "Purple",             //4
                                             "Red",                //5
                                             "Yellow",             //6
                                             "BlackNWhite",        //7
                                             "Retro"               //8
                                           };


    /// <summary>
    /// range and speed multiplier of fast throw series
    /// </summary>
    private const int c_minFastThrows = 3;
    private const int c_maxFastThrows = 5;
    /// <summary>
    /// Fast throws divide the wait by this value and multiply the value passed to Enemy.Throw by
    /// it; with ThrowSpeed 1.5 a fast series waits 0.5 between throws.
    /// </summary>
    private const float c_fastThrowMultiplier = 3f;

    /// <summary>
    /// Set from wave.NbMonkeys in OnWaveStart; shown enemies are always the indices below it, so
    /// random picks and loops bounded by it touch only shown enemies.
    /// </summary>
    private int m_enemiesCount = 0;     //current number of enemies in game

    /// <summary>
    /// Added as a component in Awake and exposed through Sounds.
    /// </summary>
    private EnemySounds m_sounds;

    /// <summary>
    /// number of projectiles to fire
    /// </summary>
    private int m_nbProjectiles = 0;
    /// <summary>
    /// number of projectiles that are waiting to be fired
    /// </summary>
    private int m_pendingProjectiles = 0;
    /// <summary>
    /// Throws left in the current fast series; while above zero no new series can start and the
    /// wait uses the shortened interval.
    /// </summary>
    private int m_nbFastProjectiles = 0;
    /// <summary>
    /// Difficulty values taken from the wave in OnGameIntroEnd and read through CurrentValue; all
    /// but the giant probability are accelerated after every scheduled throw.
    /// </summary>
    private AccelFloat m_bombProbability;
    private AccelFloat m_windProbability;
    private AccelFloat m_fastProbability;
    private AccelFloat m_giantProbability;
    private AccelFloat m_throwSpeed;
    private AccelFloat m_throwForce;
    /// <summary>
    /// When non-zero, each wait is jittered by up to ThrowSpeed divided by this value; zero turns
    /// the jitter off.
    /// </summary>
    private float m_throwSpeedDelta;

    /// <summary>
    /// Set by OnGameIntroEnd and cleared when projectiles run out or OnGameFinished runs;
    /// FixedUpdate does nothing while it is false.
    /// </summary>
    private bool m_isPlaying = false;

    /// <summary>
    /// Next time when some of enemies will try to fire
    /// </summary>
    private float m_nextThrowTime = 0;

    public float ThrowForce { get { return m_throwForce.CurrentValue; } }       //return current enemy throw force
    public int EnemyCount { get { return m_enemiesCount; } }                    //total number of enemies
    /// <summary>
    /// Sums throws not yet scheduled, throws scheduled but not thrown, and projectiles counted
    /// active by Projectile.
    /// </summary>
    public int NbActiveProjectiles { get { return m_nbProjectiles + m_pendingProjectiles + Projectile.NbActive; } }
    public EnemySounds Sounds { get { return m_sounds; } }

    public bool IsPlaying { get { return m_isPlaying; } }
    #endregion
    //-----------------------------------------------------------------------------
    #region Methods

    private Enemy[] m_enemies = new Enemy[MaxEnemies];
    /// <summary>
    /// Smoke effect for each enemy slot, found under its pivot by RandomizeEnemies; an entry stays
    /// null where the pivot has no particles child.
    /// </summary>
    private ParticleSystem[] m_smoke = new ParticleSystem[MaxEnemies];

    /// <summary>
    /// Throw pattern taken from the wave; character i decides the type of the i-th throw.
    /// </summary>
    private string m_pattern = string.Empty;

    /// <summary>
    /// Runs before any wave starts, so the enemy array and pivot positions exist before OnWaveStart
    /// uses them.
    /// </summary>
    private void Awake()
    {
        int[] arRand = new int[MaxEnemies];

        //create random arrangement of enemies
        for (int i = 0; i < MaxEnemies; i++)
        {
            bool bRandOk;
            //get random number of enemy 
            do
            {
                bRandOk = true;
                // Unity's integer Random.Range excludes its maximum, so only the first seven
                // names, indices 0 to 6, can be drawn.
                arRand[i] = Random.Range(0, 7);

                // Redraws until the value differs from every earlier slot; because arRand[0] is
                // overwritten with 0 after its draw, slots 1 and 2 are checked against 0 and never
                // get it.
                for (int k = 0; k < i; k++)
                {
                    if (arRand[i] == arRand[k])
                    {
                        bRandOk = false;
                        break;
                    }
                }
            } while (!bRandOk);

            //--------------
            arRand[0] = 0;
            //--------------

            //Create an instance of Enemy object from resources and store it
            GameObject go = null;
            // A non-empty ForcedEnemy overrides the random choice and loads that same prefab for
            // every slot.
            if (Game.INSTANCE.GetCurrentWave().ForcedEnemy == string.Empty)
            {
                //* spawn random enemy
                go = Instantiate(Resources.Load("Prefabs/Monkey" + m_arEnemyNames[arRand[i]])) as GameObject;
            }
            else
            {
                //* spawn forced enemy
                go = Instantiate(Resources.Load("Prefabs/" + Game.INSTANCE.GetCurrentWave().ForcedEnemy)) as GameObject;
            }
            go.name = "Enemy" + i;
            //save instance to an array
            go.transform.parent = transform;
            // The prefab must carry an Enemy component; RandomizeEnemies and every later call read
            // this array.
            m_enemies[i] = go.GetComponent<Enemy>();
            //disable all enemies
            go.SetActive(false);
            m_nextThrowTime = 0;
        }

        // Must follow the loop, because it moves the enemies stored in m_enemies.
        RandomizeEnemies();

        m_sounds = gameObject.AddComponent<EnemySounds>();

        // Static counter shared with Projectile, reset here so the end check in FixedUpdate starts
        // from zero.
        Projectile.NbActive = 0;
    }

    /// <summary>
    /// Maps one pattern or forced-fruit character to a projectile kind: M gives a bomb, W wind, and
    /// each listed letter or digit a fruit of a set type, with A, P and S choosing between two
    /// variants at even odds. Any other character gives a fruit and leaves fruitType as the caller
    /// passed it, which is none from FixedUpdate.
    /// </summary>
    private void ScanProjectileType(char KEY, ref Projectile.eType type, ref Projectile.eFruitType fruitType)
    {
        switch (KEY)
        {
            case 'M':
                type = Projectile.eType.bomb;
                break;
            case 'W':
                type = Projectile.eType.wind;
                break;
            case 'A':
                type = Projectile.eType.fruit;
                fruitType = (Random.Range(0f, 1f) < 0.5f) ? Projectile.eFruitType.apple01 : Projectile.eFruitType.apple02;
                break;
            case 'B':
                type = Projectile.eType.fruit;
                fruitType = Projectile.eFruitType.bananas01;
                break;
            case 'R':
                type = Projectile.eType.fruit;
                fruitType = Projectile.eFruitType.broccoli01;
                break;
            case 'C':
                type = Projectile.eType.fruit;
                fruitType = Projectile.eFruitType.carrot02;
                break;
            case 'O':
                type = Projectile.eType.fruit;
                fruitType = Projectile.eFruitType.coconut02;
                break;
            case 'E':
                type = Projectile.eType.fruit;
                fruitType = Projectile.eFruitType.eggplant;
                break;
            case 'K':
                type = Projectile.eType.fruit;
                fruitType = Projectile.eFruitType.kiwi01;
                break;
            case 'L':
                type = Projectile.eType.fruit;
                fruitType = Projectile.eFruitType.melon01;
                break;
            case 'U':
                type = Projectile.eType.fruit;
                fruitType = Projectile.eFruitType.mushroom01;
                break;
            case 'N':
                type = Projectile.eType.fruit;
                fruitType = Projectile.eFruitType.orange01;
                break;
            case 'P':
                type = Projectile.eType.fruit;
                fruitType = (Random.Range(0f, 1f) < 0.5f) ? Projectile.eFruitType.pepper01 : Projectile.eFruitType.pepper02;
                break;
            case 'I':
                type = Projectile.eType.fruit;
                fruitType = Projectile.eFruitType.pickle01;
                break;
            case 'Z':
                type = Projectile.eType.fruit;
                fruitType = Projectile.eFruitType.pineapple01;
                break;
            case 'Q':
                type = Projectile.eType.fruit;
                fruitType = Projectile.eFruitType.pumpkin01;
                break;
            case 'S':
                type = Projectile.eType.fruit;
                fruitType = (Random.Range(0f, 1f) < 0.5f) ? Projectile.eFruitType.raisin01 : Projectile.eFruitType.raisin02;
                break;
            case '1':
                type = Projectile.eType.fruit;
                fruitType = Projectile.eFruitType.tomato;
                break;
            case '2':
                type = Projectile.eType.fruit;
                fruitType = Projectile.eFruitType.tofu;
                break;
            case '3':
                type = Projectile.eType.fruit;
                fruitType = Projectile.eFruitType.broccoliatari;
                break;
            default:
                type = Projectile.eType.fruit;
                break;
        }
    }

    /// <summary>
    /// Update logic.
    /// When it's time, someone from the enemies will shot
    /// </summary>
    private void FixedUpdate()
    {
        // With no enemies shown there are no throws and no end check.
        if (m_isPlaying && m_enemiesCount > 0)
        {
            m_nextThrowTime -= OTCore.INSTANCE.Time.FixedDeltaTime;
            // Throws only once CalculateNextThrowTime has scheduled one.
            if (m_nextThrowTime <= 0 && m_pendingProjectiles > 0)
            {
                //select enemy randomly
                Enemy en = m_enemies[Random.Range(0, m_enemiesCount)];
                // If the chosen enemy cannot throw, the timer stays at or below zero and the next
                // fixed step picks an enemy again.
                if (en.CanThrow())
                {
                    Projectile.eType type = Projectile.eType.fruit;
                    Projectile.eFruitType fruitType = Projectile.eFruitType.none;

                    if ((Game.INSTANCE.GetCurrentWave().Pattern == string.Empty))
                    {
                        // The probabilities form cumulative bands of a 0 to 100 roll: with bomb
                        // 0.1, wind 0.05, giant 0.05 and fast 0.1, rolls below 10 give a bomb, 10
                        // to 15 wind, 15 to 20 a giant, 20 to 30 a fast series if none is running,
                        // and anything else a plain fruit.
                        float randId = Random.Range(0f, 100f);

                        if (randId < m_bombProbability.CurrentValue * 100f)
                        {
                            type = Projectile.eType.bomb;
                        }
                        else if (randId < (m_bombProbability.CurrentValue + m_windProbability.CurrentValue) * 100f)
                        {
                            type = Projectile.eType.wind;
                        }
                        else if (randId < (m_bombProbability.CurrentValue + m_windProbability.CurrentValue + m_giantProbability.CurrentValue) * 100f)
                        {
                            type = Projectile.eType.giant;
                        }
                        else if (m_nbFastProjectiles == 0 &&
                                randId < (m_bombProbability.CurrentValue + m_windProbability.CurrentValue + m_giantProbability.CurrentValue + m_fastProbability.CurrentValue) * 100f)
                        {
                            type = Projectile.eType.fruit;
                            // The integer range yields 3 or 4, capped by the throws not yet
                            // scheduled; this throw already counts as the first fast one of the
                            // series.
                            m_nbFastProjectiles = Mathf.Min(Random.Range(c_minFastThrows, c_maxFastThrows), m_nbProjectiles);
                        }

                        // A space means no forced fruit; the override applies only to fruit
                        // results, so bombs, wind and giants are kept.
                        if (Game.INSTANCE.GetCurrentWave().ForcedFruit != ' ')
                        {
                            if (type == Projectile.eType.fruit)
                            {
                                ScanProjectileType(Game.INSTANCE.GetCurrentWave().ForcedFruit, ref type, ref fruitType);
                            }
                        }
                    }
                    else
                    {
                        // The index grows by one per throw: when the first throw happens
                        // m_nbProjectiles is already Length-1, giving index 0, and for a
                        // five-character pattern the following throws read 1, 2, 3 and 4.
                        ScanProjectileType(m_pattern[m_pattern.Length - m_nbProjectiles - 1], ref type, ref fruitType);
                    }

                    // Raised here; the end check waits for this count to return to zero.
                    Projectile.NbActive++;
                    if (m_nbFastProjectiles > 0)
                    {
                        // In a fast series the value passed is three times the reciprocal of the
                        // throw speed, e.g. 2 instead of about 0.667 for speed 1.5.
                        en.Throw(1f / m_throwSpeed.CurrentValue * c_fastThrowMultiplier, type, fruitType);
                        m_nbFastProjectiles--;
                    }
                    else
                        en.Throw(1f / m_throwSpeed.CurrentValue, type, fruitType);

                    // This throw leaves the pending count, and the next one is scheduled below
                    // only if any remain.
                    m_pendingProjectiles--;

                    if (m_nbProjectiles > 0 || m_pendingProjectiles > 0)
                    {
                        //calculate next wait time
                        CalculateNextThrowTime();
                    }

                    // A giant throw adds the wave's extra gap on top of the wait just set.
                    if (type == Projectile.eType.giant)
                        m_nextThrowTime += Game.INSTANCE.GetCurrentWave().GiantFruitGap;
                }

                // In survival mode, once everything is thrown the timer is parked so no further throw
                // attempt is made.
                if (m_nbProjectiles == 0 && m_pendingProjectiles == 0 && Game.INSTANCE.Mode == Game.eMode.survival)
                    m_nextThrowTime = float.PositiveInfinity;
            }

            // Checked every fixed step, not only after a throw. Outside survival the end waits
            // until nothing is pending or active; in survival it fires as soon as nothing is left
            // to schedule, even with a throw still pending.
            if (m_nbProjectiles == 0)
            {
                //if all projectiles are done
                //and there is no more projectiles on screen - end the game
                if ((m_pendingProjectiles == 0 && Projectile.NbActive == 0) || Game.INSTANCE.Mode == Game.eMode.survival)
                {
                    m_isPlaying = false;
                    // m_isPlaying is cleared first, so this call is made once per run.
                    Game.INSTANCE.OnEnemyEnd();
                }
            }
        }
    }

    /// <summary>
    /// Return enemy instance with an index
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public Enemy GetEnemy(int idx)
    {
        // idx must lie between 0 and MaxEnemies-1; slots at or above EnemyCount may be hidden.
        return m_enemies[idx];
    }

    /// <summary>
    /// Shows the monkeys needed for the wave and hides the others
    /// </summary>
    /// <param name="wave">a wave to update</param>
    public void OnWaveStart(Wave wave)
    {
        // Only survival mode reshuffles positions each wave. Other modes keep the placement chosen in
        // Awake.
        if (Game.INSTANCE.Mode == Game.eMode.survival)
            RandomizeEnemies();

        //disable all enemies
        for (int i = 0; i < MaxEnemies; i++)
        {
            // The tease flag is applied to every slot, shown or not.
            m_enemies[i].IsTease = wave.MonkeyTease;
            //switch on needed
            if (i < wave.NbMonkeys)
            {
                // Smoke and sound play only when the state changes; an enemy already visible is
                // left alone.
                if (!m_enemies[i].gameObject.activeInHierarchy)
                {
                    m_enemies[i].gameObject.SetActive(true);
                    if (m_smoke[i] != null)
                    {
                        // Smoke is black on night missions and white otherwise.
                        m_smoke[i].startColor = Game.INSTANCE.GetCurrentWave().MissionSkin == eMissionSkin.night ? Color.black : Color.white;
                        m_smoke[i].Play();
                    }
                    Sounds.Spawn();
                }
            }
            else
            {
                //1. in case active hide it
                if (m_enemies[i].gameObject.activeInHierarchy)
                {
                    // Hiding an enemy also plays its smoke and the spawn sound.
                    m_enemies[i].gameObject.SetActive(false);
                    if (m_smoke[i] != null)
                    {
                        m_smoke[i].startColor = Game.INSTANCE.GetCurrentWave().MissionSkin == eMissionSkin.night ? Color.black : Color.white;
                        m_smoke[i].Play();
                    }
                    Sounds.Spawn();
                }
            }
        }

        // FixedUpdate picks throwers only from indices below this count.
        m_enemiesCount = wave.NbMonkeys;
    }
    /// <summary>
    /// When wave ended - disable all monkeys
    /// </summary>
    public void OnWaveEnd(bool isCleanup)
    {
        //disable all enemies
        for (int i = 0; i < MaxEnemies; i++)
        {
            // Enemies already hidden are skipped, so they get no smoke or sound.
            if (m_enemies[i].gameObject.activeInHierarchy)
            {
                m_enemies[i].gameObject.SetActive(false);
                if (m_smoke[i] != null)
                {
                    // A cleanup call uses white smoke without reading the current wave.
                    if (!isCleanup)
                    {
                        m_smoke[i].startColor = Game.INSTANCE.GetCurrentWave().MissionSkin == eMissionSkin.night ? Color.black : Color.white;
                    }
                    else
                    {
                        m_smoke[i].startColor = Color.white;
                    }
                    m_smoke[i].Play();
                }
                Sounds.Spawn();
            }
        }
    }

    /// <summary>
    /// Is all enemies can throw
    /// </summary>
    /// <returns></returns>
    public bool CanAllEnemiesThrow()
    {
        // Only shown enemies are checked; with no enemies it returns true.
        for (int i = 0; i < m_enemiesCount; i++)
        {
            if (!m_enemies[i].CanThrow())
                return false;
        }
        return true;
    }
    /// <summary>
    /// When game was launched - set the difficality properties
    /// and start playing 
    /// </summary>
    /// <param name="wave"></param>
    public void OnGameIntroEnd(Wave wave)
    {
        // A non-empty pattern sets the throw count to its length, and wave.NbProjectiles is then
        // ignored.
        m_pattern = wave.Pattern;
        if (wave.Pattern != string.Empty)
            m_nbProjectiles = m_pattern.Length;
        else
            m_nbProjectiles = wave.NbProjectiles;
        // A survival wave ends with one throw still pending; the new wave counts only its own.
        m_pendingProjectiles = 0;

        m_bombProbability = wave.BombProbability;
        m_windProbability = wave.WindProbability;
        m_fastProbability = wave.FastProbability;
        m_giantProbability = wave.GiantProbability;
        m_throwSpeed = wave.ThrowSpeed;
        m_throwSpeedDelta = wave.ThrowSpeedDelta;
        // Must be assigned before CalculateNextThrowTime runs, since it reads and accelerates
        // these values.
        m_throwForce = wave.ThrowForce;

        //calculate time for first fruit go
        CalculateNextThrowTime();

        m_isPlaying = true;
    }

    /// <summary>
    /// Is called when victory sequence finished
    /// </summary>
    public void OnGameFinished()
    {
        // Only the first EnemyCount enemies are notified.
        for (int i = 0; i < m_enemiesCount; i++)
        {
            m_enemies[i].OnGameFinished();
        }
        m_isPlaying = false;
    }

    /// <summary>
    /// Calculates next throw time and modify game difficulty
    /// </summary>
    private void CalculateNextThrowTime()
    {
        // A fast series waits a third of the throw speed, otherwise the wait is ThrowSpeed,
        // jittered when a delta is set. The values are accelerated only after the wait is set, so
        // each wait uses the values from before this call.
        if (m_nbFastProjectiles > 0)
        {
            // A negative timer keeps its overshoot: with the timer at -0.02 and speed 1.5 the next
            // wait is 1.48, which holds the cadence; at zero or above, the wait replaces the
            // timer.
            if (m_nextThrowTime < 0)
                m_nextThrowTime += (m_throwSpeed.CurrentValue / c_fastThrowMultiplier);
            else
                m_nextThrowTime = (m_throwSpeed.CurrentValue / c_fastThrowMultiplier);
        }
        else if (m_throwSpeedDelta != 0)
        {
            // With speed 2 and delta 4 the wait is drawn between 1.5 and 2.5, that is 2 plus or
            // minus 0.5.
            if (m_nextThrowTime < 0)
                m_nextThrowTime += m_throwSpeed.CurrentValue + Random.Range(-m_throwSpeed.CurrentValue / m_throwSpeedDelta, m_throwSpeed.CurrentValue / m_throwSpeedDelta);
            else
                m_nextThrowTime = m_throwSpeed.CurrentValue + Random.Range(-m_throwSpeed.CurrentValue / m_throwSpeedDelta, m_throwSpeed.CurrentValue / m_throwSpeedDelta);
        }
        else
        {
            if (m_nextThrowTime < 0)
                m_nextThrowTime += m_throwSpeed.CurrentValue;
            else
                m_nextThrowTime = m_throwSpeed.CurrentValue;
        }

        //throw frequency get shorter
        m_throwSpeed.Accelerate();
        //throw force get more
        m_throwForce.Accelerate();
        //and some other difficulty values
        m_bombProbability.Accelerate();
        m_windProbability.Accelerate();
        m_fastProbability.Accelerate();

        //decrement number of remaining projectiles
        m_nbProjectiles--;
        // Moves one throw from unscheduled to pending; FixedUpdate throws only while pending is
        // above zero.
        m_pendingProjectiles++;
    }

    /// <summary>
    /// Change randomly enemies places
    /// </summary>
    void RandomizeEnemies()
    {
        // Pivot indices to shuffle; the array must hold MaxEnemies entries because the loop below
        // reads aRnd[i].
        int[] aRnd = { 0, 1, 2 };
        // Fifty random swaps shuffle the order; a swap may pick the same index twice and change
        // nothing.
        for (int i = 0; i < 50; i++)
        {
            int val0 = Random.Range(0, aRnd.Length);
            int val1 = Random.Range(0, aRnd.Length);

            int tmp = aRnd[val0];
            aRnd[val0] = aRnd[val1];
            aRnd[val1] = tmp;
        }

        Transform ePivot;
        // Retro missions use a separate pivot set; the chosen object must exist in the scene with
        // children named 0, 1 and 2.
        if (Game.INSTANCE.GetCurrentWave().MissionSkin == eMissionSkin.retro)
        {
            ePivot = GameObject.Find("EnemyPivotsRetro").transform;
        }
        else
        {
            ePivot = GameObject.Find("EnemyPivots").transform;
        }

        for (int i = 0; i < MaxEnemies; i++)
        {
            int val = aRnd[i];
            // The particles child is optional; slots without it get null, and smoke is skipped for
            // them.
            if (ePivot.FindChild(val.ToString()).FindChild("particles") != null)
            {
                m_smoke[i] = ePivot.FindChild(val.ToString()).FindChild("particles").GetComponent<ParticleSystem>();
            }
            else
            {
                m_smoke[i] = null;
            }
            m_enemies[i].transform.position = ePivot.FindChild(val.ToString()).position;
            // PathID records which pivot the enemy stands on.
            m_enemies[i].PathID = val;
        }
    }


    #endregion

}
