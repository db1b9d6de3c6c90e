// Stand-in for the native plugins' event base on a scene object: the same named events as EventDispatcherBase, sent with this component as dispatcher.
using System;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class EventDispatcher : MonoBehaviour
	{
		private EventDispatcherBase m_events;

		private EventDispatcherBase Events
		{
			get
			{
				if (m_events == null)
				{
					m_events = new EventDispatcherBase(this);
				}
				return m_events;
			}
		}

		public void addEventListener(string eventName, Action handler) { Events.addEventListener(eventName, handler); }

		public void addEventListener(string eventName, Action<CEvent> handler) { Events.addEventListener(eventName, handler); }

		public void removeEventListener(string eventName, Action handler) { Events.removeEventListener(eventName, handler); }

		public void removeEventListener(string eventName, Action<CEvent> handler) { Events.removeEventListener(eventName, handler); }

		// At once, to every listener of the event (see EventDispatcherBase.dispatchEvent).
		public void dispatchEvent(string eventName, object data = null) { Events.dispatchEvent(eventName, data); }
	}
}
