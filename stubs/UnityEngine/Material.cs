// Stand-in for the Unity engine: a material, a shader with named colour, float and texture properties.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private const string c_color = "_Color";
		private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

		// The renderer this material is the own copy of (see Renderer.material); null for a shared one.
		internal Renderer m_owner;

		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
			m_colors[c_color] = Color.white;
		}

		// A copy of source with its shader and property values.
		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			name = source.name;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_floats = new Dictionary<string, float>(source.m_floats);
		}

		// The "_Color" property.
		public Color color
		{
			get { return GetColor(c_color); }
			set { SetColor(c_color, value); }
		}

		public void SetColor(string propertyName, Color value) { m_colors[propertyName] = value; }

		// The colour set under that name; a property never set reads as (0, 0, 0, 0).
		public Color GetColor(string propertyName)
		{
			Color value;
			return m_colors.TryGetValue(propertyName, out value) ? value : new Color(0f, 0f, 0f, 0f);
		}

		public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }

		// True for "_Color", "_MainTex" and any property a value was set for (no shader code says more).
		public bool HasProperty(string propertyName)
		{
			return propertyName == "_MainTex" || m_colors.ContainsKey(propertyName) || m_floats.ContainsKey(propertyName);
		}
	}
}
