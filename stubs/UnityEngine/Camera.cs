// Stand-in for the Unity engine: a camera, holding its projection settings and mapping screen points to the world.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public bool isOrthoGraphic;
		public float depth;
		public int cullingMask = -1;

		// Width over height of the screen.
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The first enabled camera on an active object (there are no tags here), or null.
		public static Camera main
		{
			get
			{
				Camera[] cameras = allCameras;
				return cameras.Length > 0 ? cameras[0] : null;
			}
		}

		// The enabled cameras on active objects, in the order their objects were made.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cameras = new List<Camera>();
				foreach (GameObject go in UnityHost.Objects)
				{
					Camera camera = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (camera != null && camera.enabled)
						cameras.Add(camera);
				}
				return cameras.ToArray();
			}
		}

		// A screen point (pixels from the bottom left; z = distance in front of the camera) in world space.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfHeight = isOrthoGraphic ? orthographicSize
				: position.z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			Vector3 offset = new Vector3((position.x / Screen.width * 2f - 1f) * halfHeight * aspect,
				(position.y / Screen.height * 2f - 1f) * halfHeight, position.z);
			return transform.position + transform.rotation * offset;
		}

		// The ray from a screen point at the camera along its view direction.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = isOrthoGraphic ? ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)) : transform.position;
			Vector3 through = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
			return new Ray(origin, through - origin);
		}
	}
}
