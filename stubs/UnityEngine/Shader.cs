// Stand-in for the Unity engine: a shader, known only by its name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> m_byName = new Dictionary<string, Shader>();

		// The same Shader object for the same name, as in Unity (there are no shader files to check against).
		public static Shader Find(string name)
		{
			Shader shader;
			if (!m_byName.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				m_byName[name] = shader;
			}
			return shader;
		}
	}
}
