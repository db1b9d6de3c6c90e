/*
 * Spawns prefabs loaded from Resources under a child root object and destroys each one once it has
 * lived longer than m_prefabTTL seconds of pause-adjusted application time. CreatePrefab records
 * each instance with its creation time, and LateUpdate checks that list every half second.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationPrefab : MonoBehaviour
{
	private struct PrefabTime
	{
		public GameObject 	go;
		public float		creatTime;
	}
	
	private const float c_tickCheck = 0.5f;
	
	private GameObject m_root;
	
	private List<PrefabTime>	m_prefabs 		= new List<PrefabTime>();
	
	public float				m_prefabTTL		= 3.0f;
	
	private float				m_timer;
	
	void Awake()
	{
		m_root = new GameObject("AnimationPrefabRoot");
		m_root.transform.parent = transform;
	}

	public void LateUpdate()
	{
		m_timer += Time.deltaTime;
		
		if( m_timer >= c_tickCheck )
		{
			m_timer = 0;
			foreach( PrefabTime p in m_prefabs )
			{
				// Destroys at most one expired prefab per check, and returning right after Remove
				// stops the foreach from going on over the list it just changed.
				if( p.creatTime + m_prefabTTL <= OTCore.INSTANCE.Time.ApplicationTime )
				{
					m_prefabs.Remove( p );				
					Destroy( p.go );				
					return;
				}
			}
		}
	}
	
	public void CreatePrefab( string path )
	{
		GameObject obj = Instantiate( Resources.Load( path ) ) as GameObject;
		obj.name = path;
		
		obj.transform.parent = m_root.transform;
		
		PrefabTime prefabTime = new PrefabTime();
		prefabTime.creatTime = OTCore.INSTANCE.Time.ApplicationTime;
		prefabTime.go = obj;
		m_prefabs.Add(prefabTime);
	}
}
