// Stand-in for the Unity engine: the screen size in pixels (landscape 1280 x 720).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; } = 1280;
		public static int height { get; } = 720;
	}
}
