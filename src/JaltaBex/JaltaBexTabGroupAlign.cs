/*
 * Where a tab group places its first tab relative to its x.
 */
namespace JaltaBex
{
	public enum JaltaBexTabGroupAlign
	{
		CENTER,
		LEFT
	}
}
