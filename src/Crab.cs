/*
 * Wanders a crab left and right around its starting position on a two-state timer, and turns a
 * tenth tap during play into a one-off reward. Update adds frame time to a shared state timer,
 * then lets the idle or walking routine decide when to switch. Each switch goes through the State
 * setter, which resets the timer and the walking animation flag. Idle picks a new walk duration
 * and a signed speed, and walking picks a new idle duration when it ends.
 */
using UnityEngine;

/// <summary>
/// Simple crab enemy that hangs out on the beach amd ruins Cow's day.
/// </summary>
[RequireComponent(typeof(Animator))]
public class Crab : MonoBehaviour 
{
    #region Enums.

    enum eState
    {
        move,
        idle,
        qty
    }


    #endregion


    #region Constant Variables.

    /// <summary>
    /// Half-width of the walking range around m_initPosition, used both to clamp the offset and to
    /// draw the gizmo line.
    /// </summary>
    const float c_maxOffset = 1f;

    const int c_eggClickCount = 10;


    #endregion


    #region Member Variables.

    float m_stateTimer;

    int m_nbClickCount;

    float m_offset;

    Animator m_animator;

    eState m_state = eState.idle;

    float m_moveTime = 2f;
                    
    float m_idleTime = 1f;

    float m_speed = 0.1f;

    Vector3 m_initPosition = Vector3.zero;


    #endregion


    #region Accessors/Mutators.

    /// <summary>
    /// Must only be set after m_animator is cached, as Start does before its first assignment.
    /// </summary>
    eState State
    {
        set 
        { 
            m_state = value;
            m_stateTimer = 0f;

            // Set animator.
            m_animator.SetBool("IsWalking", m_state == eState.idle ? false : true);
        }
    }


    #endregion


    #region Mono Functions.


    // Called after instantiation.
    void Start()
    {
        // Cache animator.
        m_animator = GetComponent<Animator>();
        m_initPosition = transform.position;
        State = eState.idle;
    }


    // Called every frame.
    void Update()
    {
        // Raise state timer.
        m_stateTimer += OTCore.INSTANCE.Time.DeltaTime;

        // Update state.
        switch (m_state)
        {
            case eState.idle:
                UpdateIdle();
                break;

            // Any state other than idle, move included, walks.
            default:
                UpdateWalking();
                break;
        }

        // Counting stops once m_nbClickCount reaches c_eggClickCount, so the increment below hits
        // the target only once and the reward runs once per crab.
        if (Game.INSTANCE != null && Game.INSTANCE.IsPlaying && m_nbClickCount < c_eggClickCount && OTPhysicsHelper.HasLayerTapped(OTCameras.INSTANCE.GUICamera.camera, c_eggClickCount))
        {
            // Check against nb clicks.
            if (++m_nbClickCount == c_eggClickCount) 
            {
                // Report achievement.
                OTCore.INSTANCE.Achievement.ReportAchievement(Constants.AchievementRainbowCrab);

                // Get and activate the auto rainbow effect.
                renderer.material.shader = Shader.Find("Ixvira/SpritesGrayscale");
                gameObject.GetComponent<AutoRainbow>().SetActive(true, 3f, 1f);
                // Grows to three times its size over 2 seconds while lifting by 0.1, both with
                // spring easing.
                iTween.ScaleTo(gameObject, iTween.Hash("x", 3f, "y", 3f, "time", 2f, "easetype", iTween.EaseType.spring));
                iTween.MoveBy(gameObject, iTween.Hash("y", 0.1f, "time", 2f, "easetype", iTween.EaseType.spring));
            }
        }
    }


    // Draws the walking range.
    void OnDrawGizmos()
    {
        // Before Start runs, such as in the editor, m_initPosition is still zero, so the range is
        // drawn around the current position instead.
        if (m_initPosition == Vector3.zero)
            Gizmos.DrawLine(transform.position + new Vector3(-c_maxOffset, 0, 0), transform.position + new Vector3(c_maxOffset, 0, 0));
        else
            Gizmos.DrawLine(m_initPosition + new Vector3(-c_maxOffset, 0, 0), m_initPosition + new Vector3(c_maxOffset, 0, 0));
    }


    #endregion


    #region Private Functions.

    // Called when walking.
    void UpdateWalking()
    {
        // Move position by offset.
        m_offset += m_speed * OTCore.INSTANCE.Time.DeltaTime;

        // Check against state timer.
        if (m_stateTimer > m_moveTime || m_offset == c_maxOffset || m_offset == -c_maxOffset)
        {
            // Walking ends after m_moveTime; the next idle lasts 3 to 10 seconds.
            m_idleTime = Random.Range(3f, 10f);
            State = eState.idle;
        }
        else
        {
            // Clamp offset.
            m_offset = Mathf.Clamp(m_offset, -c_maxOffset, c_maxOffset);

            // Move position.
            transform.position = new Vector3(m_initPosition.x + m_offset, transform.position.y, transform.position.z);
        }
    }


    // Called when idle.
    void UpdateIdle()
    {
        // Check against state timer.
        if (m_stateTimer > m_idleTime)
        {
            // Get random defaults.
            m_moveTime = Random.Range(0.5f, 5f);
            // Speed is 0.01 to 0.1 units per second with a random sign; for example 0.05 over a
            // 4-second walk moves the offset by 0.2. m_offset keeps its value between walks, so
            // the next walk starts where the last one stopped.
            m_speed = Random.Range(0.01f, 0.1f) * (Random.Range(0f, 1f) > 0.5f ? -1f : 1f);
            State = eState.move;
        }
    }

    #endregion
}
