using System;
using System.Collections.Generic;

namespace PelviRio
{
	/// <summary>
	/// Sends game events to the listeners registered for their type. One shared instance,
	/// created on first use.
	/// </summary>
	public class CitrusEventManager
	{
		public delegate void EventDelegate<T>(T e) where T : CitrusGameEvent;

		/// <summary>
		/// One registration: the delegate the caller passed (used to find it again on removal)
		/// and the call that hands it a raised event.
		/// </summary>
		private class Listener
		{
			public Delegate original;
			public Action<CitrusGameEvent> invoke;
			public bool once;
		}

		private static CitrusEventManager _instance;

		public static CitrusEventManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new CitrusEventManager();
				}
				return _instance;
			}
		}

		private readonly Dictionary<Type, List<Listener>> listeners = new Dictionary<Type, List<Listener>>();

		/// <summary>
		/// Registers del for events of type T. A delegate already registered for T (same method
		/// on the same object) is not added a second time, so a handler runs once per event.
		/// With once set, the listener is removed after the first event it receives.
		/// </summary>
		public void AddListener<T>(EventDelegate<T> del, bool once = false) where T : CitrusGameEvent
		{
			if (del == null)
			{
				throw new ArgumentNullException("del");
			}
			List<Listener> list;
			if (!listeners.TryGetValue(typeof(T), out list))
			{
				list = new List<Listener>();
				listeners.Add(typeof(T), list);
			}
			if (IndexOf(list, del) >= 0)
			{
				return;
			}
			Listener listener = new Listener();
			listener.original = del;
			listener.invoke = e => del((T)e);
			listener.once = once;
			list.Add(listener);
		}

		/// <summary>
		/// Removes del from the listeners of T. Removing a delegate that is not registered does
		/// nothing.
		/// </summary>
		public void RemoveListener<T>(EventDelegate<T> del) where T : CitrusGameEvent
		{
			if (del == null)
			{
				return;
			}
			List<Listener> list;
			if (!listeners.TryGetValue(typeof(T), out list))
			{
				return;
			}
			int index = IndexOf(list, del);
			if (index >= 0)
			{
				list.RemoveAt(index);
			}
		}

		/// <summary>
		/// Calls the listeners registered for the type of e, in the order they were added. The
		/// loop runs over a copy, so listeners may add or remove listeners while it runs: one
		/// added during the raise waits for the next event, one removed before its turn is
		/// skipped.
		/// </summary>
		public void Raise<T>(T e) where T : CitrusGameEvent
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}
			List<Listener> list;
			if (!listeners.TryGetValue(e.GetType(), out list) || list.Count == 0)
			{
				return;
			}
			Listener[] copy = list.ToArray();
			for (int i = 0; i < copy.Length; ++i)
			{
				Listener listener = copy[i];
				if (!list.Contains(listener))
				{
					continue;
				}
				if (listener.once)
				{
					list.Remove(listener);
				}
				listener.invoke(e);
			}
		}

		private static int IndexOf(List<Listener> list, Delegate del)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i].original.Equals(del))
				{
					return i;
				}
			}
			return -1;
		}
	}
}
