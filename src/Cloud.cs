/*
 * Fades a cloud sprite between half and full opacity. It moves towards opaque while the game is
 * playing and towards 0.5 alpha otherwise.
 */
using UnityEngine;

	
[RequireComponent(typeof(SpriteRenderer))]
public class Cloud : MonoBehaviour
{
	private const float c_fadeTime = 4.0f;
	
	private const float c_transparentAlpha = 0.5f;
	private const float c_opaqueAlpha = 1.0f;
	
	private SpriteRenderer m_spriteRenderer;
	
	// Use this for initialization
	private void Awake()
	{
		m_spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	private void Update()
	{
		if (Game.INSTANCE.IsPlaying && m_spriteRenderer.color.a != c_opaqueAlpha)
		{
			// Alpha rises by DeltaTime * 2 / 4, which is 0.5 per second, so going from 0.5 to 1.0
			// takes one second. Mathf.Min stops it at exactly 1, so the != check ends the fade.
			float alpha = Mathf.Min(m_spriteRenderer.color.a + OTCore.INSTANCE.Time.DeltaTime * 2.0f / c_fadeTime, c_opaqueAlpha);
			m_spriteRenderer.color = new Color(m_spriteRenderer.color.r, m_spriteRenderer.color.g, m_spriteRenderer.color.b, alpha);
		}	
		
		if (!Game.INSTANCE.IsPlaying && m_spriteRenderer.color.a != c_transparentAlpha)
		{
			float alpha = Mathf.Max(m_spriteRenderer.color.a - OTCore.INSTANCE.Time.DeltaTime * 2.0f / c_fadeTime, c_transparentAlpha);
			m_spriteRenderer.color = new Color(m_spriteRenderer.color.r, m_spriteRenderer.color.g, m_spriteRenderer.color.b, alpha);
		}	
	}
}
