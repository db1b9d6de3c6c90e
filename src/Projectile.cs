/*
 * Moves one thrown fruit, bomb, wind or giant along a ProjectilePath each LateUpdate, using a
 * state machine whose timer grows by frame time times Speed. Activate picks the throw and bounce
 * paths and starts the timer. At the end of the path the projectile does one of four things: it
 * asks the hit callback, bounces, waits to be chewed as a giant, or splashes and destroys itself.
 * Templates with IsOriginal true never run the state machine. All projectiles share the static
 * active count and last activation time, and a bomb arriving at an open mouth drives the global
 * OTCore time target.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    /// <summary>
    /// Called when a non-wind, non-giant projectile reaches the end of its throw path while a
    /// player is playing. Returning true destroys it; false lets it bounce if it has a bounce path.
    /// A finished giant also calls it but ignores the result.
    /// </summary>
    public delegate bool delOnProjectileHit(Projectile proj);

    // FRUIT TYPES
    // ***********
    public enum eFruitType
    {
        /// <summary>
        /// The values double as indexes into the ProjectileManager template array, so qty (21) is
        /// the number of real fruit types and none (-1) is not a usable index.
        /// </summary>
        none = -1,
        apple01 = 0,
        apple02,
        bananas01,
        broccoli01,
        carrot02,
        coconut02,
        eggplant,
        kiwi01,
        melon01,
        mushroom01,
        orange01,
        pepper01,
        pepper02,
        pickle01,
        pineapple01,
        pumpkin01,
        raisin01,
        raisin02,
        tomato,
        tofu,
        broccoliatari,
        qty,
    };

    // CONST
    // *****
    private const float c_TTLAfterBounce = 1.0f; // Life time after bounce

    // Values used to slow down the bomb when in contact with the player
    private const float c_slowDownNormTime = 0.9f;
    /// <summary>
    /// The lowest time-scale target allowed during the bomb slow-motion.
    /// </summary>
    private const float c_slowDownTimeScale = 0.15f;
    /// <summary>
    /// World distance still left on the path, taken from TotalDistance, below which a bomb can
    /// trigger slow motion.
    /// </summary>
    private const float c_minSlowDownDistance = 0.3f;
    // Normalized time past which a projectile moves to the shadows_2 sorting layer.
    private const float c_shadowsLayerNormTime = 0.15f;

    private delOnProjectileHit m_onHit = null;

    /// <summary>
    /// Application time of the most recent Activate on any projectile.
    /// </summary>
    private static float s_lastActivateTime = 0.0f;
    public static float LastActivateTime
    {
        get
        {
            return s_lastActivateTime;
        }
    }

    // Projectile count active in the scene
    private static int s_nbActive = 0;
    /// <summary>
    /// Only decremented in this class: at the end of a non-giant path, and when a giant is
    /// finished. The setter is how other code raises or resets it.
    /// </summary>
    public static int NbActive
    {
        get
        {
            return s_nbActive;
        }

        set
        {
            s_nbActive = value;
        }
    }

    // Projectile types
    public enum eType
    {
        none = 0,
        fruit,
        bomb,
        wind,
        giant,
        result,
    };

    // Projectile states
    public enum eState
    {
        held = 0,
        active,
        bounce,
        giantwait,
    };

    /// <summary>
    /// Set by ProjectileManager on every clone; for templates it is the key under which the manager
    /// stores them.
    /// </summary>
    public eFruitType m_fruitType = Projectile.eFruitType.apple01;
    /// <summary>
    /// False for clones made by ProjectileManager; true keeps LateUpdate idle for the hidden
    /// templates.
    /// </summary>
    private bool m_isOriginal = true;
    public Color m_color = Color.white;

    private eState m_state = eState.held;
    private int m_pathID = 0;
    /// <summary>
    /// Mouth state seen on the previous giant-wait frame, so that only changes of state count as
    /// bites.
    /// </summary>
    private bool m_lastMouthOpen = false;
    /// <summary>
    /// Bites taken on a giant; the giant is finished on the mouth opening that follows six bites.
    /// </summary>
    private int m_giantFruitBites = 0;

    private AutoRotate m_autoRotate = null;

    private float m_stateTime = 0.0f;
    private OTTransformBump m_bump = null;

    /// <summary>
    /// Copied from the wave at activation. A value of 0 moves the projectile smoothly; any other
    /// value snaps its progress to that many steps.
    /// </summary>
    private float m_projectileSteps = 0.0f;

    // Path objects
    private ProjectilePath m_path = null;
    /// <summary>
    /// Null for wind projectiles and for any path passed to Activate, so those projectiles are
    /// destroyed at the end instead of bouncing.
    /// </summary>
    private ProjectilePath m_bouncePath = null;

    /// <summary>
    /// Makes the wind effect and its speed boost happen once per projectile.
    /// </summary>
    private bool m_didWindEvent = false;
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Progress is time-scaled: with Speed 2 the timer gains 2 per second of OTCore time, so an
    /// active throw, which ends at timer 1, lasts 0.5 s.
    /// </summary>
    void LateUpdate()
    {
        if (IsOriginal == false)
        {
            // Update state counter
            m_stateTime += OTCore.INSTANCE.Time.DeltaTime * Speed;

            // State machine
            switch (m_state)
            {
                case eState.held:
                    {
                        UpdateHeld();
                        break;
                    }
                case eState.active:
                    {
                        UpdateActive();
                        break;
                    }
                case eState.bounce:
                    {
                        UpdateBounce();
                        break;
                    }
                case eState.giantwait:
                    {
                        UpdateGiantWait();
                        break;
                    }
            }
        }
    }

    // Activate a thrown projectile
    public void Activate(delOnProjectileHit onHit, ProjectilePath path = null)
    {
        s_lastActivateTime = OTCore.INSTANCE.Time.ApplicationTime;
        m_onHit = onHit;


        // Set state
        State = eState.active;

        // Auto rotate, for fruits
        m_autoRotate = GetComponent<AutoRotate>();
        if (m_autoRotate != null)
        {
            m_autoRotate.m_eulerAngles = new Vector3(0, 0, 360);
        }

        if (path == null)
        {
            // Fruit, bomb and giant get a random bounce path; wind paths never bounce.
            if (Type == eType.fruit || Type == eType.bomb || Type == eType.giant)
            {
                m_path = ProjectilePathManager.INSTANCE.GetThrowPath(PathID);
                m_bouncePath = ProjectilePathManager.INSTANCE.GetRandomBouncePath();
            }
            else if (Type == eType.wind)
            {
                m_path = ProjectilePathManager.INSTANCE.GetWindPath(PathID);
                m_bouncePath = null;
            }
        }
        else
        {
            // A caller-supplied path gets no bounce path, so at its end the projectile is
            // destroyed rather than bounced.
            m_path = path;
            m_bouncePath = null;
        }

        // Position initial
        transform.position = m_path.GetCatmullNormalizedPosition(0.0f);

        // Zero the state counter
        m_stateTime = 0.0f;

        // Only giants get this component, and UpdateGiantWait, which only giants reach, calls its
        // Bump on each bite.
        if (Type == eType.giant)
        {
            m_bump = gameObject.AddComponent<OTTransformBump>();
            m_bump.BumpDelta = new Vector3(1.05f, 1.05f, 1.05f);
            m_bump.TotalBumpTime = 0.1f;
        }

        // Snap the trajectory
        m_projectileSteps = Game.INSTANCE.GetCurrentWave().ProjectileSteps;
    }

    // Updating state for the projectile held in the hand
    private void UpdateHeld()
    {

    }

    // Updating state for the projectile that have been thrown
    private void UpdateActive()
    {
        // The timer already includes Speed, so progress runs from 0 to 1 over the throw. Clamping
        // holds it at exactly 1 for the end-of-path branch when a frame overshoots.
        float lerp = Mathf.Clamp01(m_stateTime);

        // Tested every frame but assigned only once, when progress passes 0.15. Result projectiles
        // keep the sorting layer that ProjectileManager gave them.
        if (lerp > c_shadowsLayerNormTime && renderer.sortingLayerID != (int)SortingLayer.eLayer.shadows_2 &&
            Type != eType.result)
        {

            renderer.sortingLayerID = (int)SortingLayer.eLayer.shadows_2;
            renderer.sortingOrder = 10;
        }


        if (Type == eType.wind && !m_didWindEvent)
        {
            // Fires once at 85% of the wind path and speeds up the last stretch by 1.75, so Speed
            // 2 becomes 3.5.
            if (lerp > 0.85f)
            {
                Game.INSTANCE.Rain.DoWind();
                m_didWindEvent = true;
                m_speed *= 1.75f;
            }

        }

        // End of path has been reached
        if (lerp >= 1.0f)
        {
            if (Type == eType.giant)
            {
                if (m_autoRotate != null)
                {
                    m_autoRotate.enabled = false;
                }

                Wave currentWave = Game.INSTANCE.GetCurrentWave();
                // AccelFloat is a struct, so the wave's value is copied, stepped and written back.
                // Stepping the copy alone would leave the wave unchanged.
                AccelFloat giantProbability = currentWave.GiantProbability;
                giantProbability.Accelerate();
                currentWave.GiantProbability = giantProbability;

                if (Game.INSTANCE.Player != null)
                {
                    // A giant is caught only if the mouth is open on arrival and HasGiantFruit is
                    // false, which UpdateGiantWait keeps true while a giant is chewed.
                    // m_lastMouthOpen starts true so the mouth already open does not count as the
                    // first bite.
                    if (Game.INSTANCE.Player.IsMouthOpen && !Game.INSTANCE.Player.HasGiantFruit)
                    {
                        transform.position += new Vector3(0.08f, 0.05f, 0);

                        OTTransformShake shake = gameObject.AddComponent<OTTransformShake>();
                        shake.SetAutoShake(true);
                        shake.ShakeDelta = Vector3.one * 0.01f;
                        m_lastMouthOpen = true;
                        State = eState.giantwait;
                    }
                    else if (Game.INSTANCE.Player.IsPlaying)
                    {
                        Game.INSTANCE.Player.Starve(true);
                        // A giant given a path by the caller has no bounce path, so it is destroyed
                        // like a fruit without one.
                        if (m_bouncePath == null)
                        {
                            DestroyImmediate(gameObject);
                        }
                        else
                        {
                            State = eState.bounce;
                        }
                    }
                    else
                    {
                        Game.INSTANCE.Rain.DoWindSplash(transform.position);
                        DestroyImmediate(gameObject);
                    }
                }
                else
                {
                    Game.INSTANCE.Rain.DoWindSplash(transform.position);
                    DestroyImmediate(gameObject);
                }
            }
            else
            {
                // Non-giant arrivals leave the active count here whatever happens next; giants
                // leave it only when finished in UpdateGiantWait.
                s_nbActive--;

                // Restores the time target to 1 with Speed 0, clearing any bomb slow motion set
                // below, before the projectile is resolved.
                OTCore.INSTANCE.Time.Target = 1.0f;
                OTCore.INSTANCE.Time.Speed = 0.0f;

                // Wind projectile, destroy them on ground.
                if (Type == eType.wind || Game.INSTANCE.Player == null || !Game.INSTANCE.Player.IsPlaying)
                {
                    Game.INSTANCE.Rain.DoWindSplash(transform.position);
                    DestroyImmediate(gameObject);
                }
                else
                {

                    if (m_onHit != null)
                    {
                        // The hit handler decides whether the projectile was caught. A catch, or a
                        // missing bounce path, destroys it; otherwise it falls along its bounce
                        // path.
                        bool hit = m_onHit(this);

                        if (hit || m_bouncePath == null)
                        {
                            DestroyImmediate(gameObject);
                        }
                        else
                        {
                            State = eState.bounce;
                        }
                    }
                    else
                    {
                        DestroyImmediate(gameObject);
                    }

                }
            }
        }
        else
        {
            // Update position
            if (m_projectileSteps == 0.0f)
            {
                transform.position = m_path.GetCatmullNormalizedPosition(lerp);
            }
            else
            {
                // Snapping example: with 8 steps, progress 0.3 gives RoundToInt(2.4) = 2, so the
                // position is taken at 2/8 = 0.25. The float divisor keeps the division
                // fractional.
                transform.position = m_path.GetCatmullNormalizedPosition(Mathf.RoundToInt(lerp * m_projectileSteps) / m_projectileSteps);
            }

            // Example: a 5-unit path at progress 0.95 leaves 0.25 units, which is under the 0.3
            // threshold.
            float distLeft = (1.0f - lerp) * m_path.TotalDistance;
            if (lerp >= c_slowDownNormTime && Type == eType.bomb && distLeft <= c_minSlowDownDistance)
            {
                // With the mouth open the time target falls as the bomb closes in, but not below
                // 0.15: progress 0.95 gives max(0.05, 0.15) = 0.15. A closed mouth restores the
                // target to 1.
                if (Game.INSTANCE.Player != null && Game.INSTANCE.Player.IsMouthOpen)
                {
                    // Player ate a bomb. (force slow mo near end of projectile path)
                    OTCore.INSTANCE.Time.Target = Mathf.Max(1.0f - lerp, c_slowDownTimeScale);
                    OTCore.INSTANCE.Time.Speed = 0.01f;
                }
                else
                {
                    OTCore.INSTANCE.Time.Target = 1.0f;
                    OTCore.INSTANCE.Time.Speed = 0.0f;
                }
            }
        }
    }

    // Updating state for the projectile that have been thrown
    private void UpdateBounce()
    {
        // Bounces run at speed 1.5 or more. The timer already grew by frame time times Speed in
        // LateUpdate and is multiplied by the speed again here, so with speed 2 a bounce ends
        // after 0.25 s of OTCore time.
        m_speed = Mathf.Max(m_speed, 1.5f);
        float lerp = Mathf.Clamp01(m_stateTime * m_speed);

        // Update position
        if (m_projectileSteps == 0.0f)
        {
            transform.position = m_bouncePath.GetCatmullNormalizedPosition(lerp);
        }
        else
        {
            transform.position = m_bouncePath.GetCatmullNormalizedPosition(Mathf.RoundToInt(lerp * m_projectileSteps) / m_projectileSteps);
        }

        // Projectile has reached the end of the path / fell to the ground
        if (lerp >= 1.0f)
        {
            Game.INSTANCE.Rain.DoWindSplash(transform.position);
            DestroyImmediate(gameObject);
        }
    }

    // Updating state for the projectile that have been collected
    private void UpdateGiantWait()
    {
        // If play stops during the wait, the giant splashes before any bite is counted.
        if (Game.INSTANCE.Player == null || !Game.INSTANCE.Player.IsPlaying)
        {
            Game.INSTANCE.Rain.DoWindSplash(transform.position);
            DestroyImmediate(gameObject);
            return;
        }

        // Reapplied every frame while chewing: hunger runs at 3x, and HasGiantFruit stops another
        // giant from being caught.
        Game.INSTANCE.Player.Hunger.HungerTimerMult = 3.0f;
        Game.INSTANCE.Player.HasGiantFruit = true;

        // Only a change of mouth state counts, and only the change to open is a bite, so the
        // player must close and reopen the mouth each time.
        if (m_lastMouthOpen != Game.INSTANCE.Player.IsMouthOpen)
        {
            m_lastMouthOpen = Game.INSTANCE.Player.IsMouthOpen;
            if (Game.INSTANCE.Player.IsMouthOpen)
            {
                // Trace: bites go from 0 to 6 on the first six openings. The seventh opening sees
                // 6 > 5, restores the hunger multiplier and calls the hit callback before
                // destroying the giant.
                if (m_giantFruitBites > 5)
                {
                    Game.INSTANCE.Player.Hunger.HungerTimerMult = 1.0f;
                    Game.INSTANCE.Player.HasGiantFruit = false;
                    s_nbActive--;

                    if (m_onHit != null)
                    {
                        m_onHit(this);
                    }

                    DestroyImmediate(gameObject);
                }
                else
                {
                    m_bump.Bump();
                    Game.INSTANCE.Player.Sounds.Chomp();
                    m_giantFruitBites++;
                    // Each bite also tilts the giant by a random 0 to 30 degrees, and the tilt
                    // adds up over bites.
                    transform.localEulerAngles += new Vector3(0, 0, Random.Range(0.0f, 30.0f));
                }
            }
        }
    }

    // PROPERTIES
    // **********

    public bool IsOriginal
    {
        get
        {
            return m_isOriginal;
        }

        set
        {
            m_isOriginal = value;
        }
    }

    // Projectile types
    public eType Type
    {
        get
        {
            return m_type;
        }

        set
        {
            m_type = value;
        }
    }
    private eType m_type = eType.none;

    // Projectile types
    public eFruitType FruitType
    {
        get
        {
            return m_fruitType;
        }

        set
        {
            m_fruitType = value;
        }
    }

    /// <summary>
    /// Index into the manager's three throw or wind paths, so it must be 0, 1 or 2 when Activate
    /// picks the path itself.
    /// </summary>
    public int PathID
    {
        get
        {
            return m_pathID;
        }
        set
        {
            m_pathID = value;
        }
    }

    // Projectile speed
    public float Speed
    {
        get
        {
            return m_speed;
        }

        set
        {
            m_speed = value;
        }
    }
    /// <summary>
    /// Default for templates. Clones get EnemyManager.ThrowForce from ProjectileManager, and the
    /// wind boost and bounce minimum change it in place.
    /// </summary>
    private float m_speed = 2.0f;

    // FSM state property
    private eState State
    {
        // Every state change restarts the timer, so each state's progress starts at 0.
        set
        {
            m_stateTime = 0.0f;
            m_state = value;
        }
    }
}
