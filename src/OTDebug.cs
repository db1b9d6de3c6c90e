using UnityEngine;

public class OTDebug : MonoBehaviour
{
	/// <summary>
	/// Empty component with no behaviour.
	/// </summary>
	public OTDebug()
	{
	}


	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
