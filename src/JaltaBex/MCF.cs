/*
 * Runs a chicken-farm game scene kept as a static instance reachable through MCF.current.
 * initScene restores saved settings and progress, loads the JSON configs, lays out the background
 * and the walkable band between minY and maxY, and builds the UI. startGame either seeds a new
 * farm for the level or rebuilds the saved one from gameObjsData; updateAction then advances
 * frames and days and checks for game over every 60 frames. Touches in feeding mode spawn pellets
 * that chickens claim through searchFeed, and eggs they lay are flagged to hatch, auto-sold or
 * sold in bulk. saveCurGame flattens recognised game-layer nodes into int lists that
 * recoveryLastSaveGame reads back, so both must agree on each record layout.
 */
using System;
using System.Collections.Generic;
using JaltaBex.Core;
using JaltaBex.Platform;
using Microsoft.Xna.Framework;
namespace JaltaBex
{
	public class MCF : JaltaBexGameScene
	{
		/// <summary>
		/// Set by both the constructor and initScene; current returns whichever scene set it last.
		/// </summary>
		private static MCF instance = null;
		public static Color bgColor = new Color (17,28,34);
		/// <summary>
		/// Bounds of the walkable band; these defaults hold only until initScene recomputes them
		/// from the screen height, after which createChicken rejects positions outside [minY, maxY]
		/// and getLayerDepth measures from minY.
		/// </summary>
		public static float minY = 9;
		public static float maxY = 0;
		/// <summary>
		/// Height of the band, maxY minus minY, used to space lanes for cars, feed machines,
		/// flowers and formation grids.
		/// </summary>
		public static float walkOffsetY = 0;
		/// <summary>
		/// Day length in units that setDayFrames multiplies by 60 to get frames; being static, a
		/// value loaded from settings or a save applies to the whole scene.
		/// </summary>
		public static int time_per_day = 5;  
		/// <summary>
		/// Static flag read by ad, banner, auto-sell and purchase logic; set from saved purchase
		/// data in initScene or by upgradeTo with level 3.
		/// </summary>
		public static bool isProVersion = false;
		public static bool isTestMode = false;
		private object lockObj = new object ();
		public bool isRequeting = false;
		/// <summary>
		/// Per-game numbers (gold, day, feed, frame count, day length, level) written by
		/// saveCurGame and read back in startGame(false); getGameDataByKey turns absent keys into
		/// 0.
		/// </summary>
		public Dictionary<string,int> gameDataDict = new Dictionary<string, int> ();
		/// <summary>
		/// User options such as music, sound, day length and auto-sell; written to storage only
		/// when setSettingsDataDict is called with bSave true.
		/// </summary>
		public Dictionary<string,int> settingsDict = new Dictionary<string, int> ();
		/// <summary>
		/// Counters keyed as mainKey + "_" + subKey; getAnalysisData indexes it directly, so every
		/// key read or changed must already exist, which startGame(true) arranges by zeroing the
		/// full table.
		/// </summary>
		public Dictionary<string,int> analysisDict = new Dictionary<string, int> ();
		/// <summary>
		/// Node records from the last saved game, one int list per node in the layouts written by
		/// saveCurGame; null means there is nothing to resume.
		/// </summary>
		public List<List<int>> gameObjsData = null;
		/// <summary>
		/// Formation rows whose first two entries are grid width and height and whose remaining
		/// entries mark occupied cells with values above zero.
		/// </summary>
		public List<List<int>> formationDict = null;
		public Dictionary<string,ChickenConfig> chickenConfig;
		public List<ShopConfig> shopConfig;
		public List<LanguageConfig> languageConfig;
		private string[] chick_1_arr = { "" };
		public UIControlLayer ctrlLayer; 
		public UIFeedLayer feedLayer;
		public InfoLayer infoLayer;
		public UIFormationBanner formationBanner;
		/// <summary>
		/// Next chicken id; startGame does not reset it, so ids keep rising across games in one
		/// scene.
		/// </summary>
		public int idCount;
		public double dayTimeRecord = 0;
		public bool isFeeding = false;
		public bool isGameStart = false;
		public bool autoSellEgg = true;
		public JaltaBexUILayer firstRunLayer = null;
		public bool isPause = false;
		public int day_frames = 0;
		public int frameCount = 0;
		public int gold = 0;
		public int feed = 0;
		/// <summary>
		/// Pellets on the ground, refreshed from curFeedArr only every 60 frames and after a
		/// restore, and compared with maxFeed to cap feeding.
		/// </summary>
		public int feeded = 0;
		public int day = 0;
		/// <summary>
		/// Per-level caps set at the end of startGame: maxFeed limits pellets on the ground and
		/// feedPerFrame is the number spawned per accepted touch.
		/// </summary>
		public int maxFeed = 0; 
		public int feedPerFrame = 0;
		/// <summary>
		/// Pellets currently on the ground; searchFeed locks entries to chickens and removeFeed
		/// drops eaten ones.
		/// </summary>
		public List<Feed> curFeedArr = new List<Feed>();
		/// <summary>
		/// Holds the Car objects made by createCar; createFeedMachine uses its count to pick a
		/// lane.
		/// </summary>
		public List<Car> feedMachineArr = new List<Car> ();
		public List<SuperChicken> baseChickenArr = new List<SuperChicken> ();
		public int starCount = 0;

		/// <summary>
		/// 1 until the first-run feed note has been shown; persisted by saveCurGame and read back
		/// in initScene.
		/// </summary>
		public int isFirstRun = 1;
		private bool isInitAd = false;
		public string[] musicArr = { "campfire", "sunrise", "tennesee" };
		/// <summary>
		/// gameLevel picks starting resources and feed caps in startGame, while maxLevel is the
		/// highest level unlocked (2 by the intermediate flag, 3 by the pro purchase).
		/// </summary>
		public int gameLevel = 1;
		public int maxLevel = 1;
		public MCF (string dir,string font,string lan) : base(dir,font,lan)
		{
			instance = this;
		}
		public static MCF current
		{
			get{ return instance; }
		}
		/// <summary>
		/// Records the new ceiling and, for levels 2 and 3, spends stars and persists the unlock so
		/// initScene can rebuild maxLevel on the next launch; other levels change maxLevel only in
		/// memory. Purchase and restore call this with needStar 0.
		/// </summary>
		public void upgradeTo(int level,int needStar)
		{
			maxLevel = level;
			if (level == 2) {
				starCount -= needStar;
				updateStar ();
				saveGameData (Key.INTERMEDIATE, 1);
			} else if (level == 3) {
				starCount -= needStar;
				updateStar ();
				saveGameData (Key.UNLOCK_PRO_VER, 1);
				isProVersion = true;
			}


		}
		public void updateStar()
		{
			// Persists only the star count; callers change starCount first.
			saveGameData (Key.STAR_COUNT, starCount);

		}
		/// <summary>
		/// Order matters here: the walk band must be computed before createFlowers places flowers
		/// inside it, and settings must be loaded before the music and sound options are applied at
		/// the end.
		/// </summary>
		public override void initScene ()
		{
			instance = this;
			this.setDayFrames ();
			GameManager.getInstance ().initManager ();
			// Must run before readGameData(Key.UNLOCK_PRO_VER) below, since the stored unlock flag
			// is looked up under this id.
			Key.UNLOCK_PRO_VER = GameManager.getInstance ().getPurchaseId ();
			JaltaBexAudioManager.getInstance().setTouchSound("ButtonClick");
			JaltaBexAudioManager.getInstance ().setVolume (0.5f);

			object game_dict = this.readGameData(Key.GAME_DATA_DICT);
			object set_dict = this.readGameData(Key.SETTINGS_DICT);
			object form_dict = this.readGameData(Key.FORMATION_DICT);
			object ana_dict = this.readGameData(Key.ANALYSIS_DICT);
			object iapv = this.readGameData(Key.UNLOCK_PRO_VER);
			object mv = this.readGameData(Key.INTERMEDIATE);
			object star_key = this.readGameData(Key.STAR_COUNT);
			object level_key = this.readGameData(Key.GAME_LEVEL);
			object game_objs = this.readGameData(Key.GAME_OBJS);
			object first_run = this.readGameData(Key.FIRST_RUN_FEED_NOTE);
			// Each saved value is applied only when present, leaving the field defaults in place
			// on a first launch.
			if (first_run != null)
			{
				isFirstRun = (int)first_run;
			}
			if (star_key != null)
			{
				starCount = (int)star_key;
			}
			if (game_objs != null)
			{
				gameObjsData = game_objs as List<List<int>>;

			}
			if (level_key != null)
			{
				gameLevel = (int)level_key;
			}
			// A saved unlock above zero turns pro on, and pro then overrides the intermediate flag
			// so maxLevel ends at 3.
			if (iapv != null && (int)iapv > 0)
			{
				isProVersion = true;
			}

			if (mv != null && (int)mv == 1)
			{
				maxLevel = 2;
			}
			if (isProVersion)
			{
				maxLevel = 3;
			}
			if (game_dict != null)
			{
				gameDataDict = (game_dict as Dictionary<string, int>);
			}
			if (form_dict != null)
			{
				formationDict = (form_dict as List<List<int>>);

			}
			if (ana_dict != null)
			{
				analysisDict = (ana_dict as Dictionary<string, int>);
			}



			// With saved settings, a positive day length replaces the default and recomputes
			// day_frames; auto-sell is on only when the stored value is exactly 1.
			if (set_dict != null)
			{
				settingsDict = (set_dict as Dictionary<string, int>);

				int timeDay = this.getSettingsDataByKey(Key.TIME_PER_DAY);
				if (timeDay > 0)
				{
					time_per_day = timeDay;
					this.setDayFrames();
				}

				int aes = this.getSettingsDataByKey(Key.AUTO_SELL_EGG);
				if (aes == 1)
				{
					this.autoSellEgg = true;
				}
				else
				{
					this.autoSellEgg = false;
				}
			}
			else
			{
				// Without saved settings, music and sound start enabled; with saved settings, a
				// missing MUSIC or SOUND key reads as 0 and turns that channel off below.
				settingsDict[Key.MUSIC] = 1;
				settingsDict[Key.SOUND] = 1;
			}


			chickenConfig = JaltaBexJSON.getTObjectFromFile<Dictionary<string,ChickenConfig>>("ChickenConfig.json");
			shopConfig = JaltaBexJSON.getTObjectFromFile<List<ShopConfig>>("ShopConfig.json");
			languageConfig = JaltaBexJSON.getTObjectFromFile<List<LanguageConfig>>("LanguageConfig.json"); 
			// Bundled formations are used only when no edited formation list was saved.
			List<List<int>> tmpFormationDict= JaltaBexJSON.getTObjectFromFile<List<List<int>>>("FormationModule.json");

			if (formationDict == null && tmpFormationDict != null)
			{
				formationDict = tmpFormationDict;

			}

			// The background is drawn 4/3 as wide as the screen is tall (gameHeight / 0.75); for
			// gameHeight 768 it is 1024 wide and anchored bottom-centre at the middle of the
			// screen.
			float top_bottom_ratio = 0.75f;
			float gameHeightRatio = gameHeight / top_bottom_ratio;
			float hill_botRatio = 0.234375f;
			JaltaBexSprite planBack = new JaltaBexSprite ("background");
			this.addGameObject (planBack);
			planBack.width = gameHeightRatio;
			planBack.height = gameHeight;
			planBack.setAnchorPoint (new Vector2 (0.5f, 0));
			planBack.x = (gameWidth) / 2.0f;
			planBack.y = gameHeight - planBack.height;
			// On screens wider than the background, the sprite shifts left by half its width and a
			// mirrored copy fills the right half. Example: gameWidth 1366 and width 1024 give
			// centres at 683 - 512 = 171 and 683 + 512 = 1195.
			if (gameWidth > planBack.width)
			{

				float m_x = gameWidth / 2.0f;
				planBack.x = m_x - gameHeightRatio / 2.0f;

				JaltaBexSprite nosun = new JaltaBexSprite ("background_nosun");
				this.addGameObject (nosun);
				nosun.width = gameHeightRatio;
				nosun.height = gameHeight;
				nosun.setAnchorPoint (new Vector2 (0.5f, 0));
				nosun.x = m_x + gameHeightRatio / 2.0f;
				nosun.y = gameHeight - planBack.height;
				nosun.scaleX = -1;

			}

			// Because planBack.height equals gameHeight, minY works out to 0.234375 * gameHeight;
			// for 768 that gives minY 180, maxY 768 and walkOffsetY 588.
			minY = gameHeight - (1 - hill_botRatio) * planBack.height;
			maxY = gameHeight;
			walkOffsetY = maxY - minY;
			JaltaBexConsole.writeLine ("minY:", minY, "maxY:", maxY, "walkOffsetY:", walkOffsetY);
			this.createFlowers ();
			this.initUI ();
			this.showStartLayer ();
			Chicken.setTime ();

			// Ad setup runs six seconds later; startGame and showAdBanner also call initAdId, and
			// isInitAd lets only the first call do the work.
			JaltaBexTime.setTimeout (this.initAdId, 6.0f);

			int snd_opt = this.getSettingsDataByKey (Key.SOUND);
			int music_opt = this.getSettingsDataByKey (Key.MUSIC);
			if (music_opt == 0) {
				JaltaBexAudioManager.getInstance ().setMusicEnabled (false);
			}
			else {
				this.playRandomMusic ();
			}
			if (snd_opt == 0) {
				JaltaBexAudioManager.getInstance ().setSoundEnabled (false);
			} 

			// Touch and drag events share one handler, so dragging in feeding mode can spawn
			// pellets on every move event.
			this.addEventListener ("touch", this.onTouchGameScene);
			this.addEventListener ("touch_move", this.onTouchGameScene);

		}
		/// <summary>
		/// Builds the four UI layers once; the formationBanner null check is the guard, and
		/// removeAllUIs clears it so the layers are rebuilt when a game starts after game over.
		/// </summary>
		public void initUI()
		{
			if (formationBanner != null)
			{
				return;
			}
			this.formationBanner = new UIFormationBanner ();
			base.addUIObject(formationBanner);
			this.formationBanner.initFormationBanner ();

			this.ctrlLayer = new UIControlLayer ();
			base.addUIObject(ctrlLayer);
			this.ctrlLayer.initControl ();
			this.ctrlLayer.setScale (0.85f);
			this.ctrlLayer.setPosition (new Vector2 (gameWidth / 2.0f, 80.0f));

			this.infoLayer = new InfoLayer ();
			base.addUIObject(infoLayer);
			this.infoLayer.initInfo();

			this.feedLayer = new UIFeedLayer ();
			base.addUIObject(feedLayer);
			this.feedLayer.initFeedLayer();
		}
		/// <summary>
		/// Depth grows linearly with y from 0.2 at minY; with minY 180 a node at y 480 gets 0.5.
		/// Feed pellets use a fixed 0.1 instead.
		/// </summary>
		public static float getLayerDepth(float posY)
		{
			return (posY - MCF.minY) / 1000.0f + 0.2f;
		}
		public void setDayFrames()
		{
			// The default of five units gives 300 frames per day.
			this.day_frames = MCF.time_per_day * 60;
			JaltaBexConsole.writeLine ("setDayFrames:", this.day_frames);

		}
		public void playRandomMusic()
		{
			// The array length is the upper bound; the picked name gets the bg_music_ prefix and
			// loops.
			int index = JaltaBexRandom.getRandomInt (0, this.musicArr.Length );
			string name = "bg_music_" + this.musicArr [index];
			JaltaBexAudioManager.getInstance ().playMusic (name,true);

		}
		public void initAdId()
		{
			// Only non-pro players get ads, and isInitAd stops a repeat setup after the first
			// pass.
			if (!MCF.isProVersion && !this.isInitAd) {
				
				GameManager.getInstance ().getBannerId ();
				GameManager.getInstance ().getintersitialId ();
				GameManager.getInstance ().getRewardId ();
				JaltaBex.Platform.JaltaBexAdManager.getInstance ().showInterstitial ();
				JaltaBexConsole.writeLine ("initAdId Success...");
				this.isInitAd = true;
			}
		}
		public bool checkLastSaveGame()
		{
			if (gameObjsData != null)
				return true;
			else
				return false;
		}
		/// <summary>
		/// Resets counters and clears flowers, cars and super chickens, then either seeds a fresh
		/// farm or rebuilds the saved one, and finally sets the level caps and starts the frame
		/// clock. startGame(false) relies on gameObjsData being non-null, which checkLastSaveGame
		/// reports.
		/// </summary>
		public void startGame(bool newGame = true)
		{
			this.initUI ();
			this.initAdId ();
			this.day = 0;
			this.gold = 0;
			this.feed = 0;
			this.feeded = 0;
			this.frameCount = 0;
			var children = gameLayer.children;


			// The index steps back after each removal because removing a flower shortens children
			// and the next node moves into slot i.
			for (int i = 0; i < children.Count; i++)
			{
				JaltaBexNode node = children[i];
				if (node as Flower != null)
				{
					node.removeFromParent(true);
					i--;
				}
			}


			foreach (Car spt in this.feedMachineArr)
			{
				spt.removeFromParent(true);
			}
			foreach (SuperChicken spt in this.baseChickenArr)
			{
				spt.removeFromParent(true);
			}
			// The lists are emptied after their nodes leave the layer, so later saves and searches
			// see no stale objects.
			this.baseChickenArr.RemoveRange (0, this.baseChickenArr.Count);
			this.feedMachineArr.RemoveRange (0, this.feedMachineArr.Count);
			this.curFeedArr.RemoveRange (0, this.curFeedArr.Count);
			if (newGame)
			{
				string[]sortArr = UIAnalysisLayer.sortArr;
				string[] keyArr = UIAnalysisLayer.keyArr;
				// Every analysis key is zeroed before any chicken is created, since
				// createChicken's changeAnalysisData reads keys through the throwing dictionary
				// indexer. keyArr index 0 is skipped.
				for (int i = 0; i < sortArr.Length; i++)
				{
					for (int j = 1; j < keyArr.Length; j++)
					{
						string key = sortArr[i]+"_"+ keyArr[j];
						this.analysisDict[key] = 0; 
					}
				}
				// Dropping the old records makes checkLastSaveGame report no resumable game.
				if (gameObjsData != null)
				{
					gameObjsData.RemoveRange(0, gameObjsData.Count);
					gameObjsData = null;
				}

				// Starting feed and gold by level: 1000/200 at level 1 or any other value,
				// 2000/500 at 2, 3000/1000 at 3.
				if (gameLevel == 3)
				{
					this.feed = 3000;
					this.gold = 1000;
				}
				else if (gameLevel == 2)
				{
					this.feed = 2000;
					this.gold = 500;
				}
				else
				{ 
					this.feed = 1000;
					this.gold = 200;
				}
				// Seeds three type-3 chickens and one type-4 chicken within 64 units of the screen
				// centre; createChicken skips any whose y falls outside the walk band.
				int[] chickenType = new int[] { 3,3,3,4 };
				for (int i = 0; i < chickenType.Length; i++)
				{ 
					Vector2 pos = JaltaBexGame.centerPos;
					pos.X += JaltaBexRandom.getRandomNum(-64, 64);
					pos.Y += JaltaBexRandom.getRandomNum(-64,64);
					this.createChicken(pos, chickenType[i]);
				}
				this.createFlowers ();
			}
			else
			{

				// Absent keys read as 0, so the saved day length and level replace current values
				// only when positive.
				int time_per_day = this.getGameDataByKey(Key.TIME_PER_DAY);
				gold = this.getGameDataByKey(Key.GOLD);
				day = this.getGameDataByKey(Key.DAY);
				feed = this.getGameDataByKey(Key.FEED);
				frameCount = this.getGameDataByKey(Key.DAY_FRAMES_COUNT);
				int level = this.getGameDataByKey(Key.GAME_LEVEL);
				if (level > 0)
				{
					this.gameLevel = level;
				}
				if (time_per_day > 0)
				{
					MCF.time_per_day = time_per_day;

					this.setDayFrames();
				}
				recoveryLastSaveGame();
				
			}
			// Per-level feed caps; for example level 2 allows 2000 pellets on the ground and
			// spawns 4 per accepted touch.
			if (gameLevel == 3)
			{
				maxFeed = 3000;
				feedPerFrame = 5;
			}
			else if (gameLevel == 2)
			{
				maxFeed = 2000;
				feedPerFrame = 4;
			}
			else
			{
				maxFeed = 1000;
				feedPerFrame = 3;
			}

			this.isGameStart = true;
			this.isPause = false;
			base.showMaskLayer (1.25f);
			this.infoLayer.showLayer();
			this.ctrlLayer.showLayer ();
			this.showAdBanner ();
			JaltaBex.Platform.JaltaBexRateManager.getInstance ().addPlayCount ();
		}

		/// <summary>
		/// The position is applied only when both coordinates are nonzero, so a point on either
		/// axis keeps the placement chosen by SuperChicken.createSuperChicken.
		/// </summary>
		public void createSuperChicken(Vector2 pos, int dre, int index)
		{
			SuperChicken spt = SuperChicken.createSuperChicken(this, index, dre);
			baseChickenArr.Add(spt);
			if (pos.X!=0 && pos.Y != 0)
			{
				spt.setPosition(pos);
			}
		}
		/// <summary>
		/// Puts the car in one of five lanes spaced walkOffsetY / 5 around the band centre, plus 0
		/// to 6 of jitter. With minY 180 and walkOffsetY 588 the centre is 474 and the lanes are
		/// 474, 356.4, 591.6, 238.8 and 709.2 before jitter.
		/// </summary>
		public void setCarRandomPosY(Car fm)
		{
			float centerY = MCF.minY + MCF.walkOffsetY / 2;
			float offsetY = MCF.walkOffsetY / 5;
			int index = JaltaBexRandom.getRandomInt(0, 5); ;
			float offset = JaltaBexRandom.getRandomNum(0, 6);
			// Values 0 to 3 pick the first four lanes; anything else takes centre plus two
			// offsets.
			if (index == 0) {
				fm.y = centerY;

			} else if (index == 1) {

				fm.y = centerY-offsetY;
			}
			else if (index == 2) {

				fm.y = centerY + offsetY;
			} else if (index == 3) {

				fm.y = centerY-offsetY*2;
			}
			else {

				fm.y = centerY + offsetY * 2;
			}

			// Depth is taken after the jitter so it matches the final y.
			fm.y += offset;
			fm.layerDepth = MCF.getLayerDepth(fm.y);
		}
		/// <summary>
		/// Only x comes from pos, since setCarRandomPosY replaces y. A dre of -1 triggers
		/// gotoDre(false, true) before the car is placed and registered in feedMachineArr.
		/// </summary>
		public Car createCar(Vector2 pos,int type, int dre = 1)
		{



			Car fm = new Car(type);
			fm.setPosition(pos);

			addGameObject(fm);

			if (dre == -1)
			{
				fm.gotoDre(false, true);
			}

			setCarRandomPosY(fm);
			this.feedMachineArr.Add(fm);
			return fm;
		}
		/// <summary>
		/// Chooses the lane from how many Cars feedMachineArr holds: 0 centre, 1 centre minus
		/// offsetY, 2 plus offsetY, 3 minus two offsets, 4 or more plus two offsets. The machine is
		/// not added to any list here.
		/// </summary>
		public FeedMachine createFeedMachine(Vector2 pos,int type, int dre=1)
		{


			int count = this.feedMachineArr.Count;
			float centerY = MCF.minY + MCF.walkOffsetY / 2;
			float offsetY = MCF.walkOffsetY / 5;

			FeedMachine fm = new FeedMachine(type);
			fm.setPosition(pos);
			if (count == 0)
			{
				fm.y = centerY ;
			}
			else if (count == 1)
			{

				fm.y = centerY - offsetY ;
			}
			else if (count == 2)
			{

				fm.y = centerY + offsetY;
			}
			else if (count == 3)
			{

				fm.y = centerY - offsetY * 2;
			}
			else
			{

				fm.y = centerY + offsetY * 2;
			}


			addGameObject(fm);

			if (dre == -1)
			{
				fm.gotoDre(false, true);
			}

			fm.layerDepth = MCF.getLayerDepth(fm.y);
			return fm;
		}
		/// <summary>
		/// Returns null when pos.Y lies outside [minY, maxY], so callers using the result must pass
		/// a y inside the band; recoveryLastSaveGame clamps y first for that reason. The config
		/// lookup throws if ChickenConfig.json has no entry named chicken_ plus the type.
		/// </summary>
		public Chicken createChicken(Vector2 pos,int type,bool bRecovery=false)
		{

			if (pos.Y < MCF.minY || pos.Y > MCF.maxY)
			{
				return null;
			}
			string chick_name = "chicken_" + type;
			JaltaBexConsole.writeLine ("createChicken:",chick_name,pos);
			ChickenConfig config = this.chickenConfig [chick_name];

			// Defaults apply to type 1 and any unlisted type: size 192, speed 1.5, hit offset 30;
			// types 2, 3 and 4 enlarge the sprite and raise the speed.
			float hitOffsetY = 30.0f;
			float size = 128 * 1.5f;
			float moveSpeed = 1.5f;
			if (type == 3)
			{
				hitOffsetY = 50.0f;
				size = 128.0f * 2;
				moveSpeed = 2.0f;
			}
			else if (type == 4)
			{
				hitOffsetY = 40.0f;
				size = 128 * 2.5f;
				moveSpeed = 2.5f;
			}
			else if (type == 2)
			{
				size = 128.0f * 2;
				moveSpeed = 1.8f;
			}

			// For type 3, {1, 2} gives chicken_3_ followed by each number formatted by
			// JaltaBexUtils.toIntStr with width 4.
			string[] standArr = this.getFrameArray(type, new int[2] { 1, 2 });
			string[] walkArr = this.getFrameArray(type, new int[2] { 1, 4 });
			string[] eatArr = this.getFrameArray(type, new int[4] { 6, 7, 6, 1 });
			string[] deadArr = this.getFrameArray(type, new int[2] { 8, 9 });


			Chicken chicken = new Chicken(standArr, FrameLabel.STAND);

			// Collision size is 45 percent of the sprite size, 115.2 for type 3 at 256.
			var rSize = 0.45f * size;

			chicken.type = type;
			chicken.setFrameRate(10);
			chicken.walkSpeed = moveSpeed;
			chicken.chickenHeight = config.height;
			chicken.viewDistance = config.viewDistance;
			chicken.feedDistance = config.feedDistance;
			chicken.setHp(config.totalHp);
			chicken.isTouchEnabled = false;
			chicken.setPosition(pos);
			chicken.size = new Vector2(rSize, rSize);
			this.addGameObject(chicken);
			chicken.setState(Chicken.STATE_STAND);
			// The anchor sits hitOffsetY above the sprite bottom; for type 3 it is 1 - 50/256,
			// about 0.805.
			chicken.anchorY = (1- hitOffsetY / size);
			chicken.layerDepth = MCF.getLayerDepth (chicken.y);
			chicken.appendFrameSeries(walkArr, FrameLabel.WALK);
			chicken.appendFrameSeries(eatArr, FrameLabel.EAT);
			chicken.appendFrameSeries(deadArr, FrameLabel.DEAD);
			if (type == 3)
			{
				// Only type 3 gets a hatch animation, matching the hatch eggs that layEggs
				// assigns.
				string[] hatchNums = this.getFrameArray(type, new int[3] { 1,10, 11});
				chicken.appendFrameSeries(hatchNums, FrameLabel.HATCH);
			}




			chicken.layEggTimeRecord  = 0;
			chicken.evolutionTimeRecord = 0;
			chicken.id = this.idCount;
			this.idCount++;
			// Restored chickens are not counted again, since their counters come back with the
			// saved analysisDict.
			if (bRecovery == false)
			{
				changeAnalysisData (chick_name, Key.CURRENT, 1);
				changeAnalysisData (chick_name,Key.TOTAL, 1);
			}
			return chicken;

		}
		/// <summary>
		/// The hatch chance in percent is current type-4 count over type-3 count times 100,
		/// compared with getRandomNum(1, 101). With 1 type-4 and 4 type-3 chickens f is 25, so
		/// roughly a quarter of eggs hatch; with no type-3 chickens none do.
		/// </summary>
		bool isHatchEggAble()
		{
			int chick3 = this.getAnalysisData(Key.CHICKEN_3, Key.CURRENT);
			int chick4 = this.getAnalysisData(Key.CHICKEN_4, Key.CURRENT);
			if (chick3 > 0)
			{
				double f = (double)chick4 / (double)chick3 * 100;
				float r = JaltaBexRandom.getRandomNum(1, 101);
				if (f >= r)
				{
					return true;
				}
			}
			return false;
		}
		public void layEggs(Chicken chicken)
		{
			// The egg appears 20 units along the chicken's scaleX direction and 3 units further
			// along y.
			Vector2 pos = new Vector2(chicken.x + 20.0f * chicken.scaleX, chicken.y + 3.0f);
			Egg egg = new Egg("egg");
			this.addGameObject(egg);
			egg.anchorY = 1.0f;
			egg.setPosition(pos);
			egg.setScale(0.2166645f);
			egg.layerDepth = MCF.getLayerDepth (egg.y);
			bool canHatch = this.isHatchEggAble();
			// A hatch egg is tinted, tied to its chicken and kept out of the egg counters; other
			// eggs raise the current and total egg counts.
			if (canHatch)
			{
				egg.color = GameColor.Hatch;
				chicken.hatchEgg = egg;
			}
			else
			{
				this.changeAnalysisData(Key.EGG, Key.CURRENT, 1);
				this.changeAnalysisData(Key.EGG, Key.TOTAL, 1);
			}

			egg.bHatch = canHatch;
			// Auto-sell needs pro and the setting; gold is credited here while autoSellEggs only
			// updates counters and plays the effect.
			if (MCF.isProVersion == true && this.autoSellEgg == true && canHatch == false && egg.isSaled == false)
			{
				int price = GameManager.getInstance().getEggPrice();
				this.gold += price;
				this.autoSellEggs(egg, price);
			}


		}
		/// <summary>
		/// Marks the egg sold at once so saves, bulk sales and the final tally skip it while its
		/// floating +price text animates; the egg node leaves the layer only when the scale-up,
		/// scale-back and custom step finish. moveHeight ranges from 0.5 to 1.5 for random values
		/// in 0 to 1.
		/// </summary>
		void autoSellEggs(Egg egg,int price)
		{
			egg.isSaled = true;
			this.changeAnalysisData(Key.EGG,Key.CURRENT, -1);
			this.changeAnalysisData(Key.EGG, Key.SALES, 1);
			this.changeAnalysisData(Key.EGG, Key.REVENUE, price);
			JaltaBexAction sca1 = JaltaBexAction.scale(1.2f, 0.1f);
			JaltaBexAction sca2 = JaltaBexAction.scale(1.0f, 0.1f);
			float moveHeight = (JaltaBexRandom.random() * 10 + 5) / 10.0f;
			JaltaBexAction dt = JaltaBexAction.customAction(moveHeight);

			JaltaBexText txt = new JaltaBexText("+" + price + "G");
			txt.fontSize = 16.0f;

			txt.fontColor = GameColor.button_font;
			txt.x = egg.x;
			txt.y = egg.y-16.0f;
			txt.setScale(0.0f);
			this.addUIObject(txt);
			var seq = JaltaBexAction.sequence(sca1,sca2, dt);
			txt.runAction(seq, () =>
			{

				txt.removeFromParent(true);
				egg.removeFromParent(true);
			});
		}
		/// <summary>
		/// The result holds one name per number, in the order given.
		/// </summary>
		public string[] getFrameArray(int type,params int[] arr)
		{
			string[] path = new string[arr.Length];

			for (int i = 0; i < arr.Length; i++)
			{
				string num = JaltaBexUtils.toIntStr(arr[i], 4);
				string name = "chicken_" + type + "_" + num;
				path[i] = name;
			}
			return path;
		}
		/// <summary>
		/// Places 12 flowers, four per third of the walk band, with i / 4 giving lane 0, 1 or 2.
		/// With walkOffsetY 588 each lane is 196 tall and lane 1 flowers sit at minY + 294 ± 15.
		/// The random 0 or 1 passed as dre mirrors the flower when 1; randomNum 1 to 3 picks the
		/// sprite.
		/// </summary>
		public void createFlowers()
		{
			int offset = (int)MCF.walkOffsetY / 3;
			for (int i = 0; i < 12; i++)
			{
				int dre = i / 4;

				float rot = JaltaBexRandom.getRandomNum(-15, 15);
				int index = JaltaBexRandom.getRandomInt(0, 2);
				int randomNum = (int)(JaltaBexRandom.random() * 3 + 1);
				float posX = JaltaBexRandom.random() * gameWidth;
				float posY = MCF.minY + dre * offset + offset / 2 + JaltaBexRandom.random() * 30 - 15;

				createFlower(randomNum, index, rot, posX, posY);
			}
		}
		/// <summary>
		/// Rotation is stored as rot / 100, so -15..15 becomes -0.15..0.15 and saveCurGame's
		/// rotation * 100 recovers the integer. Each flower then sways with alternating rotate
		/// actions of -π/10 and π/10, each taking 1 to 1.5 seconds, forever.
		/// </summary>
		void createFlower(int index, int dre, float rot, float posX, float posY)
		{
			Flower flower = new Flower("flower_000" + index);
			this.addGameObject(flower);

			flower.setScale(0.45f);
			if (dre == 1)
			{
				flower.scaleX = -0.45f;
			}

			flower.setAnchorPoint(new Vector2(0.5f, 1));
			flower.x = posX;
			flower.y = posY;
			flower.index = index;
			flower.dre = dre;
			flower.rotation = rot / 100.0f;
			float dt = JaltaBexRandom.getRandomNum(0, 5) / 10.0f + 1.0f;
			var rot1 = JaltaBexAction.rotate(-(float)Math.PI / 10, dt);
			var rot2 = JaltaBexAction.rotate((float)Math.PI / 10, dt);
			var seq = JaltaBexAction.sequence(rot1,rot2);
			var r = JaltaBexAction.repeatForever(seq);
			flower.runAction(r);
			flower.layerDepth = MCF.getLayerDepth (flower.y);
		}
		/// <summary>
		/// Feeding mode needs at least 200 feed in stock and fewer pellets on the ground than
		/// maxFeed; feedChicken itself accepts any positive stock.
		/// </summary>
		public bool checkFeedAble()
		{
			if (this.feed < 200)
			{
				return false;
			}

			if (this.feeded >= this.maxFeed)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Spawns up to feedPerFrame pellets around the touch, limited by the stock, and deducts
		/// them; level 1 with 2 feed left spawns 2 and leaves 0. Because feeded is refreshed only
		/// every 60 frames, pellets placed within one interval can push the ground count past
		/// maxFeed before the cap applies.
		/// </summary>
		public bool feedChicken(Vector2 pos,bool bShowTips)
		{

			if (this.feed <= 0)
			{
				return false;
			}
			if (this.feeded >= this.maxFeed)
			{
				if (bShowTips == true)
				{
					this.showMsg (Key.FEED_ENOUGH);
				}
				return false;
			}
			
			int feedCnt = this.feedPerFrame;
			if (this.feed < feedCnt)
			{
				feedCnt = this.feed;
			}
			for (int i = 0; i < feedCnt; i++)
			{
				Feed feed = new Feed ("feed_1");
				// Each pellet lands within 16 units of the touch and moves 20 units along y over
				// 0.1 seconds, or to y 0 when it starts above the top edge.
				feed.x = pos.X + JaltaBexRandom.random() * 32-16;
				feed.y = pos.Y + JaltaBexRandom.random() * 32-16;
				float moveY = feed.y + 20;

				if (feed.y < 0)
				{
					moveY = 0;
				}
				JaltaBexAction move= JaltaBexAction.moveY(moveY, 0.1f);
				feed.runAction(move);
				feed.setScale(0.33333f);

				this.addGameObject(feed);
				feed.layerDepth = 0.1f;
				this.curFeedArr.Add(feed);
			}
			this.feed -= feedCnt;

			return true;
		}
		/// <summary>
		/// Called back by the ad manager when a reward video pays out; the star is not saved here
		/// and is persisted later by updateStar or saveCurGame.
		/// </summary>
		public void rewardToUser(JaltaBexRewardVideoEvent e)
		{
			this.starCount ++;
			showMsg ("⭐️+1");

		}
		/// <summary>
		/// Offered only while level 3 is locked and a reward video is ready. On OK, Android players
		/// get one star saved before the video starts, and rewardToUser adds another when the
		/// reward arrives.
		/// </summary>
		public void showRewardADSDialog()
		{
			if (this.maxLevel < 3)
			{
				if (JaltaBex.Platform.JaltaBexAdManager.getInstance ().isRewardVideoAdsReady ())
				{
						UIDialog.showDialog(Key.WATCH_ADS, (node, name) =>
						{
							if (name == Key.OK)
							{
								if (JaltaBexGame.current.platformInfo.platform == JaltaBexPlatform.JaltaBexPlatformAndroid)
								{
									starCount++;
									this.saveGameData(Key.STAR_COUNT, starCount);
								}

							JaltaBex.Platform.JaltaBexAdManager.getInstance ().showRewardVideoAds (rewardToUser);
							}
						}, Key.BACK, Key.OK);
					

				}
			}
		}
		/// <summary>
		/// The base update runs even while paused; only the day clock stops. Days roll over when
		/// frameCount reaches day_frames, and every 60th frame, including the reset frame 0,
		/// refreshes feeded and the info layer and checks for game over.
		/// </summary>
		public override void updateAction(GameTime time)
		{
			base.updateAction(time);
			if (this.isPause == true)
			{
				return;
			}
			if (this.isGameStart)
			{
				this.frameCount++;
				if (this.frameCount >= this.day_frames)
				{
					this.day ++;
					this.frameCount = 0;

				}

				if (this.frameCount % 60 == 0)
				{
					this.feeded = this.curFeedArr.Count;
					this.infoLayer.update();
					if (this.checkGameOver() == true)
					{
						this.showGameOver();
					}
				}

			} 

		}
		/// <summary>
		/// Creates cnt type-3 chickens at the same point; all are skipped if pos.Y is outside the
		/// band.
		/// </summary>
		void createTestChickens(Vector2 pos, int cnt)
		{
			for (int i = 0; i < cnt; i++)
			{
				this.createChicken(pos, 3);
			}
		}

		/// <summary>
		/// Touches are ignored outside a running, unpaused game or when feeding mode is off, and
		/// only points with y beyond minY drop feed. The first successful feed removes the
		/// first-run note and shows a praise message.
		/// </summary>
		public void onTouchGameScene(JaltaBexEvent e)
		{

			if (e != null)
			{
				if (this.isGameStart == false || this.isPause == true)
				{
					return;
				}

				if (this.isFeeding)
				{
					
					Vector2 pos = (e as JaltaBexTouchEvent).pos;

				
					if (pos.Y > MCF.minY)
					{
						if (this.feedChicken(pos, true))
						{
							if (firstRunLayer != null)
							{
								this.firstRunLayer.removeFromParent(true);
								firstRunLayer = null;
								showMsg(Key.GOOD_JOB);
							}

						}
					}	

				}
			}

		}

		/// <summary>
		/// Unknown pellets are ignored, so a second removal does nothing.
		/// </summary>
		public void removeFeed(Feed feed)
		{
			int index = this.curFeedArr.IndexOf(feed);
			if (index >= 0)
			{
				this.curFeedArr.RemoveAt(index);
			}
		}
		/// <summary>
		/// Pellets within viewDistance are candidates; those also within twice feedDistance are
		/// locked to the chicken at once, up to five in its feedArr, and finding another close one
		/// once five are held ends the search. If nothing was claimed, the last in-range pellet in
		/// list order, not necessarily the nearest, is locked. Locked pellets are skipped by later
		/// searches.
		/// </summary>
		public void searchFeed(Chicken chick)
		{
			int count = this.curFeedArr.Count;
			if (count == 0)
			{
				return;
			}
			float x1 = chick.x;
			float y1 = chick.y;
			float r = chick.viewDistance;
			Feed nearFeed = null;
			for (int i = 0; i < count; i++)
			{

				Feed feed = this.curFeedArr[i];
				if (feed.isLock)
				{
					continue;
				}
				float x2 = feed.x;
				float y2 = feed.y;
				double dx = x1 - x2;
				double y = y1 - y2;
				double d = Math.Sqrt(dx * dx + y * y);
				if (d <= r)
				{
					nearFeed = feed;
					if (d <= chick.feedDistance * 2)
					{
						if (chick.feedArr.Count < 5)
						{
							feed.isLock = true;
							chick.feedArr.Add(feed);
						}
						else
						{
							return;
						}
					}
				}
			}
			if (nearFeed != null && chick.feedArr.Count == 0)
			{
				nearFeed.isLock = true;
				chick.feedArr.Add(nearFeed);
			}
		}
		/// <summary>
		/// Returns 0 for absent keys, so callers treat 0 as not set.
		/// </summary>
		public int getGameDataByKey(string key)
		{

			if (this.gameDataDict.ContainsKey(key) == true)
			{
					
				return this.gameDataDict[key];
			}
			return 0;
		}
		/// <summary>
		/// The message is treated as a localization key and shown in UI text colour at size 20.
		/// </summary>
		public void showMsg(string msg)
		{
			string tips = JaltaBexLocalizedString.getString(msg);
			this.showTips (tips,GameColor.ui_text,20.0f);
		}
		public void showStartLayer()
		{
			UIStartLayer layer = new UIStartLayer ();
			this.addUIObject (layer);
			layer.initStart ();
			layer.x = gameWidth / 2.0f;
			layer.y = gameHeight / 2.0f + 200;
			layer.setScale (1.5f);


		}
		/// <summary>
		/// Adds cnt both to mainKey_subKey and to the Key.TOTAL row for the same subKey; chicken_3
		/// with CURRENT and 1 raises the chicken_3 current count and the total current count. Both
		/// keys must already exist, because the reads go through getAnalysisData.
		/// </summary>
		public void changeAnalysisData(string mainKey,string subKey,int cnt)
		{
			string key = mainKey + "_" + subKey;
			this.analysisDict[key] = cnt + this.getAnalysisData(mainKey,subKey);
			this.analysisDict[Key.TOTAL + "_" + subKey] = cnt + this.getAnalysisData(Key.TOTAL, subKey);
		}
		/// <summary>
		/// Indexes the dictionary directly, so a missing key throws KeyNotFoundException rather
		/// than returning 0.
		/// </summary>
		public int getAnalysisData(string mainKey,string subKey)
		{
			string key = mainKey + "_" + subKey;
			return this.analysisDict[key];
		}
		/// <summary>
		/// Same absent-means-0 rule as getGameDataByKey.
		/// </summary>
		public int getSettingsDataByKey(string key)
		{
			if (settingsDict.ContainsKey(key) == true)
			{

				return settingsDict[key];
			}
			return 0;
		}
		/// <summary>
		/// Changes apply in memory at once; only bSave writes the whole settings dictionary to
		/// storage.
		/// </summary>
		public void setSettingsDataDict(string key,int v,bool bSave = false)
		{
			this.settingsDict[key] = v;
			if (bSave)
			{
				this.saveGameData(Key.SETTINGS_DICT, this.settingsDict);
			}
		}
		/// <summary>
		/// Linear search by name; returns null when no entry matches.
		/// </summary>
		public ShopConfig getShopChickenInfo(string name)
		{
			List<ShopConfig> list = this.shopConfig;
			for (int i = 0; i < list.Count; i++)
			{
				ShopConfig v = list[i];
				
				if (v.name == name)
				{
					return v;
				}
			}


			return null;
		}
		/// <summary>
		/// Liquidates the farm: counts unsold, non-hatch eggs, switches every live chicken to the
		/// for-sale state and prices types 3 and 4, removes eggs, cars, super chickens and pellets,
		/// and adds the sum to gold. With an egg price of 5, four eggs and two type-3 chickens
		/// priced 30 add 80.
		/// </summary>
		public void removeAllGameObject()
		{
			int count = this.gameLayer.children.Count;
			List<JaltaBexNode> arr = this.gameLayer.children;
			int eggCnt = 0;
			int salePrice = 0;
			int salePrice1 = GameManager.getInstance().getChickenPrice(Chicken.T_3);
			int salePrice2 = GameManager.getInstance().getChickenPrice(Chicken.T_4);
			for (int i = 0; i < count; i++)
			{

				// Setting a chicken's state can change the child list, so the count is re-read
				// each pass and the index stepped back when it changed; the range check skips any
				// index left outside the list.
				int newCount = arr.Count;
				if (count != newCount)
				{
					count = newCount;
					i--;
				}
				if (i < 0 || i >= count)
				{
					continue;
				}
				JaltaBexNode node = arr[i];
				if (node as Egg != null)
				{
					Egg egg = node as Egg;

					if (!egg.isSaled && !egg.bHatch)
					{
						eggCnt ++;
					}

				}
				else if (node as Chicken != null)
				{
					Chicken chick = node as Chicken;
					if (chick.curState == Chicken.STATE_DEAD || chick.curState == Chicken.STATE_FOR_SALES){
						continue;
					}
					chick.setState(Chicken.STATE_FOR_SALES);
					if (chick.type == 3)
					{
						salePrice += salePrice1;
					}
					else if (chick.type == 4)
					{
						salePrice += salePrice2;
					}
				}

			}
			// Same step-back removal as in startGame; only eggs go here, chickens stay in their
			// for-sale state.
			for (int i = 0; i < this.gameLayer.children.Count; i++)
			{
				JaltaBexNode node = this.gameLayer.children[i];
				if (node as Egg != null)
				{
					node.removeFromParent(true);
					i--;
				}

			}
			foreach (Car spt in this.feedMachineArr)
			{
				spt.removeFromParent(true);
			}


			foreach (SuperChicken spt in this.baseChickenArr)

			{
				spt.removeFromParent(true);
			}

			foreach (Feed spt in this.curFeedArr)

			{
				spt.removeFromParent(true);
			}
			this.curFeedArr.RemoveRange(0, this.curFeedArr.Count);
			this.baseChickenArr.RemoveRange(0, this.baseChickenArr.Count);
			this.feedMachineArr.RemoveRange(0, this.feedMachineArr.Count);




			int price = eggCnt * GameManager.getInstance().getEggPrice();
			salePrice += price;
			this.gold += salePrice;
			// The current egg count is cleared outright, while sales and revenue go through
			// changeAnalysisData so the total row rises too.
			this.analysisDict[Key.EGG + "_" + Key.CURRENT] = 0;

			this.changeAnalysisData(Key.EGG, Key.SALES, eggCnt);
			this.changeAnalysisData(Key.EGG, Key.REVENUE, price);
			if (this.infoLayer != null)
			{
				this.infoLayer.update();
			}



		}
		/// <summary>
		/// Nulling these fields lets initUI rebuild the layers, since it returns early while
		/// formationBanner is set.
		/// </summary>
		public void removeAllUIs()
		{
			this.uiLayer.removeAllChildren (true);
			this.ctrlLayer = null;
			this.feedLayer = null;
			this.infoLayer = null;
			this.formationBanner = null;
		}
		/// <summary>
		/// Stops the game and liquidates with removeAllGameObject before the UI is torn down, so
		/// gold includes the sale and the info layer can still update. It then submits three
		/// leaderboard scores: final gold, total dead and total created. Saved objects and game
		/// data are cleared so the next launch offers no resume.
		/// </summary>
		public void showGameOver()
		{

			this.isFeeding = false;
			this.isPause = false;
			this.feedLayer.isVisible = false;
			this.isGameStart = false;
			this.removeAllGameObject();
			this.removeAllUIs();
			UIGameOver layer = new UIGameOver();
			this.addUIObject(layer);
			layer.initGameOver();
			layer.showLayer();
			if (MCF.isProVersion == false)
			{
				JaltaBex.Platform.JaltaBexAdManager.getInstance().showInterstitial();
			}

			string[] arr = {"income","dead","creator" };
			for (int i = 0; i < arr.Length; i++)
			{
				string key = arr[i];
				string id = GameManager.getInstance().getRankId(key);
				int score = 0;
				if (i == 0)
				{
					score = gold;
				}
				else if (i == 1)
				{

					score = this.getAnalysisData(Key.TOTAL, Key.DEAD);
				}
				else if (i == 2)
				{

					score = this.getAnalysisData(Key.TOTAL, Key.TOTAL);
				}
				JaltaBex.Platform.JaltaBexGameCenterManager.getInstance().submitScoreById(id, score);
			}
			this.gameObjsData = null;
			this.saveGameData(Key.GAME_OBJS, null);
			this.saveGameData(Key.GAME_DATA_DICT, null);


			this.showAdBanner ();
		}
		/// <summary>
		/// Banners are handled only on pads for non-pro players: shown outside a game, hidden
		/// during one. Pro players always have the banner hidden; on other devices non-pro banners
		/// are left as they are.
		/// </summary>
		public void showAdBanner()
		{
			if (MCF.isProVersion == false)
			{
				if (JaltaBexGame.current.isPad() == true)
				{ 
					this.initAdId ();
					if (this.isGameStart == false) {
						JaltaBex.Platform.JaltaBexAdManager.getInstance().showBanner (true);
					} else {
						JaltaBex.Platform.JaltaBexAdManager.getInstance().hideBanner ();
					}
				} 
			}
			else
			{
				JaltaBex.Platform.JaltaBexAdManager.getInstance().hideBanner();
			}
		}
		/// <summary>
		/// The game ends after 365 days, or when no chickens remain and gold is below 5. With the
		/// default 300 frames per day, day 365 comes after 109,500 counted frames.
		/// </summary>
		public bool checkGameOver()
		{
			int curCnt = this.getAnalysisData(Key.TOTAL, Key.CURRENT);

			if (this.day >= 365)
			{
				return true;
			}
			if (curCnt == 0 && this.gold < 5) {
				return true;
			}
			return false;
		}
		/// <summary>
		/// Sells items of one kind: eggs for Key.EGG, or type-3 or type-4 chickens for
		/// Key.CHICKEN_3 or Key.CHICKEN_4. A positive cnt stops once price reaches cnt units, and 0
		/// or less sells all; cnt 3 at egg price 5 stops after the third egg at 15. Sold or hatch
		/// eggs and dead or for-sale chickens are skipped.
		/// </summary>
		public void sellProduct(string type,int cnt)
		{
			JaltaBexConsole.writeLine ("sellProduct:", type, cnt);
			int count = this.gameLayer.children.Count;
			List<JaltaBexNode> arr = this.gameLayer.children;
			int price = 0;
			int eggP = GameManager.getInstance().getEggPrice();
			int price3 = GameManager.getInstance().getChickenPrice(Chicken.T_3);
			int price4 = GameManager.getInstance().getChickenPrice(Chicken.T_4);
			// The count is re-read after each step because sold eggs and chickens can leave the
			// child list during the loop.
			for (int i = 0; i < count; count = arr.Count, i++)
			{
				JaltaBexNode node = arr[i];
				if (node as Egg != null)
				{
					if (type != Key.EGG)
					{
						continue;
					}
					Egg egg = node as Egg;

					if (egg.isSaled||egg.bHatch)
					{
						continue;
					}
					price += eggP;
					this.autoSellEggs(egg, eggP);
					if (cnt > 0 && price >= cnt * eggP)
					{
						break;
					}
				}
				else if (node as Chicken != null)
				{
					Chicken chick = node as Chicken;
					if (chick.curState == Chicken.STATE_DEAD || chick.curState == Chicken.STATE_FOR_SALES){
						continue;
					}


					if (type == Key.CHICKEN_3)
					{
						if (chick.type != 3)
						{
							continue;

						}
						chick.setState(Chicken.STATE_FOR_SALES);

						price += price3;
						if (cnt > 0 && price >= cnt * price3)
						{
							break;
						}
					}
					else if (type == Key.CHICKEN_4)
					{
						if (chick.type != 4)
						{
							continue;

						}
						chick.setState(Chicken.STATE_FOR_SALES);
						price += price4;
						if (cnt > 0 && price >= cnt * price4)
						{
							break;
						}
					}
				} 
			}
			// Gold is credited once for the whole batch; autoSellEggs only updates counters and
			// the effect.
			this.gold += price;
			this.infoLayer.update();
			this.showMsg(JaltaBexLocalizedString.getString(Key.GOLD) + "+" + price);



		}
		public void goHome()
		{
			// infoLayer and ctrlLayer are created and cleared together, so checking one covers
			// both.
			if (this.infoLayer != null)
			{

				this.infoLayer.hideLayer();
				this.ctrlLayer.hideLayer();
			}
			this.showStartLayer();
			base.showMaskLayer(0.5f);
		}
		public void restartGame()
		{

			base.showMaskLayer(0.5f);
			this.startGame(true);
		}
		public void showUIAnalysisLayer()
		{
			UIAnalysisLayer layer = new UIAnalysisLayer();
			layer.bRemove = true;
			this.addUIObject(layer);
			layer.initAnalysis();
			layer.showLayer();

		}
		public void showUISettings()
		{
			UISettings layer = new UISettings();
			layer.bRemove = true;
			this.addUIObject(layer);

			layer.initSettings();
			layer.showLayer();
			// Settings and help also refresh the banner, which on pads shows it while no game is
			// running.
			this.showAdBanner ();

		}
		public void showUIShop()
		{
			UIShopLayer layer = new UIShopLayer();
			layer.bRemove = true;
			this.addUIObject(layer);
			layer.initShop();
			layer.showLayer();
		}
		public void showUIMarket()
		{
			UIMarket layer = new UIMarket();
			layer.bRemove = true;
			this.addUIObject(layer);
			layer.initMarket();
			layer.showLayer();
		}
		public void showUIHelp()
		{
			UIHelp layer = new UIHelp();
			layer.bRemove = true;
			this.addUIObject(layer);
			layer.initHelp();

			layer.showLayer();
			this.showAdBanner ();
		}
		public void showUIFormationEditor()
		{
			UIFormationEditor layer = new UIFormationEditor();
			this.addUIObject(layer);
			layer.initFormation();
			// Non-pro players see an interstitial each time the editor opens.
			if (MCF.isProVersion == false)
			{
				JaltaBex.Platform.JaltaBexAdManager.getInstance().showInterstitial();
			}
		}
		/// <summary>
		/// Pauses each chicken with the current game time, then cars and super chickens, then sets
		/// isPause, which stops the day clock and touch feeding. resumeGame undoes these in the
		/// same order.
		/// </summary>
		public void showUIPause()
		{
			int count = this.gameLayer.children.Count;
			for (int i = 0; i < count; i++)
			{
				JaltaBexNode node = this.gameLayer.children[i];
				if (node as Chicken != null)
				{
					(node as Chicken).pause(JaltaBexGame.curGameTime);
				}

			}
			foreach (Car spt in this.feedMachineArr)

			{
				spt.pause();
			}


			foreach (SuperChicken spt in this.baseChickenArr)
			{
				spt.pause();
			}

			this.isPause = true;
			UIPause layer = new UIPause();
			this.addUIObject(layer);
			layer.initPause();
			if (MCF.isProVersion == false)
			{
				JaltaBex.Platform.JaltaBexAdManager.getInstance().showInterstitial();
			}
		}
		public void resumeGame()
		{
			int count = this.gameLayer.children.Count;
			for (int i = 0; i < count; i++)
			{
				JaltaBexNode node = this.gameLayer.children[i];
				if (node as Chicken != null)
				{
					Chicken ch = node as Chicken;
					ch.resume(JaltaBexGame.curGameTime);
				}

			}

			foreach (Car spt in this.feedMachineArr)

			{
				spt.resume();
			}

			foreach (SuperChicken spt in this.baseChickenArr)
			{
				spt.resume();
			}
			this.isPause = false;
			if (MCF.isProVersion == false)
			{
				JaltaBex.Platform.JaltaBexAdManager.getInstance().showInterstitial();
			}
		}
		/// <summary>
		/// Shows the feed tip once: isFirstRun drops to 0 at once and is saved with the game, and
		/// onTouchGameScene removes the layer after the first successful feed. The layer ignores
		/// touches and fades in over 0.5 seconds.
		/// </summary>
		public void showFirstRunFeedNote()
		{
			if (this.isFirstRun == 1)
			{

				this.isFirstRun = 0;
				if (this.firstRunLayer == null)
				{
					Vector2 si = JaltaBexGame.gameSize;
					this.firstRunLayer = new JaltaBexUILayer();
					this.firstRunLayer.isTouchEnabled = false;
					this.addUIObject(this.firstRunLayer);
					this.firstRunLayer.x = si.X / 2.0f;
					this.firstRunLayer.y = 200;
					JaltaBexSprite notebg = new JaltaBexSprite("feed_note_bg");
					notebg.setScale(JaltaBexUILayer.UI_SCALE);
					this.firstRunLayer.addChild(notebg);
					JaltaBexText txt = new JaltaBexText("", 320);
					txt.fontColor = GameColor.ui_text;
					txt.fontSize = 24;
					this.firstRunLayer.addChild(txt);

					txt.setLocalizeText(Key.FIRST_RUN_FEED_NOTE);
					this.firstRunLayer.alpha = 0f;
					JaltaBexAction act1 = JaltaBexAction.fadeAlpha(1.0f,0.5);
					this.firstRunLayer.runAction(act1);
				}

			}
		}
		/// <summary>
		/// Rebuilds nodes from gameObjsData one record at a time; the first three entries are
		/// always type code, x and y, and the rest follow the layout saveCurGame writes for that
		/// code. It throws if gameObjsData is null, so it is reached only through startGame(false).
		/// Unknown codes are skipped.
		/// </summary>
		public void recoveryLastSaveGame()
		{

			var lstData = this.gameObjsData;
			int dataCnt = lstData.Count;
			for (int i = 0; i < dataCnt; i++)
			{
				List<int> data = lstData[i];
				int type = data[0];
				float posX = data[1];
				float posY = data[2];
				if (type == 0)
				{
					Feed feed = new Feed("feed_1");
					feed.x = posX;
					feed.y = posY;
					feed.setScale(0.33333f);


					this.addGameObject(feed);
					feed.layerDepth = 0.1f;
					this.curFeedArr.Add(feed);
				}
				else if (type == 1)
				{

					Egg egg = new Egg("egg");
					this.addGameObject(egg);
					egg.anchorY = 1.0f;
					egg.setPosition(new Vector2(posX, posY));
					egg.setScale(0.2166645f);
					egg.layerDepth = MCF.getLayerDepth(egg.y);




				}
				else if (type == 2)
				{
					// Chicken records add type, state, hp, evolution time and lay-egg time after x
					// and y; y is clamped into the band so createChicken never returns null here.
					int chickenType = data[3];
					int state = data[4];
					float hp = data[5];
					int et = data[6];
					int let = data[7];
					if (posY > MCF.maxY)
					{
						posY = MCF.maxY;
					}
					if (posY < MCF.minY)
					{
						posY = MCF.minY;
					}
					var chick = this.createChicken(new Vector2(posX, posY), chickenType, true);
					chick.curHp = hp;
					chick.evolutionTimeRecord = et;
					chick.layEggTimeRecord = let;
					// A type-3 record with ten or more entries carries its hatch egg position; the
					// egg is rebuilt tinted and attached, and the chicken resumes hatching only
					// when its evolution time is positive.
					if (chickenType == 3 && data.Count >= 10)
					{

						JaltaBexConsole.writeLine("createObject:", type, posX, posY, et, let);
						float egg1X = data[8];
						float egg1Y = data[9];
						Egg egg = new Egg("egg");
						this.addGameObject(egg);
						egg.bHatch = true;
						egg.color = GameColor.Hatch;
						egg.anchorY = 1.0f;
						egg.setPosition(new Vector2(egg1X, egg1Y));
						egg.setScale(0.2166645f);
						egg.layerDepth = MCF.getLayerDepth(egg.y);
						chick.hatchEgg = egg;
						if (et > 0)
						{
							chick.setState(Chicken.STATE_HATCH);
						}
						else
						{
							chick.setState(Chicken.STATE_STAND);
						}



					}
					else
					{
						// Other chickens always restart standing; the saved state is read but not
						// applied.
						state = Chicken.STATE_STAND;
						chick.setState(state);
					}

 
				}
				else if (type == 3)
				{
					int chickenType = data[3];
					int dre = data[4];

					// Feed machine record: data[3] is the type and data[4] the facing passed as
					// dre.
					this.createFeedMachine(new Vector2(posX, posY), chickenType, dre);
				}
				else if (type == 5)
				{
					int chickenType = data[3];
					int dre = data[4];

					this.createCar(new Vector2(posX, posY), chickenType, dre);
				}
				else if (type == 4)
				{
					int car = data[3];
					int dre = data[4];

					// The super chicken record holds curDre then locationY, which go to the dre
					// and index parameters in that order.
					this.createSuperChicken(new Vector2(posX, posY), car, dre);
				}
				else if (type == 101)
				{
					int ind = data[3];
					int d = data[4];
					int r = data[5];
					// Flower record: sprite index, mirror flag and rotation times 100.
					this.createFlower(ind, d, r, posX, posY);
				}

			}
			// feeded matches the restored pellets so the cap applies before the first 60-frame
			// refresh.
			this.feeded = this.curFeedArr.Count;

		}
		/// <summary>
		/// Flattens the game layer into int lists and writes them with the counters and analysis
		/// table; nothing is saved before a game starts. Coordinates are truncated to int, so a
		/// restored node can shift by under one unit.
		/// </summary>
		public void saveCurGame()
		{ 

			if (this.isGameStart == false){
				
				return;
			}
			List<List<int>> lstData =  new List<List<int>>();

			int count = this.gameLayer.children.Count;
			JaltaBexGame.getTimer();
			for (int i = 0; i < count; i++)
			{
				JaltaBexNode node = this.gameLayer.children[i];
				List<int> data = new List<int>();
				if (node as Feed != null)
				{
					data.Add(0);
				
					data.Add((int)node.x);
 
					data.Add((int)node.y);
 
					lstData.Add(data);
				}
				else if (node as Chicken != null)
				{
					//鸡的保存比较多，但都是用int表示
 
					Chicken chick = node as Chicken;
					// Dead and for-sale chickens are left out, so they are not restored.
					if (chick.curState == Chicken.STATE_DEAD || chick.curState == Chicken.STATE_FOR_SALES){

						continue;
					}
	
					int et = chick.evolutionTimeRecord;
					int let = 0;
					if (chick.type == Chicken.T_3){
					
						let = chick.layEggTimeRecord;
					}
					data.Add(2);
				

					// NaN coordinates are replaced by the screen centre x or the band centre y so
					// the record stays usable.
					if(float.IsNaN(chick.x))
					{
						data.Add((int)(gameWidth/2));
					}
					else
					{
						data.Add((int)chick.x);
					}
					if(float.IsNaN(chick.y))
					{
						data.Add((int)(MCF.minY  + MCF.walkOffsetY /2));
					}
					else
					{
						data.Add((int)chick.y);
					}
					data.Add(chick.type);
					data.Add(chick.curState);
					data.Add((int)chick.curHp);
					data.Add(et);
					data.Add(let);
					// These two extra entries make the record ten long, which is how
					// recoveryLastSaveGame detects the hatch egg position.
					if (chick.type == Chicken.T_3 && chick.hatchEgg != null)
					{
						data.Add((int)chick.hatchEgg.x);
						data.Add((int)chick.hatchEgg.y);
					}
				

					lstData.Add(data);
				}
				else if (node as Egg != null)
				{
					Egg egg = node as Egg;

					// Sold and hatch eggs get no record of their own; a hatch egg is saved inside
					// its chicken's record.
					if (egg.isSaled || egg.bHatch)
					{
						continue;
					}

					data.Add(1);
					
					data.Add((int)node.x);

					data.Add((int)node.y);

					lstData.Add(data);
				}
				else if (node as Car != null)
				{
					Car fm = node as Car;

					data.Add(5);
					
					data.Add((int)node.x);
					
					data.Add((int)node.y);
  
					data.Add(fm.type);
 
					data.Add(fm.curDre);
					lstData.Add(data);
				}
				else if (node as FeedMachine != null)
				{
 
					FeedMachine fm = node as FeedMachine;

					data.Add(3);
						
					data.Add((int)node.x);
						
					data.Add((int)node.y);
 
					data.Add(fm.type);
 
					data.Add(fm.curDre);
					lstData.Add(data);
				}
				else if (node as SuperChicken != null)
				{

					SuperChicken fm = node as SuperChicken;

					data.Add(4);
					

					data.Add((int)node.x);
					data.Add((int)node.y);

					data.Add(fm.curDre);
				
					data.Add((int)fm.locationY);
					lstData.Add(data);
				}
				else if (node as Flower != null)
				{

					Flower fm = node as Flower;

					data.Add(101);
					
					data.Add((int)node.x);
					
					data.Add((int)node.y);
					
					data.Add(fm.index);
					
					data.Add(fm.dre);
					
					data.Add((int)(fm.rotation * 100));
				

					lstData.Add(data);
				}
			}
			// Saving the day length lets startGame(false) restore it regardless of later settings
			// changes.
			this.gameDataDict[Key.TIME_PER_DAY] = MCF.time_per_day;
			this.gameDataDict[Key.DAY] = this.day;
			this.gameDataDict[Key.FEED] = this.feed;
			this.gameDataDict[Key.GOLD] = this.gold;
			this.gameDataDict[Key.DAY_FRAMES_COUNT] = this.frameCount;
			this.saveGameData(Key.FIRST_RUN_FEED_NOTE, this.isFirstRun);
			this.saveGameData(Key.GAME_OBJS, lstData);
			this.saveGameData(Key.STAR_COUNT, this.starCount);
			this.saveGameData(Key.GAME_LEVEL, this.gameLevel);
			this.saveGameData(Key.ANALYSIS_DICT, this.analysisDict);
			this.saveGameData(Key.GAME_DATA_DICT, this.gameDataDict);



			JaltaBexConsole.writeLine ("Save Game Data Success");
		}
		/// <summary>
		/// Runs when the purchase completes; a matching product name stores the unlock and raises
		/// the level to 3 without spending stars.
		/// </summary>
		public void onProVerPurchased(string type,string name)
		{
			JaltaBexConsole.writeLine ("purchaseProduct:",type,name); 
			if (name == Key.UNLOCK_PRO_VER)
			{

				this.saveGameData(Key.UNLOCK_PRO_VER,MCF.isProVersion,true);
				this.upgradeTo (3, 0);
			}
		}
		/// <summary>
		/// Rows are [map_x, map_y, cells...]; entry i maps to column (i-2) % map_x and row (i-2) /
		/// map_x, so with map_x 3 entry 7 becomes (2, 1). It proceeds only if current chicken
		/// counts cover the occupied cells; chickens then take points in child order, wrapping to
		/// the first point when there are more chickens than cells. An index past the list does
		/// nothing.
		/// </summary>
		public void startFormation(int index)
		{
			if (index < this.formationDict.Count)
			{

				var formation = this.formationDict[index];
				List<Point> positions = new List<Point>();

				int map_x = formation[0];
				int map_y = formation[1];
				int count = 0;
				for (int i = 2; i < formation.Count; i++)
				{
					if (formation[i] > 0)
					{
						count++;
						int x = (i - 2) % map_x;
						int y = (int)Math.Floor((float)(i - 2) / map_x);
						var p = new Point(x, y);
						positions.Add(p);
					}
				}
				int chick1Cnt = this.getAnalysisData(Key.CHICKEN_1, Key.CURRENT);
				int chick2Cnt = this.getAnalysisData(Key.CHICKEN_2, Key.CURRENT);
				int chick3Cnt = this.getAnalysisData(Key.CHICKEN_3, Key.CURRENT);
				int chick4Cnt = this.getAnalysisData(Key.CHICKEN_4, Key.CURRENT);
				if (chick1Cnt + chick2Cnt + chick3Cnt + chick4Cnt >= count && count > 0)
				{
					float centerX = gameWidth / 2;
					float centerY = MCF.minY + MCF.walkOffsetY / 2;
					var lst = this.gameLayer.children;
					int newCount = lst.Count;
					count = 0;
					index = 0;
					// Cell size fits map_y rows into the band minus 100; halfWidth and halfHeight
					// use integer division of map_x and map_y, so for map_x 5 the grid shifts by
					// two cells, not two and a half.
					float itemHeight = (MCF.walkOffsetY - 100) / map_y;
					float halfWidth = itemHeight * (map_x / 2);
					float halfHeight = itemHeight * (map_y / 2);
					JaltaBexConsole.writeLine("pos cnt:",positions.Count);
					for (int i = 0; i < newCount; i++)
					{
						JaltaBexNode v = lst[i];
						if (v as Chicken != null)
						{
							Chicken chick = v as Chicken;
							Point p = positions[index];
							Vector2 pos = new Vector2();
							pos.X = p.X * itemHeight + centerX - halfWidth;
							pos.Y = centerY - halfHeight + p.Y * itemHeight;
							chick.startFormation(pos);
							index++;
							if (index >= positions.Count)
							{
								index = 0;
								count++;
							}

						}

					}

				}
				else
				{

					this.showMsg(Key.CHICKEN_NOT_ENOUGH);
				}
			}

		}
		/// <summary>
		/// Releases every chicken in the layer from its formation slot.
		/// </summary>
		public void freeFormation()
		{
			var lst = this.gameLayer.children;
			int newCount = lst.Count;
			for (int i = 0; i < newCount; i++)
			{
				JaltaBexNode v = lst[i];
				if (v as Chicken != null)
				{
					Chicken chick = v as Chicken;
					chick.freeFormation();
				}

			}

		}
		/// <summary>
		/// Persists edited formations, which initScene prefers over the bundled file.
		/// </summary>
		public void saveFormationDict()
		{
			this.saveGameData(Key.FORMATION_DICT, this.formationDict);
		}
		/// <summary>
		/// The IAP manager is set up with the single pro product on each call, and the result comes
		/// back through onProVerPurchased.
		/// </summary>
		public void buyProVersion()
		{
			if (MCF.isProVersion == false)
			{
				JaltaBex.Platform.JaltaBexIAPManager.current.initWithProductArray (MCF.isTestMode,new string[1] {Key.UNLOCK_PRO_VER});
				JaltaBex.Platform.JaltaBexIAPManager.current.purchaseProduct(Key.UNLOCK_PRO_VER, this.onProVerPurchased);
			}

		}
		public void onProVerRestored(string type,string name)
		{
			JaltaBexConsole.writeLine ("purchaseProduct:",type,name); 
			if (name == Key.UNLOCK_PRO_VER)
			{

				this.saveGameData(Key.UNLOCK_PRO_VER,MCF.isProVersion,true);
				this.upgradeTo (3, 0);
				showMsg ("Restore Success");
			}
		}
		/// <summary>
		/// Restore uses the same setup and reports through onProVerRestored.
		/// </summary>
		public void restoreTranstions()
		{
			if (MCF.isProVersion == false)
			{
				JaltaBex.Platform.JaltaBexIAPManager.current.initWithProductArray (MCF.isTestMode,new string[1] {Key.UNLOCK_PRO_VER});
				JaltaBex.Platform.JaltaBexIAPManager.current.restoreTransactions(this.onProVerRestored);
			}
		}
		/// <summary>
		/// Adds two copies of a localized text: first a shadow in the UI text colour nudged +0.5 in
		/// x and -0.5 in y and named text_shadow, then the main text in the button font colour
		/// named text, so callers can find either by name.
		/// </summary>
		public static void createShadowText(JaltaBexContainer parent,string text,float posX,float posY,float fontSize,float fixedWidth = 100,JaltaBexTextAlign hAlignment = JaltaBexTextAlign.CENTER)
		{
			for (int i = 0; i < 2; i++)
			{
				JaltaBexText txt = new JaltaBexText("",fixedWidth);
				parent.addChild(txt);
				txt.align = hAlignment;
				txt.fontSize = fontSize;
				txt.x = posX;
				txt.y = posY;

				txt.setLocalizeText(text);
				if (i == 0)
				{
					txt.fontColor = GameColor.ui_text;
					
					txt.x = posX + 0.5f;
					txt.y = posY - 0.5f;

					txt.name = text + "_shadow";
				}
				else
				{
					txt.fontColor = GameColor.button_font;
					txt.name = text;
				}
				
			}
		}
		/// <summary>
		/// Snapshots the running game before the base class persists, so every save also captures
		/// the current farm; before a game starts only the base save runs.
		/// </summary>
		public override void saveGameData()
		{
			this.saveCurGame ();
			base.saveGameData ();

		}

	}
}
