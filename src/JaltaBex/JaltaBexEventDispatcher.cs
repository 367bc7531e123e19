/*
 * Keeps a list of handlers for each event type and calls them in the order they were added when an
 * event of that type is dispatched.
 */
using System;
using System.Collections.Generic;

namespace JaltaBex
{
	public class JaltaBexEventDispatcher
	{
		public string name { get; set; }

		private readonly Dictionary<string, List<Action<JaltaBexEvent>>> listeners = new Dictionary<string, List<Action<JaltaBexEvent>>> ();

		public void addEventListener (string type, Action<JaltaBexEvent> handler)
		{
			if (!listeners.ContainsKey (type)) {
				listeners [type] = new List<Action<JaltaBexEvent>> ();
			}
			listeners [type].Add (handler);
		}

		internal void dispatchEvent (JaltaBexEvent e)
		{
			// An event given a target beforehand keeps it, so a scroll layer can report an item as
			// target while dispatching from itself.
			if (e.target == null) {
				e.setEventDispatcher (this);
			}
			List<Action<JaltaBexEvent>> handlers;
			if (listeners.TryGetValue (e.type, out handlers)) {
				// Iterates a copy, so a handler may add listeners during dispatch; one added to
				// this type is first called on the next dispatch.
				foreach (Action<JaltaBexEvent> handler in handlers.ToArray ()) {
					handler (e);
				}
			}
		}
	}
}
