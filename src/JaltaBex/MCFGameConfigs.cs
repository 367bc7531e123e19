/*
 * Shared constants for the game: colours for UI text, buttons and shadows, string keys for button
 * names, localized text and saved data, and the animation labels for frame series. Other classes
 * compare against these values. For example, UIAnalysisLayer matches a pressed button's name
 * against Key.RANK and Key.SHARE, and finds table cells by the Key values used as column names.
 * Most entries are static fields rather than constants, so assigning one at run time changes it
 * everywhere it is later read.
 */
using Microsoft.Xna.Framework;

namespace JaltaBex
{
	/// <summary>
	/// These are mutable static Color fields, so changing one changes every later use. button_font
	/// and dark hold the same RGB value, as do button_shadow, ui_text and light.
	/// </summary>
	public struct GameColor
	{
		public static Color button_font = new Color (112, 85, 58);
		public static Color button_shadow = new Color (189, 159, 130);
		public static Color ui_text = new Color (189, 159, 130);
 
		public static Color gold_text_1 = new Color (255, 204, 51);

		public static Color gold_text_2 = new Color (255, 204, 102);

		public static Color dark = new Color (112, 85, 58);

		public static Color light = new Color (189, 159, 130);

		public static Color Hatch = new Color (255, 215, 225);
	}
	/// <summary>
	/// The same Key value often serves as a node name, a localization key and a dictionary key at
	/// once. Key.SHARE, for example, names the share button, its caption and the case in
	/// UIAnalysisLayer.onTouchEvent.
	/// </summary>
	public struct Key
	{
		/// <summary>
		/// Only the four FORMATION keys are const, so they are compile-time constants. The rest are
		/// static fields that can be reassigned.
		/// </summary>
		public const string FORMATION_DICT = "formation_dict";
		public const string FORMATION_EDITOR = "formationEditor";
		public const string FORMATION = "formation";
		public const string FORMATION_LIMIT = "formation_limit";
		public static string SHOP = "shop";
		public static string CLOSE = "close";
		public static string ANALYSIS = "analysis";
		public static string GOLD = "gold";
		public static string SETTINGS = "settings";
		public static string HELP = "help";
		public static string BUY = "buy";
		public static string MARKET = "market";
		public static string FEED = "feed";
		public static string SIGN_TIME = "sign_time";
		public static string GAME_DATA_DICT = "gameDataDict";
		public static string GAME_OBJS = "game_objs";
		public static string SETTINGS_DICT = "settings_dict";
		public static string ANALYSIS_DICT = "analysis_dict";
		public static string BASE = "base";
		public static string LANGUAGE = "language";
		public static string LEVEL = "level";
		public static string RANK = "rank";
		public static string NO_FEED = "noFeed";
		public static string NOT_ENOUGH_MONEY = "notEnoughMoney";
		public static string PURCHASE_SUCCESS = "purchaseSuccess";
		public static string DAY = "day";
		public static string OK = "ok";
		public static string REJECT = "reject";
		public static string SAVE_OR_SHARE = "saveOrShare";
		public static string SAVE = "save";
		public static string SHARE = "share";
		public static string MUSIC = "music";
		public static string SOUND = "sound";
		public static string SELL = "sell";
		public static string SELL_ALL = "sellAll";
		public static string GAME_OVER = "gameOver";
		public static string HOME = "home";
		public static string BACK = "back";
		public static string YOUR_REVENUE = "yourRevenue";
		public static string YOUR_BEYOND = "yourBeyond";
		public static string RESTART = "restart";
		public static string RESTART_OR_RESUME = "restartOrResume";
		public static string SEC = "sec";
		public static string SHARE_ANALYSIS = "shareAnalysis";
		public static string HELP_1 = "help_1";
		public static string HELP_2 = "help_2";
		public static string HELP_3 = "help_3";
		public static string FEED_ENOUGH = "feedEnough";
		public static string FIRST_RUN_FEED_NOTE = "firstRunFeedNote";
		public static string GOOD_JOB = "goodJob";
		public static string PAUSE_DESC = "pauseDesc";
		public static string TIME_PER_DAY = "timePerDay";
		public static string AUTO_SELL_EGG = "autoSellEgg";
		public static string PRO_VER = "proVer";
		public static string UNLOCK_PRO_VER = "unlock_mcf_pro";
		public static string PURCHASE_LIMIT = "purchase_limit";
		public static string EDITOR = "editor";
		public static string PRO_SELL = "pro_sell";
		public static string DAY_FRAMES_COUNT = "day_frame_count";
		public static string CURRENT = "current";
		public static string NAME = "name";
		public static string TOTAL = "total";
		public static string SALES = "sales";
		public static string DEAD = "dead";
		public static string REVENUE = "revenue";
		public static string EGG = "egg";
		public static string CHICKEN_1 = "chicken_1";
		public static string CHICKEN_2 = "chicken_2";
		public static string CHICKEN_3 = "chicken_3";
		public static string CHICKEN_4 = "chicken_4";
		public static string CHICKEN_NOT_ENOUGH = "chicken_not_enough";
		public static string PRIMARY = "primary";
		public static string INTERMEDIATE = "intermediate";
		public static string SENIOR = "senior";
		public static string WATCH_ADS = "watch_ads";
		public static string STAR_COUNT = "star_count";
		public static string GAME_LEVEL = "game_level";
		public static string EARN_A_STAR = "earn_a_star";
	}


	/// <summary>
	/// These labels name the frame series of a movie clip. SuperChicken registers STAND and WALK
	/// and switches between them with gotoAndPlay.
	/// </summary>
	public struct FrameLabel
	{
		public static string STAND = "stand";
		public static string WALK = "walk";
		public static string EAT = "eat";
		public static string DEAD = "dead";
		public static string HATCH = "hatch";


	}

	

}
