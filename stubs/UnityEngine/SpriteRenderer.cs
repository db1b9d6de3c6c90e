// Stand-in for the Unity engine: the renderer of a sprite, holding its tint colour.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}
}
