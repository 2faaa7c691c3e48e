// Stand-in for the Android Native plug-in's event core (UnionAssets.FLE): EventDispatcher and CEvent.
// The delegates EventHandlerFunction and DataEventHandlerFunction are the game's own (src/UnionAssets/FLE).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	/// <summary>A MonoBehaviour that keeps listeners by event name and calls them on dispatch, in the order added.</summary>
	public class EventDispatcher : MonoBehaviour
	{
		Dictionary<string, List<Delegate>> m_listeners = new Dictionary<string, List<Delegate>>();

		public void addEventListener(string eventName, EventHandlerFunction handler) { Add(eventName, handler); }
		public void addEventListener(string eventName, DataEventHandlerFunction handler) { Add(eventName, handler); }

		public void removeEventListener(string eventName, EventHandlerFunction handler) { Remove(eventName, handler); }
		public void removeEventListener(string eventName, DataEventHandlerFunction handler) { Remove(eventName, handler); }

		/// <summary>Calls every listener of the event; a listener may remove itself (or others) while this runs.</summary>
		public void dispatch(string eventName)
		{
			List<Delegate> list;
			if (!m_listeners.TryGetValue(eventName, out list))
				return;

			CEvent e = new CEvent(this);
			foreach (Delegate handler in list.ToArray())
			{
				if (handler is EventHandlerFunction)
					((EventHandlerFunction)handler)();
				else
					((DataEventHandlerFunction)handler)(e);
			}
		}

		void Add(string eventName, Delegate handler)
		{
			List<Delegate> list;
			if (!m_listeners.TryGetValue(eventName, out list))
			{
				list = new List<Delegate>();
				m_listeners.Add(eventName, list);
			}
			list.Add(handler);
		}

		void Remove(string eventName, Delegate handler)
		{
			List<Delegate> list;
			if (m_listeners.TryGetValue(eventName, out list))
				list.Remove(handler);
		}
	}

	/// <summary>What a data listener receives: the dispatcher that raised the event.</summary>
	public class CEvent
	{
		EventDispatcher m_dispatcher;

		public CEvent(EventDispatcher dispatcher) { m_dispatcher = dispatcher; }

		public EventDispatcher dispatcher { get { return m_dispatcher; } }
	}
}
