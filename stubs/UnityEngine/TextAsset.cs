// Stand-in for the Unity engine: a text file loaded by Resources.Load.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly string m_text;

		internal TextAsset(string name, string text)
		{
			this.name = name;
			m_text = text;
		}

		public string text { get { return m_text; } }
	}
}
