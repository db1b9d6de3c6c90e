// Stand-in for the Unity engine: a texture, holding its filter mode.
namespace UnityEngine
{
	public enum FilterMode
	{
		Point,
		Bilinear
	}

	public class Texture : Object
	{
		public FilterMode filterMode = FilterMode.Bilinear;
	}
}
