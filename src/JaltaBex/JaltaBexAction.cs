/*
 * Runs timed changes on one node: a leaf reads the node's value when it starts and moves it each
 * step toward an absolute target, while sequence, group and repeatForever start their children and
 * pass time on to them. start must come before step, and the run state sits in the action object,
 * so one instance serves one node at a time. step hands back unused time, so a sequence can give
 * it to the next child in the same call.
 */
using System;

namespace JaltaBex
{
	// A change of a node over time: a tween to an absolute value, a wait, or a sequence, group or endless repeat of others.
	public class JaltaBexAction
	{
		internal Action onComplete;

		private readonly double duration;
		private readonly float to;
		private readonly Func<JaltaBexNode, float> get;
		private readonly Action<JaltaBexNode, float> set;
		private readonly string ease;
		private readonly JaltaBexAction[] actions;
		private readonly bool parallel;
		private readonly bool forever;

		private JaltaBexNode target;
		private float from;
		private double elapsed;
		private int index;
		private bool[] finished;

		private JaltaBexAction (double duration, float to, Func<JaltaBexNode, float> get, Action<JaltaBexNode, float> set, string ease = null)
		{
			this.duration = duration;
			this.to = to;
			this.get = get;
			this.set = set;
			this.ease = ease;
		}

		private JaltaBexAction (JaltaBexAction[] actions, bool parallel, bool forever)
		{
			this.actions = actions;
			this.parallel = parallel;
			this.forever = forever;
		}

		public static JaltaBexAction scale (float to, double dur, string ease = null)
		{
			return new JaltaBexAction (dur, to, n => n.scaleX, (n, v) => n.setScale (v), ease);
		}

		public static JaltaBexAction fadeAlpha (float to, double dur)
		{
			return new JaltaBexAction (dur, to, n => n.alpha, (n, v) => n.alpha = v);
		}

		internal static JaltaBexAction moveX (float to, double dur)
		{
			return new JaltaBexAction (dur, to, n => n.x, (n, v) => n.x = v);
		}

		public static JaltaBexAction moveY (float to, double dur)
		{
			return new JaltaBexAction (dur, to, n => n.y, (n, v) => n.y = v);
		}

		// To an absolute angle, in radians.
		public static JaltaBexAction rotate (float to, double dur)
		{
			return new JaltaBexAction (dur, to, n => n.rotation, (n, v) => n.rotation = v);
		}

		// Waits dur seconds.
		public static JaltaBexAction customAction (float dur)
		{
			return new JaltaBexAction (dur, 0, null, null);
		}

		public static JaltaBexAction sequence (params JaltaBexAction[] actions)
		{
			return new JaltaBexAction (actions, false, false);
		}

		public static JaltaBexAction group (params JaltaBexAction[] actions)
		{
			return new JaltaBexAction (actions, true, false);
		}

		public static JaltaBexAction repeatForever (JaltaBexAction action)
		{
			return new JaltaBexAction (new JaltaBexAction[] { action }, false, true);
		}

		internal void start (JaltaBexNode node)
		{
			target = node;
			elapsed = 0;
			index = 0;
			if (get != null) {
				// Read at start, not when built, so a later child of a sequence begins where the
				// earlier ones left the node.
				from = get (node);
			}
			if (parallel) {
				finished = new bool[actions.Length];
				foreach (JaltaBexAction action in actions) {
					action.start (node);
				}
			} else if (actions != null && actions.Length > 0) {
				actions [0].start (node);
			}
		}

		// Advances dt seconds; returns the time left over once the action has ended, or -1 while it runs.
		internal double step (double dt)
		{
			if (actions == null) {
				elapsed += dt;
				// Duration 0.5 stepped by 0.3 twice: t = 0.6 and -1 is returned, then t = 1 and
				// 0.1 is left over; a duration of zero gives t = 1 at once.
				double t = duration > 0 ? Math.Min (1, elapsed / duration) : 1;
				if (set != null) {
					// Any ease other than easeOutBack, null included, is linear.
					set (target, from + (to - from) * (float)(ease == "easeOutBack" ? easeOutBack (t) : t));
				}
				return elapsed >= duration ? elapsed - duration : -1;
			}
			if (parallel) {
				double left = dt;
				bool all = true;
				for (int i = 0; i < actions.Length; i++) {
					if (!finished [i]) {
						double rest = actions [i].step (dt);
						// Only children that end in this call lower left, so the group returns the
						// least leftover among its last finishers.
						finished [i] = rest >= 0;
						all &= finished [i];
						left = Math.Min (left, rest);
					}
				}
				return all ? left : -1;
			}
			while (actions.Length > 0) {
				double rest = actions [index].step (dt);
				if (rest < 0) {
					return -1;
				}
				index++;
				if (index == actions.Length) {
					if (!forever) {
						return rest;
					}
					index = 0;
					// A last child that used none of its time, as a zero-length one does, makes
					// the cycle restart and wait for the next step, so children that take no time
					// cannot loop here forever.
					if (rest == dt) {
						actions [index].start (target);
						return -1;
					}
				}
				actions [index].start (target);
				dt = rest;
			}
			// Reached only with no children: an empty sequence ends at once with all of dt.
			return forever ? -1 : dt;
		}

		private static double easeOutBack (double t)
		{
			const double c1 = 1.70158, c3 = c1 + 1;
			// Goes from 0 to 1 but overshoots first: t = 0.8 gives about 1.046.
			return 1 + c3 * Math.Pow (t - 1, 3) + c1 * Math.Pow (t - 1, 2);
		}
	}
}
