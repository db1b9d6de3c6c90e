using UnityEngine;

public class AutoRotate : MonoBehaviour
{
	public Vector3 m_eulerAngles = Vector3.zero;
    // Update is called once per frame
    void Update()
    {
        // Degrees per second on the game clock, so rotation stops while paused.
        transform.Rotate(m_eulerAngles * OTCore.INSTANCE.Time.DeltaTime);
    }
}
