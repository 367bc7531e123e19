/*
 * Each test opens a panel through its button, works it with taps and drags the way a player would,
 * then checks the panel's texts and the farm state behind it: gold, feed, chickens on gameLayer,
 * analysis counts and saved data. Prices and counts are exact numbers from a level 1 game, which
 * starts with 200 gold, 1000 feed, three hens and one cockerel. The helpers wrap press and release
 * with the frames a panel or list needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaltaBex;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace MyChickenFarm.Tests
{
	// The screens a player opens from the start screen and the control bar: shop, market, analysis, formations,
	// the formation editor, settings and help.
	public class ScreenTests : GameTest
	{
		public ScreenTests (GameFixture fixture) : base (fixture)
		{
		}

		// A tap on the button that opens a panel, then its opening animation.
		void open (string button)
		{
			tap (button);
			frames (15);
		}

		// A finger pressed at from, moved dy up or down, and lifted.
		void drag (Vector2 from, float dy)
		{
			// Only press and release run frames. The move between them is handed to the scene
			// once, so the list sees a single step of dy.
			press (from);
			mcf.touchMoved (from + new Vector2 (0, dy));
			release (from + new Vector2 (0, dy));
		}

		void tapTab (JaltaBexTabGroup tabs, int i)
		{
			// Picks the tab by the place of its sprite among all sprites under the group, in
			// depth-first order.
			tap (all<JaltaBexSprite> (tabs).ElementAt (i));
		}

		static int ana (string row, string col)
		{
			return mcf.getAnalysisData (row, col);
		}

		// A hen lays until n eggs that do not hatch have been laid in this game (with a cockerel, some eggs hatch).
		static void layEggs (int n)
		{
			// Calls layEggs directly instead of waiting on the hen's timer. Eggs that will hatch
			// leave the total unchanged, so the number of calls varies.
			Chicken hen = all<Chicken> (mcf.gameLayer).First (c => c.type == Chicken.T_3);
			while (ana ("egg", "total") < n) {
				mcf.layEggs (hen);
			}
		}

		static string text (string key)
		{
			return JaltaBexLocalizedString.getString (key);
		}

		[Fact]
		public void theShopListsItsItemsAndBuysTheSelectedOneByTheCount ()
		{
			newGame ();
			open ("icon_shop");
			UIShopLayer shop = find<UIShopLayer> ();
			// Every item with a positive mcf value must show its price in its row.
			foreach (ShopConfig info in mcf.shopConfig.Where (i => i.mcf > 0)) {
				Assert.Contains (all<JaltaBexText> (find<JaltaBexScrollItem> (info.name, shop)), t => t.text == info.price.ToString ());
			}
			// Tapping a row selects it: its select marker shows, the other rows' markers stay
			// hidden, and its description fills descTxt.
			JaltaBexScrollItem hens = find<JaltaBexScrollItem> ("chicken_3", shop);
			tap (hens);
			Assert.True (find<JaltaBexSprite> ("select", hens).isVisible);
			Assert.False (find<JaltaBexSprite> ("select", find<JaltaBexScrollItem> ("feed", shop)).isVisible);
			Assert.Equal (text ("chicken_3_desc"), shop.descTxt.text);
			// The count does not go below 1.
			tap ("leftBtn");
			Assert.Equal ("1", shop.countTxt.text);
			tap ("rightBtn");
			tap ("rightBtn");
			Assert.Equal ("3", shop.countTxt.text);
			// Three hens at 30 gold each take 200 gold to 110, and the four chickens plus three
			// make 7.
			tap ("buy");
			Assert.Equal (7, all<Chicken> (mcf.gameLayer).Count ());
			Assert.Equal (110, mcf.gold);
			Assert.Equal ("110", shop.goldTxt.text);
			Assert.True (tipShown ("purchaseSuccess"));
			// The feed row then buys 500 feed for 10 gold, taking gold from 110 to 100.
			tap (find<JaltaBexScrollItem> ("feed", shop));
			tap ("buy");
			Assert.Equal (1500, mcf.feed);
			Assert.Equal (100, mcf.gold);
		}

		[Fact]
		public void aCarBoughtDrivesAndDropsFeed ()
		{
			newGame ();
			open ("icon_shop");
			// A car costs 100 gold and joins feedMachineArr on gameLayer. It then moves and drops
			// grains paid from the farm's feed.
			tap (find<JaltaBexScrollItem> ("car_1", find<UIShopLayer> ()));
			tap ("buy");
			Car car = Assert.Single (mcf.feedMachineArr);
			Assert.Same (mcf.gameLayer, car.parent);
			Assert.Equal (100, mcf.gold);
			float x = car.x;
			until (() => mcf.curFeedArr.Count > 0, 60);
			Assert.NotEqual (x, car.x);
			Assert.True (mcf.feed < 1000);
		}

		[Fact]
		public void buyingIsRefusedWithoutGoldAndPastTheLevelsLimit ()
		{
			newGame ();
			open ("icon_shop");
			UIShopLayer shop = find<UIShopLayer> ();
			tap (find<JaltaBexScrollItem> ("car_1", shop));
			// Three taps raise the count to 4 cars, which 200 gold cannot pay for.
			for (int i = 0; i < 3; i++) {
				tap ("rightBtn");
			}
			tap ("buy");
			Assert.True (tipShown ("notEnoughMoney"));
			Assert.Empty (mcf.feedMachineArr);
			Assert.Equal (200, mcf.gold);
			mcf.gold = 1000;
			// With 1000 gold, four cars go past the level's limit and nothing is bought. Three
			// cost 300, which leaves 700.
			tap ("buy");
			Assert.True (tipShown ("purchase_limit"));
			Assert.Empty (mcf.feedMachineArr);
			tap ("leftBtn");
			tap ("buy");
			Assert.Equal (3, mcf.feedMachineArr.Count);
			Assert.Equal (700, mcf.gold);
			// The super chicken is the last item, below the view: drag the list up to reach it.
			drag (centre (find<JaltaBexScrollItem> ("feed", shop)), -300);
			tap (find<JaltaBexScrollItem> ("super_chicken", shop));
			// The super chicken costs 300, taking gold from 700 to 400. A second buy is refused
			// and costs nothing.
			tap ("buy");
			Assert.Same (mcf.gameLayer, Assert.Single (mcf.baseChickenArr).parent);
			Assert.Equal (400, mcf.gold);
			tap ("buy");
			Assert.Single (mcf.baseChickenArr);
			Assert.Equal (400, mcf.gold);
		}

		[Fact]
		public void theMarketSellsEggsHensAndCockerelsByTheCount ()
		{
			newGame ();
			layEggs (3);
			open ("icon_harvest");
			UIMarket market = find<UIMarket> ();
			JaltaBexNode eggs = market.getLayerChildByName ("egg"), hens = market.getLayerChildByName ("chicken_3");
			JaltaBexNode cockerels = market.getLayerChildByName ("chicken_4");
			Func<JaltaBexNode, string> count = row => find<JaltaBexText> ("countTxt", row).text;
			// A count reads selected/available: one of each is preselected, out of three eggs,
			// three hens and one cockerel.
			Assert.Equal (new[] { "1/3", "1/3", "1/1" }, new[] { count (eggs), count (hens), count (cockerels) });
			tap (find<JaltaBexButton> ("leftBtn", eggs));
			Assert.Equal ("1/3", count (eggs));
			// The count stops at what is there, so three taps on rightBtn from 1 end at 3. leftBtn
			// at 1 stays at 1.
			for (int i = 0; i < 3; i++) {
				tap (find<JaltaBexButton> ("rightBtn", eggs));
			}
			Assert.Equal ("3/3", count (eggs));
			tap (find<JaltaBexButton> ("leftBtn", eggs));
			Assert.Equal ("2/3", count (eggs));
			tap (find<JaltaBexButton> ("sellBtn", eggs));
			// Two eggs at 1 gold each, each shown as a +1G text.
			Assert.Equal (202, mcf.gold);
			Assert.Equal (2, all<JaltaBexText> (mcf.uiLayer).Count (t => t.text == "+1G"));
			tap (find<JaltaBexButton> ("sellAllBtn", hens));
			// Selling all the hens gives three at 28, or 84 gold, taking 202 to 286.
			Assert.Equal (286, mcf.gold);
			Assert.True (tipShown (text ("gold") + "+84"));
			Assert.Equal ("0/0", count (hens));
			tap (find<JaltaBexButton> ("sellBtn", cockerels));
			// The cockerel sells for 32, taking 286 to 318, and the panel's gold text follows.
			Assert.Equal (318, mcf.gold);
			Assert.Equal ("318", market.goldTxt.text);
			Assert.Equal (new[] { 1, 2, 2 }, new[] { ana ("egg", "current"), ana ("egg", "sales"), ana ("egg", "revenue") });
			Assert.Equal (new[] { 0, 3, 84 }, new[] { ana ("chicken_3", "current"), ana ("chicken_3", "sales"), ana ("chicken_3", "revenue") });
			Assert.Equal (new[] { 0, 1, 32 }, new[] { ana ("chicken_4", "current"), ana ("chicken_4", "sales"), ana ("chicken_4", "revenue") });
			// The total row sums the others: 2 + 3 + 1 = 6 sales and 2 + 84 + 32 = 118 gold.
			Assert.Equal (new[] { 6, 118 }, new[] { ana ("total", "sales"), ana ("total", "revenue") });
		}

		[Fact]
		public void aMarketRowWithNothingToSellSellsNothing ()
		{
			newGame ();
			open ("icon_harvest");
			JaltaBexNode eggs = find<UIMarket> ().getLayerChildByName ("egg");
			// With no eggs the row reads 0/0, and rightBtn, sellBtn and sellAllBtn change neither
			// the count, the gold nor the sales.
			Assert.Equal ("0/0", find<JaltaBexText> ("countTxt", eggs).text);
			tap (find<JaltaBexButton> ("rightBtn", eggs));
			tap (find<JaltaBexButton> ("sellBtn", eggs));
			tap (find<JaltaBexButton> ("sellAllBtn", eggs));
			Assert.Equal ("0/0", find<JaltaBexText> ("countTxt", eggs).text);
			Assert.Equal (200, mcf.gold);
			Assert.Equal (0, ana ("egg", "sales"));
		}

		[Fact]
		public void theAnalysisTableShowsTheFarmsNumbersAndReachesRankAndShare ()
		{
			newGame ();
			open ("icon_analysis");
			UIAnalysisLayer panel = find<UIAnalysisLayer> ();
			// Each row in sortArr shows its localized name and, in each column, the value stored
			// in analysisDict under row_col, such as chicken_3_current for the hens' current
			// count.
			foreach (string row in UIAnalysisLayer.sortArr) {
				JaltaBexScrollItem item = find<JaltaBexScrollItem> (row, panel);
				Assert.Equal (text (row), find<JaltaBexText> ("name", item).text);
				foreach (string col in new[] { "current", "dead", "total", "sales", "revenue" }) {
					Assert.Equal (mcf.analysisDict [row + "_" + col].ToString (), find<JaltaBexText> (col, item).text);
				}
			}
			Assert.Equal ("3", find<JaltaBexText> ("current", find<JaltaBexScrollItem> ("chicken_3", panel)).text);
			tap ("rank");
			Assert.True (logged ("JaltaBexGameCenterManager.showLeadboard"));
			tap ("share");
			// The share call receives the localized shareAnalysis text, as the printed line shows.
			Assert.True (logged ("JaltaBexShareManager.showScreenShotShareUI " + text ("shareAnalysis")));
			tap ("closeBtn");
			// The 10 frames let the closing animation remove the panel.
			frames (10);
			Assert.Null (find<UIAnalysisLayer> ());
		}

		[Fact]
		public void aFormationWalksTheChickensToItsCellsAndCloseFreesThem ()
		{
			newGame ();
			tap ("icon_formation");
			UIFormationBanner banner = mcf.formationBanner;
			Assert.True (banner.isVisible);
			Assert.False (mcf.ctrlLayer.isVisible);
			// The banner lists one entry per formation in formationDict and takes the control
			// bar's place while shown.
			Assert.Equal (mcf.formationDict.Count, banner.dataLayer.getChildren ().Count);
			tap (banner.dataLayer.getChildren () [0]);
			Chicken[] chickens = all<Chicken> (mcf.gameLayer).ToArray ();
			Assert.All (chickens, c => Assert.Equal (Chicken.STATE_FORMATION, c.curState));
			// The first formation gives each of the four chickens its own target cell.
			Assert.Equal (4, chickens.Select (c => c.targetWalkPos).Distinct ().Count ());
			Func<float[]> distances = () => chickens.Select (c => Vector2.Distance (c.position, c.targetWalkPos)).ToArray ();
			float[] before = distances ();
			frames (10);
			float[] after = distances ();
			// After 10 frames, no chicken is farther from its cell and together they are nearer,
			// so they are walking there.
			Assert.All (Enumerable.Range (0, 4), i => Assert.True (after [i] <= before [i]));
			Assert.True (after.Sum () < before.Sum ());
			// showFormationBtn only hides and shows the banner. The chickens stay in formation
			// until formationCloseBtn is tapped.
			tap ("showFormationBtn");
			Assert.False (banner.isVisible);
			tap ("showFormationBtn");
			Assert.True (banner.isVisible);
			tap ("formationCloseBtn");
			Assert.All (chickens, c => Assert.Equal (Chicken.STATE_STAND, c.curState));
			Assert.False (banner.isVisible);
			Assert.True (mcf.ctrlLayer.isVisible);
		}

		[Fact]
		public void aFormationWithMoreCellsThanChickensIsRefused ()
		{
			newGame ();
			tap ("icon_formation");
			// The second shipped formation has more cells than the four chickens of a new game.
			tap (mcf.formationBanner.dataLayer.getChildren () [1]);
			Assert.True (tipShown ("chicken_not_enough"));
			Assert.DoesNotContain (all<Chicken> (mcf.gameLayer), c => c.curState == Chicken.STATE_FORMATION);
		}

		[Fact]
		public void theEditorSavesTheCellsTappedAsANewFormation ()
		{
			newGame ();
			tap ("icon_formation");
			tap ("editorBtn");
			// Saving an empty grid closes the editor and adds nothing, so the three shipped
			// formations stay.
			tap ("save");
			Assert.Null (find<UIFormationEditor> ());
			Assert.Equal (3, mcf.formationDict.Count);
			tap ("editorBtn");
			List<JaltaBexNode> grid = find<UIFormationEditor> ().baseLayer.children;
			tap (grid [0]);
			tap (grid [25]);
			// A second tap on a cell turns it off again, so only cell 25 is left on.
			tap (grid [0]);
			Assert.Equal (new[] { false, true }, new[] { (grid [0] as FormationGrid).isEnabled, (grid [25] as FormationGrid).isEnabled });
			tap ("save");
			Assert.Null (find<UIFormationEditor> ());
			Assert.Equal (4, mcf.formationDict.Count);
			// A formation's list holds its cells from index 2 on, one entry for each of the 288
			// grid cells. Entries above 0 are the cells turned on.
			Assert.Equal (new[] { 25 }, Enumerable.Range (0, 288).Where (i => mcf.formationDict [3] [i + 2] > 0));
			Assert.Equal (4, mcf.formationBanner.dataLayer.getChildren ().Count);
		}

		[Fact]
		public void aSixthFormationIsSavedOnlyWithPro ()
		{
			newGame ();
			// Copies of the first formation fill the list up to five, the most that can be saved
			// without pro.
			while (mcf.formationDict.Count < 5) {
				mcf.formationDict.Add (new List<int> (mcf.formationDict [0]));
			}
			tap ("icon_formation");
			tap ("editorBtn");
			tap (find<UIFormationEditor> ().baseLayer.children [0]);
			tap ("save");
			Assert.True (tipShown ("formation_limit"));
			Assert.Equal (5, mcf.formationDict.Count);
			// With pro, the same save adds a sixth.
			MCF.isProVersion = true;
			tap ("editorBtn");
			tap (find<UIFormationEditor> ().baseLayer.children [0]);
			tap ("save");
			Assert.Equal (6, mcf.formationDict.Count);
		}

		[Fact]
		public void theListTabEditsAndDeletesSavedFormations ()
		{
			newGame ();
			tap ("icon_formation");
			tap ("editorBtn");
			UIFormationEditor editor = find<UIFormationEditor> ();
			JaltaBexTabGroup tabs = find<JaltaBexTabGroup> ("tabBar", editor);
			// Tab 1 hides the grid and lists the saved formations.
			tapTab (tabs, 1);
			Assert.False (editor.baseLayer.isVisible);
			Assert.Equal (3, editor.formationListLayer.getChildren ().Count);
			List<int> second = mcf.formationDict [1];
			// The editorBtn on a list entry loads that formation into the grid and switches back
			// to tab 0.
			tap (find<JaltaBexButton> ("editorBtn", editor.formationListLayer.getChildren () [1]));
			Assert.Equal (0, tabs.curTabIndex);
			Assert.True (editor.baseLayer.isVisible);
			List<JaltaBexNode> grid = editor.baseLayer.children;
			Assert.Equal (second.Skip (2).Select (c => c > 0), grid.Select (g => (g as FormationGrid).isEnabled));
			// Cell 0 is off in this formation and gets turned on. The save writes over the same
			// entry, so the count stays 3 and only cell 0 changes.
			tap (grid [0]);
			tap ("save");
			Assert.Equal (3, mcf.formationDict.Count);
			Assert.Equal (second.Skip (2).Select ((c, i) => i == 0 || c > 0), mcf.formationDict [1].Skip (2).Select (c => c > 0));

			tap ("editorBtn");
			editor = find<UIFormationEditor> ();
			tapTab (find<JaltaBexTabGroup> ("tabBar", editor), 1);
			List<int> third = mcf.formationDict [2];
			// The closeBtn on the first entry deletes formation 0 at once. The rest move up, so
			// the third list object now sits at index 1, and both the list and the banner show
			// two.
			tap (find<JaltaBexButton> ("closeBtn", editor.formationListLayer.getChildren () [0]));
			Assert.Equal (2, mcf.formationDict.Count);
			Assert.Same (third, mcf.formationDict [1]);
			Assert.Equal (2, editor.formationListLayer.getChildren ().Count);
			Assert.Equal (2, mcf.formationBanner.dataLayer.getChildren ().Count);
			// Closing the editor after a deletion keeps that deletion.
			tap ("close");
			Assert.Null (find<UIFormationEditor> ());
			Assert.Equal (2, mcf.formationDict.Count);
		}

		[Fact]
		public void settingsTurnMusicAndSoundOffAndOn ()
		{
			home ();
			open ("icon_settings");
			JaltaBexAudioManager audio = JaltaBexAudioManager.getInstance ();
			JaltaBexSprite music = find<JaltaBexSprite> ("musicBtn"), sound = find<JaltaBexSprite> ("soundBtn");
			// The music button switches settingsDict music between 0 and 1, stops or plays the
			// music, and swaps its texture between btn_music_2 and btn_music_1.
			tap (music);
			Assert.Equal (0, mcf.settingsDict ["music"]);
			Assert.Equal (SoundState.Stopped, audio.music.State);
			Assert.Same (JaltaBexGame.getResource ("btn_music_2"), music.texture);
			tap (music);
			Assert.Equal (1, mcf.settingsDict ["music"]);
			Assert.Equal (SoundState.Playing, audio.music.State);
			Assert.Same (JaltaBexGame.getResource ("btn_music_1"), music.texture);
			// The sound button does the same for the sound setting, with no playing state to
			// check.
			tap (sound);
			Assert.Equal (0, mcf.settingsDict ["sound"]);
			Assert.Same (JaltaBexGame.getResource ("btn_sound_2"), sound.texture);
			tap (sound);
			Assert.Equal (1, mcf.settingsDict ["sound"]);
			Assert.Same (JaltaBexGame.getResource ("btn_sound_1"), sound.texture);
			tap ("closeBtn");
			frames (10);
			Assert.Null (find<UISettings> ());
		}

		[Fact]
		public void aLevelIsChosenBeforeAGameOnceUpgradedWithTenStars ()
		{
			home ();
			mcf.starCount = 5;
			open ("icon_settings");
			UISettings settings = find<UISettings> ();
			tapTab (find<JaltaBexTabGroup> (null, settings), 1);
			Assert.True (settings.levelLayer.isVisible);
			// Level 2 cannot be chosen while maxLevel is 1.
			tap ("level_2");
			Assert.Equal (1, mcf.gameLevel);
			JaltaBexButton upgrade = find<JaltaBexButton> ("upgrade_2", settings);
			// An upgrade needs 10 stars, so with 5 nothing changes.
			tap (upgrade);
			Assert.Equal (1, mcf.maxLevel);
			Assert.True (upgrade.isVisible);
			mcf.starCount = 10;
			// With 10 stars the upgrade spends all ten, raises maxLevel to 2, hides the button,
			// and saves star_count and intermediate at once.
			tap (upgrade);
			Assert.Equal (2, mcf.maxLevel);
			Assert.Equal (0, mcf.starCount);
			Assert.False (upgrade.isVisible);
			Assert.Equal (new object[] { 0, 1 }, new[] { mcf.readGameData ("star_count"), mcf.readGameData ("intermediate") });
			tap ("level_2");
			Assert.Equal (2, mcf.gameLevel);
			tap ("closeBtn");
			frames (10);
			tap ("startBtn");
			// Level 2 starts a game with 500 gold and 2000 feed, where level 1 gives 200 and 1000.
			Assert.Equal (new[] { 500, 2000 }, new[] { mcf.gold, mcf.feed });
		}

		[Fact]
		public void inAGameTheLevelCannotBeChanged ()
		{
			newGame ();
			mcf.starCount = 10;
			open ("icon_settings");
			tapTab (find<JaltaBexTabGroup> (null, find<UISettings> ()), 1);
			// The upgrade still works during a game, but choosing level 2 leaves gameLevel at 1.
			tap ("upgrade_2");
			Assert.Equal (2, mcf.maxLevel);
			tap ("level_2");
			Assert.Equal (1, mcf.gameLevel);
		}

		[Fact]
		public void withProTheDayLengthIsSetBeforeAGameAndCloseSavesIt ()
		{
			home ();
			MCF.isProVersion = true;
			mcf.saveGameData ("settings_dict", null); // nothing saved yet, as at a first start
			open ("icon_settings");
			UISettings settings = find<UISettings> ();
			// The day length shows in seconds, and its steps here run 5, 7, 10. Two taps right
			// reach 10, three taps left stop at 5, and one tap right gives 7.
			Assert.Equal ("5s", settings.rightTxt.text);
			tap ("rightBtn");
			tap ("rightBtn");
			Assert.Equal (10, MCF.time_per_day);
			for (int i = 0; i < 3; i++) {
				tap ("leftBtn");
			}
			Assert.Equal (5, MCF.time_per_day);
			tap ("rightBtn");
			Assert.Equal (7, MCF.time_per_day);
			Assert.Equal ("7s", settings.rightTxt.text);
			// day_frames follows at 60 frames a second: 7 × 60 = 420.
			Assert.Equal (7 * 60, mcf.day_frames);
			// close writes settings_dict with timePerDay and autoSellEgg.
			tap ("close");
			Dictionary<string, int> saved = mcf.readGameData ("settings_dict") as Dictionary<string, int>;
			Assert.Equal (7, saved ["timePerDay"]);
			Assert.Equal (mcf.autoSellEgg ? 1 : 0, saved ["autoSellEgg"]);
			frames (10);
			Assert.Null (find<UISettings> ());
		}

		[Fact]
		public void withProInAGameTheAutoSellSwitchSellsEachLaidEgg ()
		{
			newGame ();
			MCF.isProVersion = true;
			mcf.autoSellEgg = false;
			open ("icon_settings");
			// During a game the day length cannot be changed, so rightBtn leaves it at 5.
			tap ("rightBtn");
			Assert.Equal (5, MCF.time_per_day);
			tap ("sliderBtn");
			Assert.True (mcf.autoSellEgg);
			tap ("closeBtn");
			frames (10);
			layEggs (1);
			// With auto-sell on, the laid egg is sold at once for 1 gold, taking 200 to 201 and
			// leaving none in stock.
			Assert.Equal (201, mcf.gold);
			Assert.Equal (new[] { 0, 1, 1 }, new[] { ana ("egg", "current"), ana ("egg", "sales"), ana ("egg", "revenue") });
			Assert.Contains (all<JaltaBexText> (mcf.uiLayer), t => t.text == "+1G");
		}

		[Fact]
		public void helpShowsThreeEntriesThatScrollAndCloses ()
		{
			home ();
			open ("icon_help");
			List<JaltaBexNode> items = find<UIHelp> ().dataLayer.getChildren ();
			// The help list shows the help_1 to help_3 texts in that order, one per entry.
			Assert.Equal (new[] { "help_1", "help_2", "help_3" }.Select (text), items.Select (i => find<JaltaBexTextArea> (null, i).text));
			float y = items [0].y;
			// A 100-pixel drag up scrolls the entries.
			drag (centre (items [0]), -100);
			Assert.True (items [0].y < y);
			tap ("close");
			frames (10);
			Assert.Null (find<UIHelp> ());
			// Both close and closeBtn close the panel.
			open ("icon_help");
			tap ("closeBtn");
			frames (10);
			Assert.Null (find<UIHelp> ());
		}
	}
}
