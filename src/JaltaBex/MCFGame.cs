/*
 * Runs the game on the Android platform, stores the most recently constructed instance in a static
 * field for getInstance, and on initGame sets up the game manager before starting the MCF scene.
 */
using Microsoft.Xna.Framework;

namespace JaltaBex	
{	
	public class MCFGame : JaltaBexGame
	{
		private static MCFGame instance;

		public MCFGame (Game game, JaltaBexSize designSize, JaltaBexSize windowSize, bool bFixedHeight = true, bool bOrientLandscape = true, bool bRequestFullScreen = true)
		:base(game, designSize, windowSize, JaltaBexAPIPlatform.android, bFixedHeight, bOrientLandscape, bRequestFullScreen)
		{
			instance = this;
		}
		public static MCFGame getInstance(){
			return instance;
		}
		public override void initGame ()
		{
			initGameManager ("123456", false, 0.5f);
			runGameScene (new MCF ("Content", JaltaBexFontName.COMFORTAA, "en"));			
		}
				
	}
}
