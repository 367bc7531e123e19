namespace JaltaBex
{
	// The game's prices, product and service ids.
	public class GameManager
	{
		private static GameManager instance;

		public string curGameType { get; private set; }

		/// <summary>
		/// The one shared instance, created on the first call.
		/// </summary>
		public static GameManager getInstance ()
		{
			if (instance == null) {
				instance = new GameManager ();
			}
			return instance;
		}

		public void initManager ()
		{
			curGameType = "mcf";
		}

		// The Pro version's product id, also the key its purchase is saved under.
		public string getPurchaseId ()
		{
			return "unlock_mcf_pro";
		}

		public string getBannerId ()
		{
			return "ADMOB_BANNER_ID_PLACEHOLDER";
		}

		public string getintersitialId ()
		{
			return "ADMOB_INTERSTITIAL_ID_PLACEHOLDER";
		}

		public string getRewardId ()
		{
			return "ADMOB_REWARD_ID_PLACEHOLDER";
		}

		public int getEggPrice ()
		{
			return 1;
		}

		// What the market pays for a hen or a cockerel.
		public int getChickenPrice (int type)
		{
			// Chicken.T_4 sells for 32; every other type sells for 28.
			return type == Chicken.T_4 ? 32 : 28;
		}

		public string getRankId (string key)
		{
			return "mcf_rank_" + key;
		}

		// The income that beats 1 % of players per unit: the game-over screen shows gold / getMaxIncome () %.
		public int getMaxIncome ()
		{
			return 100;
		}

		public bool isChickenFarm ()
		{
			// This stays false until initManager has run, because curGameType is null before then.
			return curGameType == "mcf";
		}
	}
}
