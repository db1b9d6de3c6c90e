// Stand-in for the Unity engine: a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		private bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				if (m_isAwoken && !m_isDestroyed && gameObject.activeInHierarchy)
					UnityHost.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
