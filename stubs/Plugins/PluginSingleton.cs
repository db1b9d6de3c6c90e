// Stand-in helper for the native plugins: the one lasting object of a service, made on first use of instance and gone when its object is destroyed.
using UnityEngine;
using UnionAssets.FLE;

public abstract class PluginSingleton<T> : EventDispatcher where T : PluginSingleton<T>
{
	private static T m_instance;
	private static bool m_wasDestroyed;

	// A destroyed service (UnityHost.Reset) is replaced by a fresh one on the next use.
	public static T instance
	{
		get
		{
			if ((object)m_instance == null)
			{
				GameObject serviceObject = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(serviceObject);
				m_instance = serviceObject.AddComponent<T>();
				m_wasDestroyed = false;
			}
			return m_instance;
		}
	}

	// The current service without making one: null while there is none.
	protected static T Existing
	{
		get { return m_instance; }
	}

	// True once the service's object was destroyed, until instance makes a new one.
	public static bool IsDestroyed
	{
		get { return m_wasDestroyed; }
	}

	protected virtual void OnDestroy()
	{
		if ((object)m_instance == this)
		{
			m_instance = null;
			m_wasDestroyed = true;
		}
	}
}
