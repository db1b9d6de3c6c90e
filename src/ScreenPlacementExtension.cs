/*
 * Extension methods that move a GameObject or Transform to one of nine screen anchors, optionally
 * inset by a pixel offset, as seen through a given camera. Without a camera, Camera.main is used.
 * All eight public overloads forward to DoScreenPlacement. It turns the anchor's pixel point into
 * a world position at the target's current depth and assigns it.
 */
using UnityEngine;

public static class ScreenPlacementExtension 
{
	#region Place from game object
	/// <summary>
	/// Overloads without a camera use Camera.main, and those without an offset pass zero pixels.
	/// </summary>
	public static void ScreenPlacement(this GameObject target, ScreenPosition position)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
	}

	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
	}

	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
	}

	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
	}

	#endregion
	
	
	#region Place from transform
	public static void ScreenPlacement(this Transform target, ScreenPosition position)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
	}

	public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
	}

	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
	}

	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
	}

	#endregion

	/// <summary>
	/// The target's transform is moved in place, and nothing is returned.
	/// </summary>
	private static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		Vector3 newPosition = Vector3.zero;
		// Gives the depth along world z from the camera. For example, a camera at z -10 and a
		// target at z 0 give 10, so an unrotated camera places the target back at z 0.
		float distanceFromCamera = -renderingCamera.transform.position.z + target.position.z;
		
		// Offsets push inward from the left and right edges and shift right from the centre
		// column. Vertically they push down from the top and from the centre, and up from the
		// bottom. For example, UpperRight with (20, 10) on an 800×600 screen maps to pixel (780,
		// 590). The integer halving turns a width of 801 into 400.
		switch (position)
		{
		case ScreenPosition.UpperLeft:
			newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, distanceFromCamera));
			break;
		case ScreenPosition.UpperMiddle:
			newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, distanceFromCamera));
			break;
		case ScreenPosition.UpperRight:
			newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, distanceFromCamera));
			break;
		case ScreenPosition.Left:
			newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, distanceFromCamera));
			break;
		case ScreenPosition.Middle:
			newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, distanceFromCamera));
			break;
		case ScreenPosition.Right:
			newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, distanceFromCamera));
			break;
		case ScreenPosition.LowerLeft:
			newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, distanceFromCamera));
			break;
		case ScreenPosition.LowerMiddle:
			newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, pixelsFromEdge.y, distanceFromCamera));
			break;
		case ScreenPosition.LowerRight:
			newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, pixelsFromEdge.y, distanceFromCamera));
			break;
		}
		
		// A ScreenPosition value outside the listed cases leaves newPosition at zero, so the
		// target moves to the world origin.
		target.transform.position = newPosition;
	}
}
