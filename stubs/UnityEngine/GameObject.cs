// Stand-in for the Unity engine: a scene object, the holder of a Transform and other components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		private readonly List<Component> m_components = new List<Component>();
		private readonly Transform m_transform;
		private bool m_activeSelf = true;
		private int m_layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_transform = (Transform)Attach(typeof(Transform));
			m_transform.m_isAwoken = true;
			UnityHost.Objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public int layer { get { return m_layer; } set { m_layer = value; } }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get { return m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			ActivateChanged(wasActive);
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in m_components)
				if (c is T found)
					return found;
			return null;
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		// This object's and its children's components, leaving out inactive objects (Unity's default).
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			CollectInChildren(found);
			return found.ToArray();
		}

		private void CollectInChildren<T>(List<T> found) where T : class
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in m_components)
				if (c is T item)
					found.Add(item);
			for (int i = 0; i < m_transform.childCount; i++)
				m_transform.GetChild(i).gameObject.CollectInChildren(found);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// Adds the [RequireComponent] types first, then Awake and OnEnable at once if the object is active
		// (on an inactive object they wait until it becomes active, as in Unity).
		public Component AddComponent(Type componentType)
		{
			if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add " + componentType.Name + " to " + name);
				return null;
			}
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type type in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
					if (type != null && !type.IsAbstract && GetComponent(type) == null)
						AddComponent(type);
			Component component = Attach(componentType);
			if (activeInHierarchy)
				UnityHost.Enable(component);
			return component;
		}

		private Component Attach(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.m_gameObject = this;
			m_components.Add(component);
			if (component is MonoBehaviour behaviour)
				UnityHost.Behaviours.Add(behaviour);
			return component;
		}

		// The first active object with that name; "a/b" is the child b of an active object a.
		public static GameObject Find(string name)
		{
			string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return null;
			foreach (GameObject go in UnityHost.Objects)
			{
				if (go.name != parts[0] || !go.activeInHierarchy || (name.StartsWith("/") && go.m_transform.parent != null))
					continue;
				Transform found = parts.Length == 1 ? go.m_transform : go.m_transform.FindChild(string.Join("/", parts, 1, parts.Length - 1));
				if (found != null && found.gameObject.activeInHierarchy)
					return found.gameObject;
			}
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>().mesh = new Mesh();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}

		// Sends Awake/OnEnable or OnDisable to the components whose object changed its activeInHierarchy.
		internal void ActivateChanged(bool wasActive)
		{
			bool isActive = activeInHierarchy;
			if (wasActive == isActive || m_isDestroyed)
				return;
			foreach (Component c in m_components.ToArray())
			{
				if (isActive)
					UnityHost.Enable(c);
				else
					UnityHost.Disable(c);
			}
			foreach (Transform child in m_transform.Children())
				if (child.gameObject.m_activeSelf)
					child.gameObject.ActivateChanged(wasActive);
		}

		internal void RemoveComponent(Component component)
		{
			if (component.m_isDestroyed || component is Transform)
				return;
			if (activeInHierarchy)
				UnityHost.Disable(component);
			if (component.m_isAwoken)
				UnityHost.Send(component, "OnDestroy");
			component.m_isDestroyed = true;
			m_components.Remove(component);
			if (component is MonoBehaviour behaviour)
				UnityHost.Behaviours.Remove(behaviour);
		}

		// OnDisable and OnDestroy for this object and its children, then everything is marked destroyed.
		internal void DestroyTree()
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(tree);
			foreach (GameObject go in tree)
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components.ToArray())
						UnityHost.Disable(c);
			foreach (GameObject go in tree)
				foreach (Component c in go.m_components.ToArray())
					if (c.m_isAwoken)
						UnityHost.Send(c, "OnDestroy");
			m_transform.Detach();
			foreach (GameObject go in tree)
			{
				go.m_isDestroyed = true;
				foreach (Component c in go.m_components)
				{
					c.m_isDestroyed = true;
					if (c is MonoBehaviour behaviour)
						UnityHost.Behaviours.Remove(behaviour);
				}
				UnityHost.Objects.Remove(go);
			}
		}

		private void CollectTree(List<GameObject> tree)
		{
			tree.Add(this);
			foreach (Transform child in m_transform.Children())
				child.gameObject.CollectTree(tree);
		}

		// Instantiate, first half: the objects and empty components of the copy, each original mapped to its copy.
		internal GameObject CloneInto(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(name);
			clone.m_activeSelf = m_activeSelf;
			clone.m_layer = m_layer;
			clone.m_transform.CopyLocal(m_transform, parent);
			map[this] = clone;
			map[m_transform] = clone.m_transform;
			foreach (Component c in m_components)
				if (!(c is Transform))
					map[c] = clone.Attach(c.GetType());
			foreach (Transform child in m_transform.Children())
				child.gameObject.CloneInto(clone.m_transform, map);
			return clone;
		}

		// Instantiate, second half: the fields that Unity saves with a component (all of an engine component's, a
		// script's public ones, delegates aside) copied, arrays and lists as copies, with references to objects and
		// components of the copied hierarchy pointed at their copies; the other fields keep a new component's values.
		internal static void CopyFields(Dictionary<Object, Object> map)
		{
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform)
					continue;
				for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly
						| (type.Assembly == typeof(Component).Assembly ? BindingFlags.NonPublic : 0)))
						if (!typeof(Delegate).IsAssignableFrom(field.FieldType))
							field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
			}
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object obj)
				return map.TryGetValue(obj, out Object copy) ? copy : value;
			if (value is System.Collections.IList list && (value is Array || value.GetType().IsGenericType))
			{
				System.Collections.IList copy = value is Array array ? (Array)array.Clone() : (System.Collections.IList)Activator.CreateInstance(value.GetType(), list);
				for (int i = 0; i < copy.Count; i++)
					copy[i] = Remap(copy[i], map);
				return copy;
			}
			return value;
		}
	}
}
