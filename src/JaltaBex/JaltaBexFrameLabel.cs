/*
 * Label of the frame series a movie clip plays when none is named.
 */
namespace JaltaBex
{
	public static class JaltaBexFrameLabel
	{
		public const string DEFAULT = "default";
	}
}
