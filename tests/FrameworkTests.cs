/*
 * Checks the JaltaBex rules that the game's tests rely on: tap hit-testing through scaled, hidden
 * and touch-disabled nodes, timed actions with callbacks, pausing, removal during an update,
 * scroll lists, tab groups and localized strings. Most tests build their nodes on a fresh layer
 * from newLayer and remove it at the end, because the fixture's game scene is shared by every
 * test.
 */
using System.Collections.Generic;
using System.Linq;
using JaltaBex;
using Microsoft.Xna.Framework;
using Xunit;

namespace MyChickenFarm.Tests
{
	// The rules of the framework that the jobs rest on.
	public class FrameworkTests : GameTest
	{
		public FrameworkTests (GameFixture fixture) : base (fixture)
		{
		}

		/// <summary>
		/// Resets to the start screen, then adds an empty UI layer at (100, 680) on top of it, so
		/// the layer's local coordinates reach the screen through that offset.
		/// </summary>
		private JaltaBexUILayer newLayer ()
		{
			home ();
			JaltaBexUILayer layer = new JaltaBexUILayer ();
			mcf.addUIObject (layer);
			layer.setPosition (new Vector2 (100, 680));
			return layer;
		}

		[Fact]
		public void aTapHitsTheTopmostVisibleTouchEnabledNodeThroughAScaledLayer ()
		{
			JaltaBexUILayer layer = newLayer ();
			layer.setScale (1.5f);
			JaltaBexButton below = new JaltaBexButton ("button_2_1", null, null);
			JaltaBexButton above = new JaltaBexButton ("button_1", "icon_play", null);
			layer.addChild (below);
			layer.addChild (above);
			above.x = 40;
			above.setScale (0.25f);
			List<string> taps = new List<string> ();
			below.addEventListener ("touch_ended", e => taps.Add ("below"));
			above.addEventListener ("touch_ended", e => taps.Add (e.target.name ?? "above"));
			List<string> sceneTouches = new List<string> ();
			mcf.addEventListener ("touch", e => sceneTouches.Add (e.type));

			// Screen x of above's right edge. The layer starts at x 100 and scales by 1.5, and
			// above sits at local x 40 at a quarter of its width, half of which lies right of its
			// x. One pixel inside this edge hits above, and one pixel outside falls through to
			// below.
			float edge = 100 + 1.5f * (40 + 0.25f * above.width / 2);
			tap (above);
			press (new Vector2 (edge - 1, 680));
			release (new Vector2 (edge - 1, 680));
			press (new Vector2 (edge + 1, 680));
			release (new Vector2 (edge + 1, 680));
			Assert.Equal (new[] { "above", "above", "below" }, taps);

			above.isTouchEnabled = false;
			// A touch-disabled button lets the tap fall to below. Next, a hidden layer passes over
			// both buttons, so that tap reaches only the scene's touch listener, as the single
			// scene touch shows.
			tap (above);
			above.isTouchEnabled = true;
			layer.isVisible = false;
			tap (above);
			Assert.Equal (new[] { "above", "above", "below", "below" }, taps);
			Assert.Single (sceneTouches);

			layer.isVisible = true;
			press (centre (above));
			// Pressed on above but released far from it, so no touch_ended listener fires.
			release (new Vector2 (10, 10));
			Assert.Equal (4, taps.Count);
			layer.removeFromParent ();
		}

		[Fact]
		public void aSequenceInsideAGroupEndsOnTimeAndThenCallsBack ()
		{
			JaltaBexUILayer layer = newLayer ();
			bool done = false;
			JaltaBexAction grow = JaltaBexAction.sequence (JaltaBexAction.scale (2, 0.1), JaltaBexAction.scale (1.5f, 0.04));
			layer.runAction (JaltaBexAction.group (grow, JaltaBexAction.fadeAlpha (0, 0.1)), () => done = true);
			// 0.1 s at 60 frames a second is 6 frames, so the first scale and the fade are both
			// done. The sequence's total of 0.14 s is 8.4 frames, so the callback comes on the
			// ninth frame, not the eighth.
			frames (6);
			Assert.Equal (2, layer.scaleX, 3);
			Assert.Equal (0, layer.alpha, 3);
			frames (2);
			Assert.False (done);
			frames (1);
			Assert.True (done);
			Assert.Equal (1.5f, layer.scaleX, 3);
			JaltaBexGame.current.presenceNodeAsRotate (layer, 0);
			frames (2);
			Assert.Equal (-0.15f, layer.rotation, 3);
			layer.removeFromParent ();
		}

		[Fact]
		public void aPausedNodeAndItsChildrenStandStill ()
		{
			JaltaBexUILayer layer = newLayer ();
			JaltaBexSprite child = new JaltaBexSprite ("star");
			layer.addChild (child);
			child.runAction (JaltaBexAction.moveY (100, 0.5));
			layer.isPaused = true;
			frames (10);
			Assert.Equal (0, child.y);
			layer.isPaused = false;
			frames (10);
			Assert.True (child.y > 0);
			layer.removeFromParent ();
		}

		[Fact]
		public void nodesRemovedWhileTheSceneUpdatesAreGoneAtOnceAndTheRestStillUpdate ()
		{
			newGame ();
			Flower[] flowers = all<Flower> (mcf.gameLayer).ToArray ();
			// customAction(0) ends on the next update, so this callback runs while the scene is
			// updating its children. The second removeFromParent on a flower already removed must
			// do nothing.
			flowers [0].runAction (JaltaBexAction.customAction (0), () => {
				flowers [0].removeFromParent ();
				flowers [1].removeFromParent ();
				Assert.DoesNotContain (flowers [1], mcf.gameLayer.children);
				flowers [1].removeFromParent ();
			});
			float rotation = flowers [2].rotation;
			// Two flowers go while the third still turns in the same frames, so removing siblings
			// mid-update skips no other node.
			frames (2);
			Assert.Equal (flowers.Length - 2, all<Flower> (mcf.gameLayer).Count ());
			Assert.NotEqual (rotation, flowers [2].rotation);
		}

		private JaltaBexScrollLayer newList (List<JaltaBexEvent> events)
		{
			JaltaBexUILayer layer = newLayer ();
			// Each of the five items is reported through touch_item, with the item as target and
			// the touch kind as data.
			JaltaBexScrollLayer list = new JaltaBexScrollLayer (200, 100, 200, 50, 1);
			layer.addChild (list);
			for (int i = 0; i < 5; i++) {
				JaltaBexScrollItem item = new JaltaBexScrollItem ();
				item.id = i;
				list.addScorllItem (item);
			}
			list.addEventListener ("touch_item", events.Add);
			return list;
		}

		[Fact]
		public void aTapOnAScrollItemSelectsItAndADragScrollsWithinTheList ()
		{
			List<JaltaBexEvent> events = new List<JaltaBexEvent> ();
			JaltaBexScrollLayer list = newList (events);
			List<JaltaBexNode> items = list.getChildren ();
			tap (items [1]);
			Assert.Single (events);
			Assert.Same (items [1], events [0].target);
			Assert.Equal ("touch_ended", events [0].data);

			Vector2 start = centre (items [1]);
			press (start);
			mcf.touchMoved (start - new Vector2 (0, 30));
			release (start - new Vector2 (0, 30));
			Assert.Single (events);
			// The 30-pixel drag sends no touch_item, so a drag is not taken for a tap, and it
			// leaves the item at y -5.
			Assert.Equal (-5, items [1].y, 3);

			press (start);
			mcf.touchMoved (start - new Vector2 (0, 500));
			release (start - new Vector2 (0, 500));
			// The 500-pixel drag stops at -125, so the scroll is held within the list. A tap on
			// the first item after that sends no event.
			Assert.Equal (-125, items [1].y, 3);
			tap (items [0]);
			Assert.Single (events);
		}

		[Fact]
		public void onlyATapOnAnotherTabSendsTheTabChange ()
		{
			JaltaBexUILayer layer = newLayer ();
			JaltaBexTabInfo[] infos = { new JaltaBexTabInfo ("base", Color.Gray, Color.Black), new JaltaBexTabInfo ("level", Color.Gray, Color.Black) };
			JaltaBexTabGroup tabs = new JaltaBexTabGroup ("ui_settings_tab_2", "ui_settings_tab_1", infos, 20);
			layer.addChild (tabs);
			List<int> changes = new List<int> ();
			tabs.addEventListener ("tab_index_change", e => changes.Add ((e as JaltaBexTabGroupEvent).index));
			// Setting the index in code sends no event. Of the two taps on the first tab, only the
			// one that changes the index sends one.
			tabs.setTabIndex (1);
			Assert.Empty (changes);
			tap (all<JaltaBexSprite> (tabs).First ());
			tap (all<JaltaBexSprite> (tabs).First ());
			Assert.Equal (new[] { 0 }, changes);
			Assert.Equal (0, tabs.curTabIndex);
			layer.removeFromParent ();
		}

		[Fact]
		public void aKeyWithNoTextComesBackAsItself ()
		{
			// A key with text returns that text, and a key with no entry returns the key
			// unchanged.
			Assert.Equal ("Day", JaltaBexLocalizedString.getString ("day"));
			Assert.Equal ("1234G", JaltaBexLocalizedString.getString ("1234G"));
		}
	}
}
