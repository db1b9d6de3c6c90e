// Replacement for the preview-screen utility: an object's renderer bounds as a screen rectangle in pixels.
using System;
using UnityEngine;

public static class PreviewScreenUtil
{
	// The renderer's bounds (x, y = lower left corner) in screen pixels as seen by Camera.main, at the
	// object's depth; in world units when there is no camera to see it through.
	public static Rect getObjectBounds(GameObject target)
	{
		Renderer renderer = target.renderer;
		if (renderer == null)
		{
			throw new InvalidOperationException(target.name + " has no renderer to measure.");
		}

		Bounds bounds = renderer.bounds;
		Rect world = new Rect(bounds.center.x - bounds.extents.x, bounds.center.y - bounds.extents.y,
			bounds.extents.x * 2f, bounds.extents.y * 2f);

		Camera camera = Camera.main;
		if (camera == null)
		{
			return world;
		}

		float depth = bounds.center.z - camera.transform.position.z;
		Vector3 lowerLeft = camera.ScreenToWorldPoint(new Vector3(0f, 0f, depth));
		Vector3 upperRight = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, depth));
		float spanX = upperRight.x - lowerLeft.x;
		float spanY = upperRight.y - lowerLeft.y;
		if (spanX <= 0f || spanY <= 0f)
		{
			return world;
		}

		float pixelsX = Screen.width / spanX;
		float pixelsY = Screen.height / spanY;
		return new Rect((world.x - lowerLeft.x) * pixelsX, (world.y - lowerLeft.y) * pixelsY,
			world.width * pixelsX, world.height * pixelsY);
	}
}
