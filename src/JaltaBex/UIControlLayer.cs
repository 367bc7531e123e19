/*
 * The bottom control bar of the main screen. initControl places six icon buttons with captions
 * over a banner, starts the bar hidden and sets up the rewarded-video button. Each button is named
 * after its icon, and onMouseDown maps that name to a call on MCF.current. A separate
 * "videoReward" button tracks whether an ad is ready in isVideoRewardEnabled. Finishing an ad, or
 * tapping the disabled button on desktop, sends star sprites toward the settings icon, and each
 * star adds one to MCF.current.starCount.
 */
using Microsoft.Xna.Framework;
using JaltaBex.Platform;

namespace JaltaBex	
{
	public class UIControlLayer : JaltaBexUILayer
	{
		public JaltaBexText scoreTxt = new JaltaBexText ("");

		public JaltaBexText targetScoreTxt = new JaltaBexText ("");

		public JaltaBexText lvTitleTxt = new JaltaBexText ("");
		public JaltaBexText lvTxtTxt = new JaltaBexText ("");

		public string[] ass = new string[]{ "继续", "退出" };

		public string[] assEn = new string[]{ "Resume", "Exit" };

		public JaltaBexButton button;

		public JaltaBexButton itemBtn;

		public JaltaBexSprite banner;

		public int timeCount;

		public JaltaBexMovieClip hammerMc;

		public JaltaBexUILayer ballSelectLayer;

		public string stepsStr = "";

		public string timeStr = "";

		/// <summary>
		/// ctrlArr and keyArr are parallel: index i gives the button's image and name, and its
		/// caption key.
		/// </summary>
		public string[] ctrlArr = new string[]{"icon_settings", "icon_harvest", "icon_shop", "icon_feed", "icon_analysis", "icon_formation"};

		public string[] keyArr = new string[]{Key.SETTINGS, Key.MARKET, Key.SHOP, Key.FEED, Key.ANALYSIS, Key.FORMATION};

		private bool isVideoRewardEnabled;

		public UIControlLayer ()
		{
		}


		public void initControl ()
		{
			stepsStr = JaltaBexLocalizedString.getString ("Steps");
			timeStr = JaltaBexLocalizedString.getString ("Time");

			float scale = 1.5f;
			float offsetX = 120;
			// The pad branch assigns the same values as the defaults.
			if (JaltaBexGame.current.isPad ()) {
				scale = 1.5f;
				offsetX = 120;
			}
			banner = new JaltaBexSprite ("ctrl_banner");
			this.addChild (banner);
			banner.name = "banner-bottom";
			banner.setScale (UI_SCALE * scale);
			for (int i = 0; i < ctrlArr.Length; i++) {
				string itemStr = ctrlArr [i];
				JaltaBexButton node = new JaltaBexButton ("button_1", itemStr, "button_2");
				this.addChild (node);
				node.name = itemStr;
				node.setScale (UI_SCALE);
				node.addEventListener (JaltaBexEvent.TOUCH_ENDED, onMouseDown);
				// With offsetX 120, i = 0 gives x -300 and i = 5 gives x 300, so the buttons are
				// centred at ±60, ±180 and ±300.
				node.x = (i - 3) * offsetX + offsetX / 2;
				node.y = banner.y - 8;

				// updateLocalizedStrings later finds this caption by key and by key + "_shadow".
				MCF.createShadowText (this, keyArr [i], node.x, node.y + 55, 20, 120, JaltaBexTextAlign.CENTER);
			}
			hideLayer ();

			// On devices the reward button is only created once onVideoRewardCallBack reports
			// COMPLETE or LEFT. On desktop it is created now.
			if (!JaltaBexGame.isDesktop) {
				JaltaBexTime.setTimeout (loadRewardAd, 5);
			} else {
				showVideoReward ();
			}
				
		}

		/// <summary>
		/// When enabled, the tap resets the button's animation, dims it, plays an ad and disables
		/// the button until the callback re-checks. When disabled, desktop grants one star directly
		/// and devices do nothing.
		/// </summary>
		public void onGetReward (JaltaBexEvent e)
		{
			if (e.type == JaltaBexEvent.TOUCH_ENDED) {
				JaltaBexNode node = e.target as JaltaBexNode;
				if (e.target.name == "videoReward") {

					if (isVideoRewardEnabled == true) {
						node.removeAllActions ();
						node.setScale (0.5f);
						node.rotation = 0;
						node.alpha = 0.5f;

						JaltaBexAdManager.getInstance ().showRewardVideoAds (onVideoRewardCallBack);
						isVideoRewardEnabled = false;
					} else {
						if(JaltaBexGame.isDesktop){
							showGetRewards(1, node);
						}
					}

				}
			}
		}
		/// <summary>
		/// Creates the button at (420, 0) only once, then reflects ad readiness. A ready ad gives a
		/// rotating, fully opaque, enabled button; otherwise the button is dimmed and disabled.
		/// </summary>
		public void showVideoReward ()
		{
			string key = "videoReward"; 
			JaltaBexButton node = null;
			JaltaBexNode ndNode = getChildByName (key);
			if (ndNode == null) {
				Vector2 pos = new Vector2 (420, 0); 
				node = new JaltaBexButton ("icon_hongbao", null, null);
				this.addChild (node);
				node.position = pos;
				node.setScale (0.5f); 
				node.addEventListener (JaltaBexEvent.TOUCH_ENDED, onGetReward);
				node.alpha = 0.5f;
				node.name = key;
				ndNode = node;
			}
			if (JaltaBexAdManager.getInstance ().isRewardVideoAdsReady ()) {
				JaltaBexGame.current.presenceNodeAsRotate (ndNode, 0.5f);
				ndNode.alpha = 1;
				isVideoRewardEnabled = true;
			} else {

				ndNode.alpha = 0.5f;
				isVideoRewardEnabled = false;
			}
		}
		/// <summary>
		/// When no ad is ready, this calls showRewardVideoAds with the same callback, then logs the
		/// readiness flag.
		/// </summary>
		public void loadRewardAd ()
		{

			bool ready = JaltaBexAdManager.getInstance ().isRewardVideoAdsReady ();
			if (ready == false) {
				JaltaBexAdManager.getInstance ().showRewardVideoAds (onVideoRewardCallBack);
			}
			JaltaBexConsole.writeLine ("load Reward ad:" + ready);
		}

		/// <summary>
		/// Each of the cnt star sprites flies from node's position to the settings icon and calls
		/// addReward when it arrives. The settings icon must exist, so initControl must have run.
		/// </summary>
		public void showGetRewards (int cnt, JaltaBexNode node)
		{
			string file = "star";

			JaltaBexNode hat = getChildByName ("icon_settings");
			for (int i = 0; i < cnt; i++) {
				JaltaBexRewardSprite reward = new JaltaBexRewardSprite (file);
				this.addChild (reward);
				reward.name = file;
				reward.size = new Vector2 (32, 32);
				reward.show (node.position, hat.position, addReward);

			}
		}
		void addReward (JaltaBexRewardSprite reward)
		{
			MCF.current.starCount += 1; 
		}
		/// <summary>
		/// COMPLETE refreshes the button and grants one star from it. LEFT only refreshes. ERROR
		/// retries loadRewardAd after a delay of 60. Any other state is ignored.
		/// </summary>
		public void onVideoRewardCallBack (JaltaBexRewardVideoEvent e)
		{
			JaltaBexRewardVideoState state = (JaltaBexRewardVideoState)e.data;
			if (state == JaltaBexRewardVideoState.COMPLETE) {
				string key = "videoReward"; 
				showVideoReward ();
				JaltaBexNode node = getChildByName (key);

				showGetRewards (1, node); 
			} else if (state == JaltaBexRewardVideoState.LEFT) {
				showVideoReward ();
			} else if (state == JaltaBexRewardVideoState.ERROR) {
				JaltaBexTime.setTimeout (loadRewardAd, 60);
			}
		}
		/// <summary>
		/// Both the caption and its shadow are reset to size 20 and localized again. A missing node
		/// named key or key + "_shadow" makes the cast yield null.
		/// </summary>
		public void updateLocalizedStrings ()
		{
			for (int i = 0; i < keyArr.Length; i++) {
				string key = keyArr [i];
				JaltaBexText text1 = getChildByName (key) as JaltaBexText;
				JaltaBexText shadowText = getChildByName (key + "_shadow") as JaltaBexText;
				shadowText.fontSize = 20;
				shadowText.setLocalizeText (key);
				text1.fontSize = 20;
				text1.setLocalizeText (key);
			}
		}
		public void showLayer ()
		{
			isVisible = true;
		}
		public void hideLayer ()
		{
			isVisible = false;
		}
		/// <summary>
		/// Feeding is refused with the NO_FEED message when feed is 0 or less. Otherwise the game
		/// enters feeding mode, the bar hides, and the feed layer and first-run note appear. The
		/// formation button also hides the bar.
		/// </summary>
		public void onMouseDown (JaltaBexEvent e)
		{
			if (e.type == JaltaBexEvent.TOUCH_ENDED) {
				string name = e.target.name;
				if (name == "icon_shop") {
					MCF.current.showUIShop ();
				} else if (name == "icon_settings") {
					MCF.current.showUISettings (); 
				} else if (name == "icon_analysis") { 
					MCF.current.showUIAnalysisLayer (); 
				} else if (name == "icon_help") {
					MCF.current.showUIHelp ();
				} else if (name == "icon_feed") {
					if (MCF.current.feed <= 0) {
						MCF.current.showMsg (Key.NO_FEED);
						return;
					}
					MCF.current.isFeeding = true;
					this.hideLayer ();
					MCF.current.feedLayer.isVisible = true;
					MCF.current.showFirstRunFeedNote (); 

				} else if (name == "icon_harvest") {
					MCF.current.showUIMarket ();
				} else if (name == "icon_formation"){
					MCF.current.infoLayer.showFormation (true);
					this.hideLayer ();
				}
			}
		}


		~UIControlLayer ()
		{
			JaltaBexConsole.writeLine ("### UIControllLayer has ~UIControlLayer()...");
		}


	}
}
