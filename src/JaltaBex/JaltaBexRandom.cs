/*
 * Wraps one shared Random for integers and floats in a range.
 */
using System;

namespace JaltaBex
{
	public static class JaltaBexRandom
	{
		private static readonly Random rnd = new Random ();

		// max is exclusive.
		public static int getRandomInt (int min, int max)
		{
			return rnd.Next (min, max);
		}

		public static float getRandomNum (float min, float max)
		{
			// Scales a draw in [0, 1) into the range: min 2, max 4 and a draw of 0.25 give 2.5.
			return min + (float)rnd.NextDouble () * (max - min);
		}

		public static float random ()
		{
			return (float)rnd.NextDouble ();
		}
	}
}
