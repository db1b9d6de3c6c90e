// Stand-in for the Unity engine: the base of every scene object and asset (name, Destroy, Instantiate, null once destroyed).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string m_name = string.Empty;
		internal bool m_isDestroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		// At the end of the frame (UnityHost.Step), as in Unity.
		public static void Destroy(Object obj) { UnityHost.DestroyLater(obj); }

		public static void DestroyImmediate(Object obj) { UnityHost.DestroyNow(obj); }

		// There are no scenes to unload, so nothing needs marking.
		public static void DontDestroyOnLoad(Object target) { }

		// Clones a GameObject (or a component's GameObject) with its children and its components' field values.
		public static Object Instantiate(Object original)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : original as GameObject;
			if (source == null)
				throw new ArgumentException("Only a GameObject or a Component can be instantiated here: " + original.GetType().Name);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = source.CloneInto(null, map);
			clone.name = source.name + "(Clone)";
			GameObject.CopyFields(map);
			clone.ActivateChanged(false);
			if (Resources.IsPrefab(source))
				clone.SetActive(true);
			return map[original];
		}

		// The first component of that type on an active object.
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in UnityHost.Objects)
			{
				if (!go.activeInHierarchy)
					continue;
				Component c = go.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		private static bool IsNull(Object obj) { return (object)obj == null || obj.m_isDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}
}
