/*
 * Applies point texture filtering and the chosen sorting layer and order to the renderer in Awake,
 * which also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class AutoSortingLayer : MonoBehaviour
{
	public	eSortingLayer	m_sortingLayer = eSortingLayer.BACKGROUND;
	public	int				m_sortingLayerOrder = 0;
	
	// Use this for initialization
	void Awake ()
	{
		renderer.sharedMaterial.mainTexture.filterMode = FilterMode.Point;
		renderer.sortingLayerID = (int)m_sortingLayer;
		renderer.sortingOrder = m_sortingLayerOrder;
	}
}
