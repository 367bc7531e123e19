/*
 * Holds the game's platform, set once by the constructor; nothing outside the class can change it.
 */
namespace JaltaBex.Core
{
	public class JaltaBexPlatformInfo
	{
		public JaltaBexPlatform platform { get; private set; }

		public JaltaBexPlatformInfo (JaltaBexPlatform platform)
		{
			this.platform = platform;
		}
	}
}
