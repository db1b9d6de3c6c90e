/*
 * Draws a screen-wide coloured quad on a child object for timed overlay effects: fades, a strobe
 * and a rainbow. Awake creates the quad and an AutoRainbow, then sets the effect to None.
 * SetEffect sets the effect through the Effect setter, which resets the timer, chooses a shader
 * and shows or hides the quad. It then stores the colour, duration and sorting, and applies the
 * first frame at once. LateUpdate advances the timer, turns it into progress from 0 to 1, and sets
 * the material alpha for that progress. The fade-outs return to None when they finish.
 */
using UnityEngine;

/*
 * OTOverlay
 * 
 * Overlay Cameras with special GUI Effects.
 * 
 */
public class OTOverlay : MonoBehaviour
{
	//-----------------------------------------------------------------------------------------------
	public enum eEffect
	{
		/// <summary>
		/// The values are set by hand and keep fixed numbers.
		/// </summary>
		None = 0,
		FadeIn = 1,
		FadeOut = 2,
		FadeInOut = 3,
		FadeStobeInFadeOut = 4,
		Rainbow = 5,
	};

	/// <summary>
	/// The quad's render layer from creation until SetEffect sets another layer.
	/// </summary>
	private const int OVERLAY_LAYER = 31;
	private const float OVERLAY_CAM_DEPTH = 50;
	private eEffect m_effect = eEffect.None;
	private GameObject m_quad;
    private float m_effectTimer;
	private AutoRainbow m_rainbow;

	private bool m_isStobeOn;
    /// <summary>
    /// Effect length in seconds and the base colour. SetEffect replaces both.
    /// </summary>
    private float m_time = 0.5f;
    private Color m_color = new Color(1, 1, 1, 1);

    //-----------------------------------------------------------------------------------------------
    private eEffect Effect
    {
        get{ return m_effect; }
        set
        {
            // Every change, even to the same effect, starts the timer again.
            m_effectTimer = 0;
            m_effect = value;
            switch (m_effect)
            {
                case eEffect.None:
                    // m_rainbow must exist before any assignment, which is why Awake creates it
                    // before setting None.
                    m_rainbow.SetActive(false);
                    m_quad.SetActive(false);

                    break;

                case eEffect.FadeIn:
                    case eEffect.FadeOut:
                    case eEffect.FadeInOut:
                    // Fades use a transparent shader so the alpha blends over the scene. The
                    // strobe uses an additive one.
                    m_quad.renderer.material.shader = Shader.Find("Ixvira/VertexTransparent");
                    m_quad.SetActive(true);
                    m_rainbow.SetActive(false);

                    break;

                case eEffect.FadeStobeInFadeOut:
                    m_quad.renderer.material.shader = Shader.Find("Ixvira/VertexAdditive");
                    m_quad.SetActive(true);
                    m_rainbow.SetActive(false);

                    break;
            }
        }
    }

	//-----------------------------------------------------------------------------------------------
    public eEffect CurrentEffect
    {
       get { return m_effect; } 
    }

	//-----------------------------------------------------------------------------------------------
	public void SetEffect(eEffect effect, float time, Color color, eSortingLayer sortingLayer, int sortingOrder, eLayer layer)
	{
		// The effect is set first because its setter reset the timer; the values below are then in
		// place for the first LateUpdate.
		Effect = effect;
        m_color = color;
        m_time = time;
		m_quad.renderer.sortingLayerID = (int)sortingLayer;
		m_quad.renderer.sortingOrder = sortingOrder;
		m_quad.layer = (int)layer;
		// Calling LateUpdate right away applies the starting colour in this frame instead of one
		// frame later.
		LateUpdate();
	}

    //-----------------------------------------------------------------------------------------------
    void Awake()
    {
        // Create Quad
        m_quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
        // The quad is a child at the origin with scale 60 × 60, so it covers the view of any
        // camera that renders its layer.
        m_quad.layer = OVERLAY_LAYER;
        m_quad.transform.parent = transform;
        m_quad.transform.position = new Vector3(0, 0, 0);
        m_quad.transform.localScale = new Vector3(60, 60, 1);
        m_quad.renderer.material.shader = Shader.Find("Ixvira/VertexAdditive");
        m_rainbow = m_quad.AddComponent<AutoRainbow>();

        Effect = eEffect.None;
    }

    //-----------------------------------------------------------------------------------------------
    void LateUpdate()
    {
        // Update Effect
        if (Effect != eEffect.None)
        {
            // Time comes from OTCore's clock and is clamped to the duration, so progress never
            // goes past 1.
            m_effectTimer = Mathf.Clamp(m_effectTimer + OTCore.INSTANCE.Time.DeltaTime, 0, m_time);
            float timePercent = m_effectTimer / m_time;
            switch (m_effect)
            {
                case eEffect.FadeIn:
                    // FadeIn holds full alpha after it ends and never returns to None on its own.
                    m_quad.renderer.material.color = new Color(m_color.r, m_color.g, m_color.b, m_color.a * timePercent);
                    break;

                case eEffect.FadeOut:
                    m_quad.renderer.material.color = new Color(m_color.r, m_color.g, m_color.b, m_color.a * (1 - timePercent));
                    if (m_effectTimer >= m_time)
                    {
                        Effect = eEffect.None;
                    }
                    break;

                case eEffect.FadeInOut:
                    // The alpha rises and then falls. At progress 0.25 it is 1 − |0.5 − 1| = 0.5,
                    // at 0.5 it is full, and at 1 it is 0.
                    m_quad.renderer.material.color = new Color(m_color.r, m_color.g, m_color.b, m_color.a * (1 - Mathf.Abs((timePercent * 2 - 1))));
                    if (m_effectTimer >= m_time)
                    {
                        Effect = eEffect.None;
                    }
                    break;

                case eEffect.FadeStobeInFadeOut:
                    // In the first half the alpha alternates every frame between the rising value
                    // and zero. In the second half it follows the same falling value as FadeInOut.
                    if (timePercent < 0.5f)
                    {
                        if (m_isStobeOn)
                        {
                            m_quad.renderer.material.color = new Color(
                                m_color.r,
                                m_color.g,
                                m_color.b,
                                m_color.a * (1 - Mathf.Abs((timePercent * 2 - 1))));
                        }
                        else
                        {
                            m_quad.renderer.material.color = new Color(
                                m_color.r,
                                m_color.g,
                                m_color.b,
                                0);
                        }
                        // The toggle is never reset, so the next strobe may start on either phase.
                        m_isStobeOn = !m_isStobeOn;
                    }
                    else
                    {
                        m_quad.renderer.material.color = new Color(
							m_color.r,
							m_color.g,
							m_color.b,
                            m_color.a * (1 - Mathf.Abs((timePercent * 2 - 1))));
                    }

                    if (m_effectTimer >= m_time)
                    {
                        Effect = eEffect.None;
                    }
                    break;

                case eEffect.Rainbow:
                    // The exact comparison with 1 works because the timer is clamped to exactly
                    // m_time. The rainbow starts once, after the delay, and then keeps running.
                    if (timePercent == 1 && !m_rainbow.m_isActive)
                    {
                        m_quad.SetActive(true);
                        m_rainbow.SetActive(true, 0.5f, 0.25f);
	                    m_quad.renderer.material.shader = Shader.Find("Ixvira/VertexAdditive");
                    }
                    break;
            }
        }
    }
}
