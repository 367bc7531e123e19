/*
 * Each test drives the game through the fixture from GameTest. One calls home() and checks the
 * start layer's buttons, logo, visibility and music. The other calls newGame() and checks the
 * starting farm's chickens, gold, feed, flowers and layers.
 */
using System.Linq;
using JaltaBex;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace MyChickenFarm.Tests
{
	public class StartTests : GameTest
	{
		public StartTests (GameFixture fixture) : base (fixture)
		{
		}

		[Fact]
		public void theStartScreenShowsPlaySixButtonsAndPlaysMusic ()
		{
			home ();
			UIStartLayer start = find<UIStartLayer> ();
			Assert.NotNull (start);
			Assert.NotNull (find<JaltaBexButton> ("startBtn", start));
			foreach (string name in start.btnNameArr) {
				Assert.NotNull (find<JaltaBexButton> (name, start));
			}
			Assert.NotNull (find<JaltaBexSprite> ("logo", start));
			start.showLayer ();
			Assert.True (start.isVisible);
			Assert.Equal (SoundState.Playing, JaltaBexAudioManager.getInstance ().music.State);
		}

		[Fact]
		public void playWithNoSavedGameStartsAFarm ()
		{
			newGame ();
			Chicken[] chickens = all<Chicken> (mcf.gameLayer).ToArray ();
			// Sorting makes the check independent of spawn order: there must be exactly three
			// chickens of type 3 and one of type 4.
			Assert.Equal (new[] { 3, 3, 3, 4 }, chickens.Select (c => c.type).OrderBy (t => t));
			Assert.Equal (200, mcf.gold);
			Assert.Equal (1000, mcf.feed);
			Assert.Equal (12, all<Flower> (mcf.gameLayer).Count ());
			Assert.True (mcf.infoLayer.isVisible && mcf.ctrlLayer.isVisible);
			// Once play begins, the start layer can no longer be found.
			Assert.Null (find<UIStartLayer> ());
		}
	}
}
