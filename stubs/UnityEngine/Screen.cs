// Stand-in for the Unity engine: the screen size in pixels (settable; landscape 1280 x 720 by default).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}
}
