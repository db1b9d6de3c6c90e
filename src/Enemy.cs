using UnityEngine;

/// <summary>
/// Thrower that holds one projectile at animation-driven pivots and releases it on the next Throw
/// via OnThrow.
/// </summary>
public class Enemy : MonoBehaviour
{
    #region Constant Variables.

    /// <summary>
    /// In tease mode the paused throw resumes at 5x speed, and at most once per 0.5 s across all
    /// enemies through the static timestamp.
    /// </summary>
    const float c_lateThrowSpeed = 5f;
    const float c_lateThrowMinTime = .5f;
    const float c_minLateThrowTime = 2f;
    const float c_maxLateThrowTime = 4f;

    #endregion

    
    #region Member Variables.

    int m_pathID;

    ProjectileManager m_projectileManager;

    Animator m_animator;

    Transform m_throwPivots;

    GameObject m_heldProjectile;

    float m_animatorSpeed = 1f;

	bool m_isTease=false;

    Vector3 m_scaleVel = Vector3.zero;


    #endregion


    #region Static Variables.

    static float m_lastTeaseThrow=0;

    #endregion

    
    #region Accessors/Mutators.

    public ProjectileManager ProjectileManager
    {
        set { m_projectileManager = value; }
    }


    public int PathID
    {
        set { m_pathID = value; }
    }

	public bool IsTease
	{
		set { m_isTease = value; }
	}

    #endregion


    #region Mono Functions.

    // Called after instantiation.
    void Awake()
    {
        // Cache animator.
        m_animator = GetComponent<Animator>();
        // Overrides any manager injected before Awake, since the setter can be used only after
        // this.
        m_projectileManager = GameObject.FindObjectOfType(typeof(ProjectileManager)) as ProjectileManager;
        m_throwPivots = transform.FindChild("throwpivots");

        // Set default scale.
        transform.localScale = Game.INSTANCE.GetCurrentWave().MonkeyScale;
    }

	void OnDestroy()
	{
		if (m_heldProjectile != null)
			Destroy(m_heldProjectile);
		m_heldProjectile = null;
	}

    // Called every frame.
    void Update()
    {
        // Lerp scale.
        if (transform.localScale != Game.INSTANCE.GetCurrentWave().MonkeyScale)
            transform.localScale = Vector3.SmoothDamp(transform.localScale, Game.INSTANCE.GetCurrentWave().MonkeyScale, ref m_scaleVel, 0.5f);
    }


    // Called every late update.
    void LateUpdate()
    {
        // Scaled by the game time scale, so pausing also freezes the animation.
        if (m_animator != null)
            m_animator.speed = m_animatorSpeed * OTCore.INSTANCE.Time.TimeScale;
    }


    // Called on disable.
    void OnDisable()
    {
        if (m_animator != null)
            m_animatorSpeed = 1f;
        if (m_heldProjectile != null)
            Destroy(m_heldProjectile);
        m_heldProjectile = null;
    }


    #endregion


    #region Public Functions.

    // Called when enemy throws.
    public void Throw(float animatorSpeed, Projectile.eType type, Projectile.eFruitType fruitType = Projectile.eFruitType.none)
    {
        // Check for held projectile.
        OnThrow();

        // Check type.
        if (type == Projectile.eType.fruit || type == Projectile.eType.giant || type == Projectile.eType.wind)
        {
            // Fruit-like types take a random fruit unless one is given; every other type becomes a
            // bomb.
            if (fruitType == Projectile.eFruitType.none)
                m_heldProjectile = m_projectileManager.InstantiateRandomProjectile();
            else
                m_heldProjectile = m_projectileManager.InstantiateSpecificProjectile(fruitType);
            // Assumes the manager returns an object with a Projectile component.
            m_heldProjectile.GetComponent<Projectile>().Type = type;
        }
        else
        {
            m_heldProjectile = m_projectileManager.InstantiateBomb();
        }

        // Set path id.
        m_heldProjectile.GetComponent<Projectile>().PathID = m_pathID;

        // Check against giant.
        if (type == Projectile.eType.giant)
            m_heldProjectile.transform.localScale = Vector3.one * 3f;
        else
            m_heldProjectile.transform.localScale = Game.INSTANCE.GetCurrentWave().ProjectileScale;

        // Play animation with speed.
        m_animatorSpeed = animatorSpeed;
        m_animator.SetTrigger("ThrowTrigger");

		if(m_isTease)
		{
			// A speed of zero also makes CanThrow false until LateThrow or OnThrowEnd sets it
			// back.
			m_animatorSpeed = 0; // keep animation paused
			Invoke ("LateThrow", Random.Range(c_minLateThrowTime,c_maxLateThrowTime));
		}

        // Place the projectile at the first pivot.
        ThrowPivot001();
    }

	private void LateThrow() // invokes continutaion of animtion to throw
	{
        // If another tease throw happened in the last 0.5 s, this one waits another 2-4 s instead
        // of releasing.
        if (OTCore.INSTANCE.Time.FixedTime - m_lastTeaseThrow > c_lateThrowMinTime) 
        {
            m_lastTeaseThrow = OTCore.INSTANCE.Time.FixedTime;
            m_animatorSpeed = c_lateThrowSpeed;
        }
        else
    		Invoke ("LateThrow", Random.Range(c_minLateThrowTime,c_maxLateThrowTime));
	}

    public void OnGameFinished()
    {
        // Cancel late throws.
        CancelInvoke("LateThrow");

        // Set animation speed to normal.
        m_animatorSpeed = 1f;
    }

    // Called to see if the monkey is ready.
    public bool CanThrow()
    {
        // Ready only when nothing is held and the animator runs at normal speed; an exact float
        // compare works because only 1f is ever assigned.
        return m_heldProjectile == null && m_animatorSpeed == 1f;
    }

    #endregion


    #region Private Functions.

    // Called when projectile is tossed.
    void OnThrow()
    {
        // Check for held projectile.
        if (m_heldProjectile != null)
        {
            // Activate the projectile and assign listener.
            m_heldProjectile.GetComponent<Projectile>().Activate(Game.INSTANCE.Player.OnProjectileHit);
            // Cleared after the release so the next Throw or OnDisable does not destroy the thrown
            // projectile.
            m_heldProjectile = null;
        }
    }


    // Called when the throwing animation is complete.
    void OnThrowEnd()
    {
        // Trigger the idle animation.
        m_animator.SetTrigger("IdleTrigger");

        // Set animator speed back to 1.
        m_animatorSpeed = 1f;
    }

    // Set the position of the thrown projectile for each animation.
    void ThrowPivot001()
    {
        if (m_heldProjectile != null)
            m_heldProjectile.transform.position = m_throwPivots.GetChild(0).position;
    }

    /// <summary>
    /// Pivot callbacks expect three children under throwpivots, in order.
    /// </summary>
    void ThrowPivot002()
    {
        if (m_heldProjectile != null)
            m_heldProjectile.transform.position = m_throwPivots.GetChild(1).position;
    }

    void ThrowPivot003()
    {
        if (m_heldProjectile != null)
            m_heldProjectile.transform.position = m_throwPivots.GetChild(2).position;
    }

    #endregion
}
