// Stand-in for the Unity engine: a light, holding its type, render mode, colour and intensity.
namespace UnityEngine
{
	public enum LightType
	{
		Directional,
		Point
	}

	public enum LightRenderMode
	{
		Auto,
		ForcePixel
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public LightRenderMode renderMode = LightRenderMode.Auto;
		public Color color = Color.white;
		public float intensity = 1f;
	}
}
