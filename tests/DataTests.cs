/*
 * Checks that values saved by the game come back from the save file in a fresh scene as their own
 * types, with removed keys gone, and that the content files and English string table hold what the
 * game reads.
 */
using System.Collections.Generic;
using System.Linq;
using JaltaBex;
using JaltaBex.Core;
using Microsoft.Xna.Framework;
using Xunit;

namespace MyChickenFarm.Tests
{
	public class DataTests : GameTest
	{
		public DataTests (GameFixture fixture) : base (fixture)
		{
		}

		[Fact]
		public void savedDataComesBackInTheNextRunAsTheTypesItWasSavedAs ()
		{
			home ();
			List<List<int>> objects = new List<List<int>> { new List<int> { 2, 100, 300, 3 }, new List<int> { 0, 5, 6 } };
			Dictionary<string, int> settings = new Dictionary<string, int> { { "music", 0 }, { "sound", 1 } };
			mcf.saveGameData ("test_int", 7);
			mcf.saveGameData ("test_bool", true);
			mcf.saveGameData ("test_lists", objects);
			mcf.saveGameData ("test_dict", settings);
			mcf.saveGameData ("test_vector", new Vector2 (3, 4));
			mcf.saveGameData ("test_gone", 1);
			mcf.saveGameData ("test_gone", null);
			// The earlier calls pass no bSaveNow, so they change only memory until this save.
			MCFGame.getInstance ().saveGameData ();

			// Its constructor reads the save file, as the next run of the game would.
			JaltaBexGameScene next = new JaltaBexGameScene ("Content", JaltaBexFontName.COMFORTAA, "en");
			Assert.Equal (7, (int)next.readGameData ("test_int"));
			Assert.True ((bool)next.readGameData ("test_bool"));
			// Nested generic types survive because each value is stored with its
			// assembly-qualified type name.
			Assert.Equal (objects, next.readGameData ("test_lists") as List<List<int>>);
			Assert.Equal (settings, next.readGameData ("test_dict") as Dictionary<string, int>);
			Assert.Equal (new Vector2 (3, 4), next.readGameData ("test_vector"));
			Assert.Null (next.readGameData ("test_gone"));
		}

		[Fact]
		public void theDataFilesHoldWhatTheGameReadsFromThem ()
		{
			home ();
			Assert.Equal (new[] { "chicken_1", "chicken_2", "chicken_3", "chicken_4" }, mcf.chickenConfig.Keys.OrderBy (k => k));
			Assert.True (mcf.shopConfig [0].mcf > 0);
			foreach (ShopConfig item in mcf.shopConfig) {
				Assert.NotEqual (3, item.type);
				if (item.type == 2 || item.type == 5) {
					Assert.True (char.IsDigit (item.name [item.name.Length - 1]), item.name);
				}
				// getString returns the key itself when no text exists, so inequality proves a
				// description is present.
				Assert.NotEqual (item.name + "_desc", JaltaBexLocalizedString.getString (item.name + "_desc"));
				Assert.NotNull (JaltaBexGame.getResource (item.icon));
			}
			Assert.Contains (mcf.languageConfig, l => l.code == "en");
			// A missing file would give null here and fail the test at Count.
			List<List<int>> formations = JaltaBexJSON.getTObjectFromFile<List<List<int>>> ("FormationModule.json");
			Assert.InRange (formations.Count, 1, 4);
			Assert.All (formations, f => Assert.Equal (new[] { 24, 12, 290 }, new[] { f [0], f [1], f.Count }));
			Assert.Contains ("80", JaltaBexLocalizedString.getString (Key.YOUR_BEYOND));
		}
	}
}
