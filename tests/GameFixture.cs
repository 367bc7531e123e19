using System;
using System.IO;
using System.Linq;
using JaltaBex;
using JaltaBex.Core;
using Microsoft.Xna.Framework;
using MyChickenFarm;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace MyChickenFarm.Tests
{
	// Creates the game once, on the thread every test runs on (OpenGL needs that), with saved data in a temporary folder.
	public class GameFixture : IDisposable
	{
		public readonly Game1 game;
		public readonly StringWriter log = new StringWriter ();

		public GameFixture ()
		{
			// This is set before the game exists, so its save files land in a fresh folder and a
			// run never sees an earlier run's farm.
			Environment.SetEnvironmentVariable ("XDG_DATA_HOME", Directory.CreateTempSubdirectory ("mcf").FullName);
			// Captures all console output, including the stubs' log lines, for logged(). It is
			// synchronized so writes from any thread share one buffer.
			Console.SetOut (TextWriter.Synchronized (log));
			game = new Game1 ();
			// MonoGame sleeps between frames when its window is not focused; zero keeps test
			// frames fast.
			game.InactiveSleepTime = TimeSpan.Zero;
			// Runs one frame so the scene and MCF.current exist before any test.
			game.RunOneFrame ();
		}

		public void Dispose ()
		{
			game.Dispose ();
		}
	}

	/// <summary>
	/// Every GameTest shares this one fixture, so the tests share the game and its static state.
	/// </summary>
	[CollectionDefinition ("game")]
	public class GameCollection : ICollectionFixture<GameFixture>
	{
	}

	// Drives the game as a player does: finds the real nodes by name and touches them.
	[Collection ("game")]
	public abstract class GameTest
	{
		protected readonly GameFixture fixture;

		protected GameTest (GameFixture fixture)
		{
			this.fixture = fixture;
		}

		protected static MCF mcf {
			get { return MCF.current; }
		}

		// n frames at the game's 60 Hz; only the last is drawn, to keep the tests quick.
		// The clock is reset first, or MonoGame catches up on the time the test took with extra updates.
		protected void frames (int n)
		{
			for (int i = 0; i < n; i++) {
				if (i < n - 1) {
					// SuppressDraw skips only the next Draw, so it has to be asked for again every
					// frame.
					fixture.game.SuppressDraw ();
				}
				fixture.game.ResetElapsedTime ();
				fixture.game.RunOneFrame ();
			}
		}

		// Steps the game until cond holds; fails after max frames. They are not drawn, as drawing costs most.
		protected void until (Func<bool> cond, int max = 600)
		{
			// cond is checked before each frame, so if it already holds no frame runs.
			for (int i = 0; !cond (); i++) {
				Assert.True (i < max, "the game never got there");
				// frames(1) on its own would draw its single frame.
				fixture.game.SuppressDraw ();
				frames (1);
			}
		}

		protected static T find<T> (string name = null, JaltaBexNode root = null) where T : JaltaBexNode
		{
			return all<T> (root ?? mcf.uiLayer).FirstOrDefault (n => name == null || n.name == name);
		}

		protected static System.Collections.Generic.IEnumerable<T> all<T> (JaltaBexNode root) where T : JaltaBexNode
		{
			// Copies each child list first, so callers may remove nodes while iterating.
			foreach (JaltaBexNode child in root.nodes.ToArray ()) {
				if (child is T) {
					yield return (T)child;
				}
				foreach (T n in all<T> (child)) {
					yield return n;
				}
			}
		}

		protected static Vector2 centre (JaltaBexNode node)
		{
			// The offset from the anchor to the middle, in local units. For example, anchor (0.5,
			// 1) and size (100, 40) give (0, -20).
			return node.localToWorld ((new Vector2 (0.5f, 0.5f) - node.anchor) * node.size);
		}

		protected void press (Vector2 pos)
		{
			mcf.touchBegan (pos);
			frames (1);
		}

		protected void release (Vector2 pos)
		{
			mcf.touchEnded (pos);
			frames (1);
		}

		// A press and release at the node's centre, as a finger does.
		protected void tap (JaltaBexNode node)
		{
			Vector2 pos = centre (node);
			press (pos);
			release (pos);
		}

		protected void tap (string name)
		{
			JaltaBexNode node = find<JaltaBexNode> (name);
			Assert.NotNull (node);
			tap (node);
		}

		protected bool tipShown (string key)
		{
			string text = JaltaBexLocalizedString.getString (key);
			return all<JaltaBexText> (mcf.overlay).Any (t => t.text == text);
		}

		private int logStart;

		// Printed since the test's home ().
		protected bool logged (string text)
		{
			// Only output since home() counts, so lines from earlier tests cannot match.
			return fixture.log.ToString ().Substring (logStart).Contains (text);
		}

		// Back to the start screen with nothing on the farm, the shipped formations and no toast, as a first start leaves it.
		protected void home ()
		{
			// The game and its statics outlive each test, so everything a test may change is set
			// back here.
			MCF.isProVersion = false;
			MCF.time_per_day = 5;
			mcf.setDayFrames ();
			Chicken.setTime ();
			mcf.gameLevel = 1;
			mcf.maxLevel = 1;
			mcf.starCount = 0;
			mcf.isGameStart = false;
			mcf.isPause = false;
			mcf.isFeeding = false;
			// ToArray, because removeFromParent changes children during the loop.
			foreach (JaltaBexNode node in mcf.gameLayer.children.ToArray ()) {
				if (node is Chicken || node is Egg || node is Feed || node is Car || node is SuperChicken) {
					node.removeFromParent ();
				}
			}
			mcf.curFeedArr.Clear ();
			mcf.feedMachineArr.Clear ();
			mcf.baseChickenArr.Clear ();
			mcf.removeAllUIs ();
			mcf.firstRunLayer = null;
			mcf.overlay.removeAllChildren ();
			mcf.gameObjsData = null;
			mcf.formationDict = JaltaBexJSON.getTObjectFromFile<System.Collections.Generic.List<System.Collections.Generic.List<int>>> ("FormationModule.json");
			mcf.showStartLayer ();
			frames (1);
			logStart = fixture.log.ToString ().Length;
		}

		// A new game started from the start screen's play button.
		protected void newGame ()
		{
			home ();
			tap ("startBtn");
			// This holds only if no saved game was found; otherwise play opens the
			// restart-or-resume dialog instead.
			Assert.True (mcf.isGameStart);
			frames (10);
		}
	}
}
