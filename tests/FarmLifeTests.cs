/*
 * Tests the farm's life cycle on a game started through newGame: a hungry hen feeding, laying,
 * hatching and growing up, dying, and the day clock. Each test puts a chicken's hp, timers or
 * counters one step before an event, runs one or a few frames, then checks the nodes under
 * gameLayer and the analysis counts read through count.
 */
using System.Linq;
using JaltaBex;
using Microsoft.Xna.Framework;
using Xunit;

namespace MyChickenFarm.Tests
{
	public class FarmLifeTests : GameTest
	{
		public FarmLifeTests (GameFixture fixture) : base (fixture)
		{
		}

		/// <summary>
		/// Searches gameLayer depth first at the moment of the call, so a chicken that has grown
		/// into another type no longer appears in the next call.
		/// </summary>
		private static Chicken[] chickens (int type)
		{
			return all<Chicken> (mcf.gameLayer).Where (c => c.type == type).ToArray ();
		}

		private static int count (string kind, string column)
		{
			return mcf.getAnalysisData (kind, column);
		}

		[Fact]
		public void aHungryChickenWalksToGrainsNearItAndEatsThem ()
		{
			newGame ();
			mcf.isFirstRun = 0;
			Chicken hen = chickens (Chicken.T_3) [0];
			// At 60 percent of its hp the hen is hungry enough to walk to food, and one tap on the
			// ground drops the three grains checked below.
			hen.curHp = hen.totalHp * 0.6f;
			tap ("icon_feed");
			press (new Vector2 (hen.x + 30, hen.y - 20));
			release (new Vector2 (hen.x + 30, hen.y - 20));
			frames (6);
			Feed[] grains = mcf.curFeedArr.ToArray ();
			Assert.Equal (3, grains.Length);
			float hp = hen.curHp;
			foreach (Chicken c in all<Chicken> (mcf.gameLayer)) {
				// With each chicken's record at stand_duration, every chicken stops standing on
				// the next frame and chooses a new move at once. The next assert expects only the
				// hen to have taken a grain.
				c.curRecord = Chicken.stand_duration;
			}
			frames (1);
			Assert.All (all<Chicken> (mcf.gameLayer).Where (c => c != hen), c => Assert.True (c.curFeed == null && c.feedArr.Count == 0));
			until (() => grains.All (g => g.parent == null), 200);
			Assert.Empty (mcf.curFeedArr);
			Assert.True (hen.curHp > hp);
		}

		[Fact]
		public void aHenLaysAnEggWhenNotHungryAndItIsCounted ()
		{
			newGame ();
			mcf.sellProduct (Key.CHICKEN_4, 0);
			Chicken hen = chickens (Chicken.T_3) [0];
			hen.curHp = hen.totalHp * 0.4f;
			// One frame short of layEggTime, so the lay timer comes due on the very next frame. At
			// 40 percent hp that frame must lay nothing.
			hen.layEggTimeRecord = hen.layEggTime - 1;
			frames (1);
			Assert.Empty (all<Egg> (mcf.gameLayer));
			hen.curHp = hen.totalHp;
			hen.layEggTimeRecord = hen.layEggTime - 1;
			frames (1);
			Egg egg = Assert.Single (all<Egg> (mcf.gameLayer));
			Assert.False (egg.bHatch);
			Assert.InRange (egg.x - hen.x, -20, 20);
			Assert.Equal (1, count (Key.EGG, Key.CURRENT));
			Assert.Equal (1, count (Key.EGG, Key.TOTAL));
		}

		[Fact]
		public void withEnoughCockerelsAnEggHatchesIntoAChickThatGrowsUp ()
		{
			newGame ();
			for (int i = 0; i < 3; i++) {
				mcf.createChicken (JaltaBexGame.centerPos, Chicken.T_4);
			}
			Chicken hen = chickens (Chicken.T_3) [0];
			hen.walkSpeed = 50;
			hen.evolutionTime = 10;
			hen.layEggTimeRecord = hen.layEggTime - 1;
			frames (1);
			Egg egg = Assert.Single (all<Egg> (mcf.gameLayer));
			Assert.True (egg.bHatch);
			Assert.Same (egg, hen.hatchEgg);
			// An egg that will hatch is not counted in the egg total.
			Assert.Equal (0, count (Key.EGG, Key.TOTAL));
			until (() => chickens (Chicken.T_1).Length == 1, 200);
			Assert.Null (egg.parent);
			Assert.Null (hen.hatchEgg);
			Assert.Equal (1, count (Key.CHICKEN_1, Key.CURRENT));
			Chicken chick = chickens (Chicken.T_1) [0];
			chick.evolutionTime = 1;
			frames (1);
			Assert.Null (chick.parent);
			Chicken young = Assert.Single (chickens (Chicken.T_2));
			Assert.Equal (chick.position, young.position);
			Assert.Equal (0, count (Key.CHICKEN_1, Key.CURRENT));
			Assert.Equal (1, count (Key.CHICKEN_2, Key.CURRENT));
			young.evolutionTime = 1;
			frames (1);
			Assert.Empty (chickens (Chicken.T_2));
			Assert.Equal (0, count (Key.CHICKEN_2, Key.CURRENT));
			// The new game's three hens and one cockerel, the three cockerels added above and the
			// chick now grown make 8 adults.
			Assert.Equal (8, count (Key.CHICKEN_3, Key.CURRENT) + count (Key.CHICKEN_4, Key.CURRENT));
		}

		[Fact]
		public void anUnfedChickenDiesIsCountedDeadAndFadesAway ()
		{
			newGame ();
			Chicken hen = chickens (Chicken.T_3) [0];
			hen.curHp = 0;
			hen.curRecord = Chicken.stand_duration;
			frames (1);
			Assert.Equal (Chicken.STATE_DEAD, hen.curState);
			Assert.Equal (1, count (Key.CHICKEN_3, Key.DEAD));
			// Two hens are left, and the farm total of 3 is those two plus the cockerel.
			Assert.Equal (2, count (Key.CHICKEN_3, Key.CURRENT));
			Assert.Equal (3, count (Key.TOTAL, Key.CURRENT));
			hen.curRecord = 120;
			until (() => hen.parent == null, 10);
		}

		[Fact]
		public void aDayPassesEveryDayFramesAndTheInfoBarShowsIt ()
		{
			newGame ();
			// With home's 5 seconds a day, day_frames is 300, so 299 frames are already counted
			// and one more frame rolls the day over.
			mcf.frameCount = mcf.day_frames - 1;
			frames (1);
			Assert.Equal (1, mcf.day);
			Assert.Equal (0, mcf.frameCount);
			Assert.Equal ("1", mcf.infoLayer.timeTxt.text);
		}
	}
}
