// Stand-in for the native plugins' event base (a plain object): named events whose listeners take no argument or a CEvent.
using System;
using System.Collections.Generic;

namespace UnionAssets.FLE
{
	public class EventDispatcherBase
	{
		private readonly object m_owner;
		private readonly Dictionary<string, List<Delegate>> m_listeners = new Dictionary<string, List<Delegate>>();

		public EventDispatcherBase()
		{
			m_owner = this;
		}

		// owner is what listeners see as CEvent.dispatcher.
		public EventDispatcherBase(object owner)
		{
			m_owner = owner;
		}

		public void addEventListener(string eventName, Action handler) { Add(eventName, handler); }

		public void addEventListener(string eventName, Action<CEvent> handler) { Add(eventName, handler); }

		public void removeEventListener(string eventName, Action handler) { Remove(eventName, handler); }

		public void removeEventListener(string eventName, Action<CEvent> handler) { Remove(eventName, handler); }

		// Calls the event's listeners at once, in the order they were added. A listener added or
		// removed by one of them takes effect from the next dispatch.
		public void dispatchEvent(string eventName, object data = null)
		{
			List<Delegate> listeners;
			if (!m_listeners.TryGetValue(eventName, out listeners) || listeners.Count == 0)
			{
				return;
			}

			CEvent e = new CEvent(data, m_owner);
			foreach (Delegate listener in listeners.ToArray())
			{
				Action plain = listener as Action;
				if (plain != null)
				{
					plain();
				}
				else
				{
					((Action<CEvent>)listener)(e);
				}
			}
		}

		private void Add(string eventName, Delegate handler)
		{
			List<Delegate> listeners;
			if (!m_listeners.TryGetValue(eventName, out listeners))
			{
				listeners = new List<Delegate>();
				m_listeners[eventName] = listeners;
			}
			listeners.Add(handler);
		}

		// Removes one registration of that handler (same method on the same object), if any.
		private void Remove(string eventName, Delegate handler)
		{
			List<Delegate> listeners;
			if (m_listeners.TryGetValue(eventName, out listeners))
			{
				listeners.Remove(handler);
			}
		}
	}
}
