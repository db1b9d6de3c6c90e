using UnityEngine;

[RequireComponent(typeof(TextMesh))]
[ExecuteInEditMode]
public class OTText : MonoBehaviour
{
	public string Text { get{ if( m_textMesh == null )Init(); return m_textMesh.text; } 
		set{ 
			// Text can be read or set before Awake runs, so the mesh is fetched on demand.
			if( m_textMesh == null )Init();
			m_textMesh.text = value;
		}
	}

	private TextMesh m_textMesh;

	public eSortingLayer m_sortingLayer = eSortingLayer.Text;
	public int m_sortingLayerOrder;

	void Awake () 
	{
		Init();
	}

	private void Init()
	{
		m_textMesh = GetComponent<TextMesh>();
		// Sets point filtering on the shared font texture, which affects every text using that
		// material.
		m_textMesh.renderer.sharedMaterial.mainTexture.filterMode = FilterMode.Point;
		// The enum value is used directly as the sorting layer ID.
		m_textMesh.renderer.sortingLayerID = (int)m_sortingLayer;
		m_textMesh.renderer.sortingOrder = m_sortingLayerOrder;
	}
}
