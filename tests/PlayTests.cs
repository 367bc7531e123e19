/*
 * Plays whole runs of the game through its UI: saving a farm and resuming or restarting it on the
 * next start, feed mode and its refusals, pause, both ways a game ends, the start screen's service
 * buttons and reward videos. Services that have no platform behind them are checked through the
 * lines they print, read with logged. The saved-farm tests snapshot the farm as sorted position
 * strings from farm, save, build the scene again, and compare.
 */
using System.Collections.Generic;
using System.Linq;
using JaltaBex;
using JaltaBex.Platform;
using Microsoft.Xna.Framework;
using Xunit;

namespace MyChickenFarm.Tests
{
	public class PlayTests : GameTest
	{
		public PlayTests (GameFixture fixture) : base (fixture)
		{
		}

		// Closes the game as Game1.OnExiting does, then starts the next run's scene as MCFGame.initGame does.
		private void closeAndStartAgain ()
		{
			// The save runs before the new MCF replaces the scene, because the resume test expects
			// the next scene to load what was saved. The frame lets the new scene build its start
			// screen.
			MCFGame.getInstance ().saveGameData ();
			MCFGame.getInstance ().runGameScene (new MCF ("Content", JaltaBexFontName.COMFORTAA, "en"));
			frames (1);
		}

		// Where each T stands on the farm (and a chicken's kind), in a fixed order.
		private static List<string> farm<T> () where T : JaltaBexNode
		{
			// Positions are cut to whole pixels and the strings are sorted, so the comparison
			// ignores node order and sub-pixel drift. A hen at (120.7, 640.2) gives "3@120,640".
			return all<T> (mcf.gameLayer).Select (n => (n is Chicken ? (n as Chicken).type + "@" : "") + (int)n.x + "," + (int)n.y).OrderBy (s => s).ToList ();
		}

		/// <summary>
		/// Snapshots taken by playASavedFarm and compared by the test that calls it.
		/// </summary>
		private List<string> chickens, eggs, flowers;
		private Dictionary<string, int> analysis;

		// A farm with other gold, day, grains and an egg, closed and started again: play shows the restart-or-resume dialog.
		private void playASavedFarm ()
		{
			newGame ();
			mcf.gold = 321;
			mcf.day = 7;
			// Drops one set of three grains, taking feed from 1000 to the 997 that the resume test
			// expects.
			mcf.feedChicken (new Vector2 (100, 700), false);
			mcf.layEggs (all<Chicken> (mcf.gameLayer).First (c => c.type == Chicken.T_3));
			Chicken cockerel = all<Chicken> (mcf.gameLayer).First (c => c.type == Chicken.T_4);
			// The snapshot is taken with the cockerel on MCF.minY, the value it is expected to
			// have once loaded.
			cockerel.y = MCF.minY;
			chickens = farm<Chicken> ();
			// One that walked up to a grain dropped on the edge comes back on the edge.
			cockerel.y = MCF.minY - 5;
			eggs = farm<Egg> ();
			flowers = farm<Flower> ();
			analysis = new Dictionary<string, int> (mcf.analysisDict);
			closeAndStartAgain ();
			tap ("startBtn");
			// With a saved game, play first asks whether to resume or restart, and the game does
			// not start yet.
			Assert.NotNull (find<UIDialog> ());
			Assert.False (mcf.isGameStart);
		}

		[Fact]
		public void okOnTheNextStartResumesTheSavedFarm ()
		{
			playASavedFarm ();
			tap ("ok");
			Assert.True (mcf.isGameStart);
			Assert.Null (find<UIDialog> ());
			Assert.Null (find<UIStartLayer> ());
			Assert.Equal (7, mcf.day);
			Assert.Equal (321, mcf.gold);
			Assert.Equal (997, mcf.feed);
			Assert.Equal (3, mcf.curFeedArr.Count);
			Assert.Equal (chickens, farm<Chicken> ());
			Assert.Single (eggs);
			Assert.Equal (eggs, farm<Egg> ());
			Assert.Equal (flowers, farm<Flower> ());
			// Even the analysis counts come back exactly as they were saved.
			Assert.Equal (analysis, mcf.analysisDict);
		}

		[Fact]
		public void restartOnTheNextStartStartsANewFarm ()
		{
			playASavedFarm ();
			tap ("restart");
			Assert.True (mcf.isGameStart);
			Assert.Null (find<UIDialog> ());
			Assert.Equal (0, mcf.day);
			// Restart ignores the save and gives the new-game values: 200 gold, 1000 feed, three
			// hens and one cockerel, and an egg total of zero.
			Assert.Equal (200, mcf.gold);
			Assert.Equal (1000, mcf.feed);
			Assert.Empty (mcf.curFeedArr);
			Assert.Equal (new[] { 3, 3, 3, 4 }, all<Chicken> (mcf.gameLayer).Select (c => c.type).OrderBy (t => t));
			Assert.Empty (all<Egg> (mcf.gameLayer));
			Assert.Equal (0, mcf.getAnalysisData (Key.EGG, Key.TOTAL));
		}

		[Fact]
		public void feedModeDropsGrainsWhereTheGroundIsTouched ()
		{
			newGame ();
			// With isFirstRun at 1, feed mode shows the first-run feed note. The first grains
			// dropped remove it for good, as the reopening at the end checks.
			mcf.isFirstRun = 1;
			tap ("icon_feed");
			Assert.True (mcf.isFeeding);
			Assert.False (mcf.ctrlLayer.isVisible);
			Assert.True (mcf.feedLayer.isVisible);
			string note = JaltaBexLocalizedString.getString ("firstRunFeedNote");
			Assert.Contains (all<JaltaBexText> (mcf.firstRunLayer), t => t.text == note);
			press (new Vector2 (300, 500));
			// One press drops three grains for three feed.
			Assert.Equal (997, mcf.feed);
			Assert.Equal (3, all<Feed> (mcf.gameLayer).Count ());
			Assert.Null (mcf.firstRunLayer);
			Assert.True (tipShown ("goodJob"));
			// The finger moved and lifted elsewhere drops a second set, which gives 994 feed and
			// six grains.
			mcf.touchMoved (new Vector2 (400, 520));
			frames (1);
			release (new Vector2 (400, 520));
			Assert.Equal (994, mcf.feed);
			Assert.Equal (6, mcf.curFeedArr.Count);
			tap ("icon_feed_close");
			Assert.False (mcf.isFeeding);
			Assert.False (mcf.feedLayer.isVisible);
			Assert.True (mcf.ctrlLayer.isVisible);
			tap ("icon_feed");
			Assert.True (mcf.isFeeding);
			Assert.Null (mcf.firstRunLayer);
		}

		[Fact]
		public void feedingIsRefusedWithNoFeedAFullGroundOrOnTheHill ()
		{
			newGame ();
			mcf.isFirstRun = 0;
			mcf.feed = 0;
			tap ("icon_feed");
			Assert.True (tipShown ("noFeed"));
			Assert.False (mcf.isFeeding);
			Assert.True (mcf.ctrlLayer.isVisible);
			mcf.feed = 1000;
			tap ("icon_feed");
			// A press above MCF.minY, on the hill, drops nothing and costs nothing.
			press (new Vector2 (500, MCF.minY - 20));
			Assert.Equal (1000, mcf.feed);
			// With feeded at maxFeed, the ground counts as full.
			mcf.feeded = mcf.maxFeed;
			press (new Vector2 (500, 500));
			Assert.True (tipShown ("feedEnough"));
			Assert.Equal (1000, mcf.feed);
			Assert.Empty (mcf.curFeedArr);
			mcf.feeded = 0;
			mcf.feed = 2;
			// With only 2 feed left, a press drops 2 grains instead of three and leaves none.
			press (new Vector2 (500, 500));
			Assert.Equal (0, mcf.feed);
			Assert.Equal (2, mcf.curFeedArr.Count);
		}

		[Fact]
		public void pauseStopsEveryAnimalAndPlayResumesThem ()
		{
			newGame ();
			Car car = mcf.createCar (JaltaBexGame.centerPos, 1, 1);
			// A car and a super chicken join the chickens, so pause is checked on each kind of
			// animal.
			mcf.createSuperChicken (Vector2.Zero, SuperChicken.DRE_LEFT, 2);
			frames (1);
			tap ("pauseBtn");
			Assert.True (mcf.isPause);
			Assert.NotNull (find<UIPause> ());
			Assert.All (all<Chicken> (mcf.gameLayer), c => Assert.True (c.isPaused));
			Assert.True (car.isPaused && mcf.baseChickenArr.Single ().isPaused);
			float carX = car.x;
			int frame = mcf.frameCount;
			// frameCount does not advance while paused, so no day passes.
			frames (5);
			Assert.Equal (carX, car.x);
			Assert.Equal (frame, mcf.frameCount);
			tap ("play");
			Assert.False (mcf.isPause);
			Assert.Null (find<UIPause> ());
			Assert.All (all<Chicken> (mcf.gameLayer), c => Assert.False (c.isPaused));
			Assert.False (car.isPaused || mcf.baseChickenArr.Single ().isPaused);
			frames (2);
			Assert.NotEqual (carX, car.x);
		}

		private JaltaBexText gameOverText (string text)
		{
			// Finds a text by its content in the game-over panel, or null when there is none.
			return all<JaltaBexText> (find<UIGameOver> ()).FirstOrDefault (t => t.text == text);
		}

		[Fact]
		public void dayThreeHundredSixtyFiveEndsTheGameWithRevenueAndRank ()
		{
			newGame ();
			mcf.gold = 1234;
			mcf.day = 365;
			// The end at day 365 comes within 60 frames. The 15 frames after it let the panel fill
			// its texts.
			until (() => find<UIGameOver> () != null, 60);
			frames (15);
			// The animals left are sold when the game ends: three hens and one cockerel at
			// getChickenPrice.
			int sold = 3 * GameManager.getInstance ().getChickenPrice (Chicken.T_3) + GameManager.getInstance ().getChickenPrice (Chicken.T_4);
			Assert.Equal (1234 + sold, mcf.gold);
			Assert.False (mcf.isGameStart);
			// An ended game leaves no saved game to resume.
			Assert.False (mcf.checkLastSaveGame ());
			Assert.NotNull (gameOverText (mcf.gold + "G"));
			// The rank line is the localized yourBeyond text with its 80 replaced by the gold
			// divided by 100 in integer division.
			Assert.NotNull (gameOverText (JaltaBexLocalizedString.getString ("yourBeyond").Replace ("80", "" + mcf.gold / 100)));
			tap ("icon_rank");
			Assert.True (logged ("JaltaBexGameCenterManager.showLeadboard"));
			tap ("share");
			Assert.True (logged ("JaltaBexShareManager.showScreenShotShareUI"));
			tap ("icon_home");
			Assert.Null (find<UIGameOver> ());
			Assert.NotNull (find<UIStartLayer> ());
		}

		[Fact]
		public void allChickensDeadAndUnderFiveGoldEndsTheGameAndRestartStartsAnew ()
		{
			newGame ();
			foreach (Chicken c in all<Chicken> (mcf.gameLayer)) {
				c.curHp = 0;
				c.curRecord = Chicken.stand_duration;
			}
			frames (1);
			// One frame later all four chickens are dead and the live total is zero.
			Assert.Equal (0, mcf.getAnalysisData (Key.TOTAL, Key.CURRENT));
			mcf.gold = 5;
			// frameCount is set to 59 before each pair of frames, so both tries start from the
			// same point of the clock. 5 gold keeps the game going and 4 ends it.
			mcf.frameCount = 59;
			frames (2);
			Assert.Null (find<UIGameOver> ());
			mcf.gold = 4;
			mcf.frameCount = 59;
			frames (2);
			Assert.NotNull (find<UIGameOver> ());
			frames (15);
			Assert.NotNull (gameOverText ("4G"));
			// With 4 gold, the rank line expects 1 in place of its 80.
			Assert.NotNull (gameOverText (JaltaBexLocalizedString.getString ("yourBeyond").Replace ("80", "1")));
			tap ("restart");
			Assert.Null (find<UIGameOver> ());
			Assert.True (mcf.isGameStart);
			Assert.Equal (200, mcf.gold);
			// Restart gives a new farm of four standing chickens and 200 gold.
			Assert.Equal (4, all<Chicken> (mcf.gameLayer).Count (c => c.curState == Chicken.STATE_STAND));
		}

		[Fact]
		public void theStartScreensRoundButtonsReachTheirServices ()
		{
			home ();
			tap ("icon_more");
			// Each button's service only prints its name here, and logged reads the text printed
			// since home.
			Assert.True (logged ("JaltaBexGameManager.showAllGames"));
			tap ("icon_rank");
			Assert.True (logged ("JaltaBexGameCenterManager.showLeadboard"));
			tap ("icon_rate");
			Assert.True (logged ("JaltaBexRateManager.showRateAlert"));
			tap ("icon_share");
			Assert.True (logged ("JaltaBexShareManager.showScreenShotShareUI"));
			Assert.NotNull (find<UIStartLayer> ());
		}

		[Fact]
		public void aFailedRewardVideoIsTriedAgainAndOnlyAWatchedOneGivesAStar ()
		{
			newGame ();
			int stars = mcf.starCount;
			// The timers' clock skips initControl's 5 s wait, then the 60 s retry after ERROR: 3900 frames saved.
			JaltaBexTime.update (5);
			frames (1);
			Assert.True (logged ("JaltaBexAdManager.showRewardVideoAds ERROR"));
			// The number of pieces after the split is one more than the number of failed loads
			// printed. Only its growth is used.
			int tries = fixture.log.ToString ().Split ("load Reward ad:False").Length;
			JaltaBexTime.update (60);
			frames (1);
			Assert.True (fixture.log.ToString ().Split ("load Reward ad:False").Length > tries);
			// A failed video gives no star and shows neither the videoReward button nor a star
			// node.
			Assert.Equal (stars, mcf.starCount);
			Assert.Null (find<JaltaBexNode> ("videoReward"));
			Assert.Null (find<JaltaBexNode> ("star"));

			// A video that the load routine showed and that was watched gives a star.
			JaltaBexRewardVideoEvent watched = new JaltaBexRewardVideoEvent ();
			watched.setData (JaltaBexRewardVideoState.COMPLETE);
			// The COMPLETE state passed to the control bar's callback is enough for the star to
			// arrive within 60 frames.
			mcf.ctrlLayer.onVideoRewardCallBack (watched);
			until (() => mcf.starCount == stars + 1, 60);
		}
	}
}
