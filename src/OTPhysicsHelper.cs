/*
 * HasLayerTapped is true only on the frame a left click or first touch begins and its ray from cam
 * hits the layer within 100 units.
 */
using UnityEngine;

public class OTPhysicsHelper
{
	public static bool HasLayerTapped(Camera cam, int layer)
	{
		return (Input.GetMouseButtonDown(0) && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), 100.0f, 1 << layer)) 
			|| ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) && (Physics.Raycast(cam.ScreenPointToRay(Input.GetTouch(0).position), 100.0f, 1 << layer)));
	}
}
