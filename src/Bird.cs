/*
 * Drifts a scrolling bird sprite up and down between two heights while a wrap component moves it
 * sideways. Each frame Update moves it by a smoothed vertical velocity and switches between
 * falling and flapping when it crosses the lower or upper bound, then drives the animator from
 * that state. Init re-randomizes height, velocity, scroll speed and starting state, both in Awake
 * and whenever the wrap component reports a wrap, so each pass differs.
 */
using UnityEngine;

[RequireComponent(typeof(OTSpriteScrollWrap))]
[RequireComponent(typeof(Animator))]
public class Bird : MonoBehaviour 
{
    #region Enums.

    enum eState
    {
        falling,
        flapping
    }


    #endregion


    #region Constant Variables.

    /// <summary>
    /// Falling below this height switches to flapping; Init also picks start heights between this
    /// and c_maxY.
    /// </summary>
    const float c_minY = 0.4f;

    const float c_maxY = 0.9f;

    /// <summary>
    /// Target velocity while falling, the lower bound of the random start velocity and the zero
    /// point of the animator speed mapping.
    /// </summary>
    const float c_fallSpeed = -0.2f;

    const float c_flySpeed = 0.05f;


    #endregion


    #region Member Variables.

    Animator m_animator;

    eState m_state;

    float m_velocity;

    /// <summary>
    /// SmoothDamp's internal rate, shared by both states so a switch carries the current rate of
    /// change over.
    /// </summary>
    float m_curVel;


    #endregion


    #region Mono Functions.


    // Called after instantion.
    void Awake()
    {
        // Cache animator.
        m_animator = GetComponent<Animator>();

        // Add wrap listener.
        GetComponent<OTSpriteScrollWrap>().m_onWrap = Init;

        // Init first.
        Init();
    }


    // Called every frame.
    void Update()
    {
        // Do update.
        switch (m_state)
        {
            case eState.falling:
                UpdateFalling();
                break;

            case eState.flapping:
                UpdateFlapping();
                break;
        }

        // Update animations.
        m_animator.SetBool("isFlapping", m_state == eState.flapping ? true : false);
    }


    // Init the bird.
    void Init()
    {
        // Get random values in order.
        m_velocity = Random.Range(c_fallSpeed, c_flySpeed);
        transform.position = new Vector3(transform.position.x, Random.Range(c_minY, c_maxY), transform.position.z);
        GetComponent<OTSpriteScrollWrap>().m_scrollSpeed = new Vector3(Random.Range(-0.25f, -0.15f), 0f, 0f);
        // Range(-1, 1) compared with zero gives roughly even odds between the two states.
        m_state = (Random.Range(-1f, 1f) > 0f ? eState.falling : eState.flapping);
    }

    #endregion


    #region Private Functions.

    // Called when falling.
    void UpdateFalling()
    {
        m_velocity = Mathf.SmoothDamp(m_velocity, c_fallSpeed, ref m_curVel, 4f);
        transform.position += Vector3.up * m_velocity * OTCore.INSTANCE.Time.DeltaTime;

        // Check min y.
        if (transform.position.y < c_minY)
            m_state = eState.flapping;
    }


    // Called when flapping.
    void UpdateFlapping()
    {
        // Velocity maps to animator speed below: at c_flySpeed 0.05 the factor is 1 - 0.25/0.25 =
        // 0, giving 0.5; at c_fallSpeed -0.2 it is 1, giving 1.5, so wings beat fastest while
        // still sinking.
        m_velocity = Mathf.SmoothDamp(m_velocity, c_flySpeed, ref m_curVel, 2f);
        transform.position += Vector3.up * m_velocity * OTCore.INSTANCE.Time.DeltaTime;

        // Check max y.
        if (transform.position.y > c_maxY)
            m_state = eState.falling;

        // Set animator speed.
        m_animator.speed = Mathf.Lerp(0.5f, 1.5f, 1f - ((m_velocity - c_fallSpeed) / 0.25f));
    }


    #endregion
}
