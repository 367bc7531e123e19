using System;
using System.Collections.Generic;

namespace JaltaBex
{
	public static class JaltaBexTime
	{
		private static double now;

		private static readonly List<Tuple<double, Action>> timers = new List<Tuple<double, Action>> ();

		// Calls cb once, on the game thread, after sec seconds of game time.
		public static void setTimeout (Action cb, float sec)
		{
			timers.Add (Tuple.Create (now + sec, cb));
		}

		internal static void update (double dt)
		{
			now += dt;
			foreach (Tuple<double, Action> timer in timers.ToArray ()) {
				if (timer.Item1 <= now) {
					timers.Remove (timer);
					timer.Item2 ();
				}
			}
		}
	}
}
