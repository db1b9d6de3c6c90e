/*
 * Debug overlay that survives scene loads. It destroys itself once a finite ttl counts down to
 * zero, or when cam matches the top camera's depth and a tap hits DEBUG_LAYER.
 */
using UnityEngine;

public class OTDebugMessage : MonoBehaviour
{
	public Camera cam;

	private const int DEBUG_LAYER = 31;
	public float ttl = Mathf.Infinity;



	// Use this for initialization
	void Start ()
	{
		DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (ttl != Mathf.Infinity)
		{
			ttl -= Time.deltaTime;
		}

		if ((cam != null && cam.depth == OTCameras.GetTopCamera().depth && OTPhysicsHelper.HasLayerTapped(cam, DEBUG_LAYER)) || (ttl <= 0.0f))
		{
			Destroy(this.gameObject);
		}
	}

	public static void ShowMessage(string message, float ttl = Mathf.Infinity)
	{
	}
}
