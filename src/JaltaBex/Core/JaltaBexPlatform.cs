/*
 * Names the two platforms a game can report through its platform info.
 */
namespace JaltaBex.Core
{
	public enum JaltaBexPlatform
	{
		JaltaBexPlatformAndroid,
		JaltaBexPlatformDesktop
	}
}
