/*
 * Builds a plain event of the given type, with no data or target.
 */
namespace JaltaBex
{
	public static class JaltaBexEventManager
	{
		public static JaltaBexEvent getEvent (string type)
		{
			return new JaltaBexEvent (type);
		}
	}
}
