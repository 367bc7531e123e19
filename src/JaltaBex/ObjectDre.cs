namespace JaltaBex
{
	// The way a chicken faces; (int)dre - 1 is its x step.
	public enum ObjectDre
	{
		/// <summary>
		/// left is 0, so (int)dre - 1 steps x by -1; right steps by +1.
		/// </summary>
		left,
		none,
		right
	}
}
