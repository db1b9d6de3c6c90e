/*
 * Animates a renderer's material colour while m_isActive is set, cycling through m_arColors if any
 * are given and otherwise rotating the hue of m_curColor. SetActive switches the effect, and
 * turning it off restores the shared-material colour read in Start.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class AutoRainbow : MonoBehaviour
{
	private Color	m_initColor = Color.white;
	private Color	m_curColor  = Color.red;
	private float	m_alpha 	= 1.0f;
	/// <summary>
	/// Position in the colour cycle, kept in 0 to 1 and started at a random value so separate
	/// objects run out of step.
	/// </summary>
	private float	m_normTime;
	
    public Color[]	m_arColors;
	public float	m_speed = 1.0f;
	public bool		m_isActive;
	public bool 	m_overwriteAlpha;
	
	void Start ()
	{
		m_initColor = renderer.sharedMaterial.color;
		m_normTime = Random.Range(0.0f, 1.0f);
	}
	
	void Update () 
	{
		if (m_isActive)
		{
			if (m_arColors != null && m_arColors.Length > 0)
			{
				m_normTime += OTCore.INSTANCE.Time.DeltaTime * m_speed;
				while (m_normTime > 1)
				{
					m_normTime -= 1;
				}
				
				// With four colours and m_normTime 0.8, the product is 3.2, so startIndex is 3,
				// endIndex wraps to 0, and t is 0.2.
				int startIndex = Mathf.Clamp(Mathf.FloorToInt(m_normTime * m_arColors.Length), 0, m_arColors.Length - 1);
				int endIndex = Mathf.Clamp((startIndex + 1 >= m_arColors.Length) ? 0 : startIndex + 1, 0, m_arColors.Length - 1);

				float t = (m_normTime * m_arColors.Length) - startIndex;
				
				Color curColor = Color.Lerp(m_arColors[startIndex], m_arColors[endIndex], t);
				if (!m_overwriteAlpha)
				{
					curColor.a = m_alpha;
				}
				renderer.material.color = curColor;
			}
			else
			{
				    HSBColor hsb = HSBColor.FromColor(m_curColor);
				    // Hue wraps around in the 0–1 range, so the colour keeps cycling.
				    hsb.h = (hsb.h + OTCore.INSTANCE.Time.DeltaTime * m_speed) % 1f;
				    m_curColor = hsb.ToColor();
					if (!m_overwriteAlpha)
					{
						m_curColor.a = m_alpha;
					}
					renderer.material.color = m_curColor;
			}
		}
	}
	
    public void ActivateRainbow ()
	{
		SetActive(true, m_speed, m_alpha);
	}
	
	public void SetActive (bool isActive, float speed = 1.0f, float alpha = 1.0f)
	{
		m_speed = speed;
		m_alpha = alpha;
		if ((!isActive) && (m_isActive))
		{
			m_isActive = isActive;
			renderer.material.color = m_initColor;
		}
		else
		{
			m_isActive = isActive;
			// Calling Update here applies the new colour at once instead of waiting for the next
			// frame.
			Update();
		}
	}
	
}
