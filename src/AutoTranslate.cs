using UnityEngine;

public class AutoTranslate : MonoBehaviour
{
	public Vector3 m_v3Translate = Vector3.zero;
    // Update is called once per frame
    void Update()
    {
        // Units per second in world space on the game clock. Stops while paused.
        transform.position += m_v3Translate * OTCore.INSTANCE.Time.DeltaTime;
    }
}
