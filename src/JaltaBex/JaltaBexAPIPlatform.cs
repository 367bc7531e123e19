/*
 * Passed to the game constructor; any value but android makes the game count as desktop.
 */
namespace JaltaBex
{
	public enum JaltaBexAPIPlatform
	{
		android,
		desktop
	}
}
