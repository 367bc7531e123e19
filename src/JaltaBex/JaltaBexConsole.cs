using System;

namespace JaltaBex
{
	public static class JaltaBexConsole
	{
		// Finalizers call this too, from the finalizer thread.
		public static void writeLine (params object[] args)
		{
			Console.WriteLine (string.Join (" ", args));
		}
	}
}
