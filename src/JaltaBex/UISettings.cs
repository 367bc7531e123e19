/*
 * Builds the settings panel, with a tab group that switches between a base page and a level page,
 * plus a language scroll list. The base page toggles music and sound. In the pro version it also
 * steps the seconds per game day through a fixed list and toggles automatic egg selling. The level
 * page selects difficulty 1 to 3 and offers star-based upgrades for levels above
 * MCF.current.maxLevel. initSettings must run once to build all pages; showLayer then calls update
 * to resync the selected language and day length, and closing saves day length and auto-sell
 * through MCF.current.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;



namespace JaltaBex
{
	public class UISettings:UIBase
	{
		/// <summary>
		/// Currently highlighted language background and level button; each new selection restores
		/// the previous one's normal texture before highlighting its own.
		/// </summary>
		public JaltaBexSprite lastSelectBg;
		public JaltaBexButton lastSelectLevelBtn;

		/// <summary>
		/// Index into secPerDayArr for the current MCF.time_per_day; update sets it and
		/// subDayPerSecond steps it.
		/// </summary>
		public int secPerDayIndex;
		public List<int> secPerDayArr ;
		
		public JaltaBexUILayer baseLayer;
		public JaltaBexScrollLayer languageLayer;
		public JaltaBexUILayer levelLayer;

		public JaltaBexText leftTxt;
		public JaltaBexText rightTxt;

		/// <summary>
		/// Star thresholds indexed by level minus one: level 2 needs 10 stars and level 3 needs 25.
		/// </summary>
		private int[] levelStarsArr ;

		public UISettings ()
		{
			List<int> arr = new List<int> ();
			arr.Add (5);
			arr.Add (7);
			arr.Add (10);
			arr.Add (15);
			arr.Add (20);
			arr.Add (30);
			arr.Add (60);

			secPerDayArr =  arr;

			levelStarsArr = new int[] { 0, 10, 25 };
		}


		/// <summary>
		/// Removes the three page layers and empties secPerDayArr before base.dispose; afterwards
		/// update and subDayPerSecond cannot run, as both read secPerDayArr.
		/// </summary>
		public override void dispose(){
			lastSelectBg = null;

			if (baseLayer != null) {
				baseLayer.removeFromParent(true);
				baseLayer = null;
			}
			
			if (languageLayer != null) {
				languageLayer.removeFromParent (true);
				languageLayer = null;
			} 
			
			if (levelLayer != null) {
				levelLayer.removeFromParent (true);
			}


			levelLayer = null;

			leftTxt = null;
			rightTxt = null;


			secPerDayArr.RemoveRange (0 , secPerDayArr.Count);
			secPerDayArr = null;

			base.dispose ();
		}

		//MARK INIT

		public void initSettings(){
			initLayer (null , null, Key.CLOSE ,   true , "ui_base_bg");

			string[] strArr = new string[]{ Key.BASE, Key.LEVEL };

			JaltaBexTabInfo[] tabInfoArr = new JaltaBexTabInfo [2];

			for( int i = 0 ; i < strArr.Length ; i++ ){

				JaltaBexTabInfo info = new JaltaBexTabInfo (strArr[i] , GameColor.button_shadow , GameColor.button_font );
				tabInfoArr[i] = info;
			}

			// Tab index 0 is BASE and 1 is LEVEL; selectTab passes the group's curTabIndex to
			// setTab.
			JaltaBexTabGroup tb = new JaltaBexTabGroup ("ui_settings_tab_2", "ui_settings_tab_1", tabInfoArr, 20 );
			layer.addChild ( tb );
			tb.setScale (0.4166625f );


			tb.x = -230;
			// Offsets the group from -124 by half its height.
			tb.y = -124 - tb.height/2 ;
	
			tb.align = JaltaBexTabGroupAlign.LEFT;

			tb.addEventListener ("tab_index_change" , selectTab);

			baseLayer = new JaltaBexUILayer();
			languageLayer = new JaltaBexScrollLayer ( 480, 210 , 2, 240 , 70 );
			levelLayer = new JaltaBexUILayer ();



			layer.addChild (baseLayer);
			layer.addChild (languageLayer);
			layer.addChild (levelLayer);




			// The pages must exist and be attached before their init methods add children to them.
			initBaseLayer();
			initLanguageLayer();
			initLevelLayer();

			setTab ( 0 );


		}

		//MARK: INIT


		public void initBaseLayer(){


			int y = -70 ;

			int musicState = MCF.current.getSettingsDataByKey ( Key.MUSIC);
			int soundState = MCF.current.getSettingsDataByKey( Key.SOUND);

			// State 1 picks btn_music_1 and state 0 picks btn_music_2, matching the textures
			// onClick sets.
			string musicRes = "btn_music_"+(2-musicState)   ;
			string soundRes = "btn_sound_"+(2-soundState)   ;




			Vector2 btnSize = new Vector2 (100, 100);

			JaltaBexSprite musicBtn = new JaltaBexSprite ( musicRes);
			musicBtn.name = "musicBtn" ;
			baseLayer.addChild ( musicBtn);
			musicBtn.addEventListener ( "touch_ended", onClick);
			musicBtn.size = btnSize;
			musicBtn.setPosition ( new Vector2 (-185, y));


			JaltaBexSprite soundBtn = new JaltaBexSprite (soundRes);
			soundBtn.name = "soundBtn";
			baseLayer.addChild ( soundBtn);
			soundBtn.addEventListener ( "touch_ended", onClick);
			soundBtn.size = btnSize;
			soundBtn.setPosition ( new Vector2 ( -85 , y ));

			// The day-length row and the auto-sell slider are built only in the pro version, so
			// leftTxt, rightTxt and sliderBtn are absent otherwise.
			y = 30 ;
			if (MCF.isProVersion) {
				//time
				JaltaBexSprite timeBg = new JaltaBexSprite ( "time_bg");
				timeBg.setScale (UI_SCALE);
				timeBg.setPosition ( new Vector2 ( 0 , y ) );
				baseLayer.addChild (timeBg);

				JaltaBexButton leftBtn = new JaltaBexButton ("btn_left_1", null , "btn_left_2" );
				leftBtn.name = "leftBtn";
				baseLayer.addChild (leftBtn);
				leftBtn.addEventListener ( "touch_ended" , onClick );

				leftBtn.setScale (UI_SCALE); 

				leftBtn.setPosition( new Vector2 ( 25 , y  ) );

				JaltaBexButton rightBtn = new JaltaBexButton ("btn_left_1", null , "btn_left_2");
				rightBtn.name = "rightBtn";
				baseLayer.addChild (rightBtn);
				rightBtn.addEventListener ( "touch_ended" , onClick );

				rightBtn.setScale (UI_SCALE);
				rightBtn.flipHorizontally ();
				rightBtn.setPosition( new Vector2 ( 195 , y  ) );

				leftTxt = new JaltaBexText ( "", 145 );
				leftTxt.fontColor = GameColor.ui_text ;
				leftTxt.setPosition ( new Vector2 ( -162 , y ) );
				baseLayer.addChild ( leftTxt );
				leftTxt.fontSize = 20;
				// The left label names one day; rightTxt is filled with the seconds by
				// updateTimePerDay.
				leftTxt.setLocalizeText ( "1 " + JaltaBexLocalizedString.getString (Key.DAY) );

				rightTxt = new JaltaBexText ( "", 145 );
				rightTxt.fontColor = GameColor.ui_text ;
				rightTxt.setPosition ( new Vector2 ( 106 , y ) );
				baseLayer.addChild ( rightTxt );
				rightTxt.fontSize = 20;

				// The slider goes back to the y of the music and sound buttons and sits to their
				// right at x 100.
				y= -70;


				int x =  100 ;

				JaltaBexSprite autoEggBg = new JaltaBexSprite ("slider_banner");
				autoEggBg.setScale(UI_SCALE);
				autoEggBg.setPosition (new Vector2 (x ,y));
				baseLayer.addChild (autoEggBg);


				JaltaBexButton slider = new JaltaBexButton ( "silder_bar_1" , null, "silder_bar_1" );
				slider.name = "sliderBtn";
				baseLayer.addChild (slider);
				slider.addEventListener ( "touch_ended" , onClick );

				slider.setScale( UI_SCALE );

				slider.setPosition (new Vector2 (x , y - 10) );



				JaltaBexText txt = new JaltaBexText ( "", 120 );
				txt.fontColor = GameColor.dark ;
				txt.setPosition ( new Vector2 ( x , y + 18) );
				baseLayer.addChild ( txt );
				txt.fontSize = 16;
				txt.setLocalizeText  ( Key.AUTO_SELL_EGG);

				// Sets the slider texture to the current autoSellEgg value.
				updateSliderBar();

			}


		}



		public void initLanguageLayer( ){



			languageLayer.x = -240;
			languageLayer.y = -90;

			List<LanguageConfig> arr = MCF.current.languageConfig;

			for (int i = 0; i < arr.Count; i++) {

				// Each item is named by its language code, which onClickCallback hands to
				// setAppLanguage.
				createScrollItem(languageLayer , arr[i]);

			}

			// One listener on the scroll layer handles every item; e.target is the tapped item.
			languageLayer.addEventListener ("touch_ended", onClickCallback);


		}

		public void initLevelLayer()
		{
			string[] strArr = new string[]{ Key.PRIMARY , Key.INTERMEDIATE , Key.SENIOR  };

			int curStars = MCF.current.starCount;

			// Progress labels for the level 2 and level 3 upgrades; e.g. 12 stars gives 12/10 and
			// 12/25.
			string[] starInfoArr = { curStars +"/"+levelStarsArr[1] ,  (curStars +"/"+levelStarsArr[2]) };

			int gameLevel = MCF.current.gameLevel;
			int maxLevel = MCF.current.maxLevel ;

			for (int i = 1; i <= 3 ; i++)
			{
				string icon = "ui_settings_lan_bg" ;
				if (i == gameLevel) {
					icon = "ui_settings_lan_selected";
				}
				JaltaBexButton levelBtn = new JaltaBexButton (icon, null, "ui_settings_lan_selected");
				levelLayer.addChild (levelBtn);
				levelBtn.name = "level_"+i ;
				levelBtn.setScale (UI_SCALE);
				levelBtn.addEventListener ("touch_ended", onChangeLevel);
				levelBtn.x = -108 ;
				// Rows by level: level 1 at y 49, level 2 at -15, level 3 at -79.
				levelBtn.y =  -(  ( i - 2 ) * 64 + 15 );

				levelBtn.setLocalizeText ( strArr[i-1] );
				levelBtn.setTextColor (GameColor.button_font);

				if (i == gameLevel) {
					lastSelectLevelBtn = levelBtn;
				}

				// Levels above maxLevel get an upgrade button; starInfoArr[i - 2] maps level 2 to
				// index 0 and level 3 to index 1, so maxLevel must be at least 1 or level 1 would
				// read index -1.
				if (i > maxLevel) {
					
					// Places the upgrade button 96 past the level button's right edge, using the
					// button's scaled half width.
					float X = levelBtn.x + 96 + levelBtn.width * UI_SCALE / 2 ;

					createUpgradeLevelButton ( "upgrade_" + i , starInfoArr[ i - 2] , new Vector2( X , levelBtn.y ));

				}


			}

		}



		/// <summary>
		/// The names upgrade_2 and upgrade_3 are what onUpgradeLevel and onPurchasePro look up.
		/// </summary>
		public void createUpgradeLevelButton( string name , string text , Vector2 pos ){
			JaltaBexButton upgradeBtn = new JaltaBexButton ( "button_2_1", "star" , "button_2_2" );
			levelLayer.addChild (upgradeBtn);
			upgradeBtn.name = name ;
			upgradeBtn.setScale (UI_SCALE);
				upgradeBtn.addEventListener ("touch_ended", onUpgradeLevel);
			upgradeBtn.setPosition ( pos );

			upgradeBtn.setText(text );
			upgradeBtn.setTextColor ( GameColor.button_font );

			// Moves the star icon left and the star count right inside the button.
			upgradeBtn.icon.x = -100 ;
			upgradeBtn.txt.x = 60 ;

		}

		/// <summary>
		/// A pro purchase unlocks level 3 with a star cost of 0 and hides both upgrade buttons; the
		/// null checks cover buttons never created because that level was already within maxLevel.
		/// </summary>
		public void onPurchasePro( string t , string id ){
			MCF.current.upgradeTo (3,0);
			JaltaBexNode upgrade3 = levelLayer.getChildByName ("upgrade_3");
			if (upgrade3 != null) {
				upgrade3.isVisible = false;
			}
			JaltaBexNode node = levelLayer.getChildByName ("upgrade_2");
			if (node != null) {
				node.isVisible = false ;
			}
		}

		public void onUpgradeLevel( JaltaBexEvent e ){

			if (e.type == "touch_ended") {
				string objName = e.target.name;

				int curStars = MCF.current.starCount;

				if (objName == "upgrade_2")
				{
					// Upgrades only when the stars reach the threshold, passing the threshold as
					// upgradeTo's second argument; with too few stars the tap does nothing.
					if (curStars >= levelStarsArr [1] ){
						MCF.current.upgradeTo (2 , levelStarsArr[1] );
						(e.target as JaltaBexNode).isVisible = false;
					} 
				}else if (objName == "upgrade_3") {
					if (curStars >= levelStarsArr [2]) {
						MCF.current.upgradeTo (3 , levelStarsArr [2] );
						(e.target as JaltaBexNode).isVisible = false;
					}
				} 

			}

		}

		public void onChangeLevel( JaltaBexEvent e ){

			if (e.type == "touch_ended") {

				// Level changes are refused while a game is running.
				if (MCF.current.isGameStart) {
					return;
				}

				JaltaBexButton btn = e.target as JaltaBexButton;

				// Names have the form level_N; skipping the six characters of level_ leaves N,
				// e.g. level_3 gives 3.
				int level = int.Parse ( e.target.name.Substring(6) );

				int maxLevel = MCF.current.maxLevel ;

				// Locked levels cannot be selected.
				if (level > maxLevel) {
					return;
				}

				if (lastSelectLevelBtn != null) {
					lastSelectLevelBtn.setTextureUp("ui_settings_lan_bg");
				}

				btn.setTextureUp("ui_settings_lan_selected");


				lastSelectLevelBtn = btn ;

				MCF.current.gameLevel = level ;

				JaltaBexConsole.writeLine (" Cur Game Level:" , level);

			}

		}

		private void onClickCallback( JaltaBexEvent e ){
			JaltaBexConsole.writeLine( "onClickCallback:" , e.target.name);

			// Restore the previous item's normal background before highlighting the tapped one.
			if (lastSelectBg != null) {
				lastSelectBg.texture = JaltaBexGame.getResource ("ui_settings_lan_bg");
			}

			JaltaBexSprite bg = ( e.target as JaltaBexScrollItem ).getChildByName("lan_bg") as JaltaBexSprite;
			bg.texture = JaltaBexGame.getResource ("ui_settings_lan_selected");
			lastSelectBg = bg;

			JaltaBexGame.current.setAppLanguage ( e.target.name );

			// Before the game layers exist only the language changes; otherwise ctrlLayer and
			// infoLayer both redraw their text.
			if (MCF.current.ctrlLayer == null) {
				return;
			}

			MCF.current.ctrlLayer.updateLocalizedStrings ();
			MCF.current.infoLayer.updateLocalizedStrings ();

		}

		public void onClick ( JaltaBexEvent e){
			if (e.type == "touch_ended") {
				string name = e.target.name;

				JaltaBexConsole.writeLine ("onClick:" , name );
				if (name == "musicBtn") {

					int musicState = MCF.current.getSettingsDataByKey (Key.MUSIC);

					JaltaBexSprite btn = (e.target as JaltaBexSprite);

					// Toggles between 1 and 0; turning music on also starts a random track.
					if ( musicState == 1 ) {
						musicState = 0;
						btn.texture = JaltaBexGame.getResource ("btn_music_2");
						JaltaBexAudioManager.getInstance ().setMusicEnabled (false);
					} else {
						musicState = 1;
						btn.texture = JaltaBexGame.getResource ("btn_music_1");
						JaltaBexAudioManager.getInstance ().setMusicEnabled (true);
						MCF.current.playRandomMusic ();
					}

					// Stored with false as the third argument; the final save in onTouchEvent
					// passes true.
					MCF.current.setSettingsDataDict (Key.MUSIC, musicState, false);


				} else if (name == "soundBtn") { 

					int soundState = MCF.current.getSettingsDataByKey (Key.SOUND);
					JaltaBexSprite btn = (e.target as JaltaBexSprite);

					if ( soundState == 1 ) {
						soundState = 0;
						btn.texture = JaltaBexGame.getResource ("btn_sound_2");
						JaltaBexAudioManager.getInstance ().setSoundEnabled (false);
					} else {
						soundState = 1;
						btn.texture = JaltaBexGame.getResource ("btn_sound_1");
						JaltaBexAudioManager.getInstance ().setSoundEnabled (true);
							
					}


					MCF.current.setSettingsDataDict (Key.SOUND, soundState, false);
				}else if (name == "leftBtn") {
					subDayPerSecond (-1);
				}else if (name == "rightBtn") {
					subDayPerSecond (1);
				} else if (name == "sliderBtn") {

					if (MCF.current.autoSellEgg) {
						// The flag changes at once on MCF.current and is written to settings data
						// when the panel closes.
						MCF.current.autoSellEgg = false;
					} else {
						MCF.current.autoSellEgg = true;
					}

					updateSliderBar();
				}

			}

		}

		public override void onTouchEvent ( string name ){
			if (name == Key.CLOSE ) {
		
				// On close, saves the day length and the auto-sell flag as 1 or 0, then recomputes
				// the day frames.
				int t = MCF.time_per_day;
				int v = 0 ;

				if (MCF.current.autoSellEgg) {
					v = 1;
				}

				MCF.current.setSettingsDataDict ( Key.TIME_PER_DAY , t , false );

				MCF.current.setSettingsDataDict ( Key.AUTO_SELL_EGG , v , true);

				MCF.current.setDayFrames ();

			}else if (name == "proBtn") {
				MCF.current.buyProVersion();
			}
		}

		public void updateSliderBar(){

			// Called only when sliderBtn exists: from the pro branch of initBaseLayer and from the
			// slider's own tap.
			JaltaBexButton slider = baseLayer.getChildByName ("sliderBtn") as JaltaBexButton;

			if (MCF.current.autoSellEgg) {
				slider.setTextureUp ("silder_bar_2");
				slider.setTextureDown ("silder_bar_2");


			} else {
				slider.setTextureUp ("silder_bar_1");
				slider.setTextureDown ("silder_bar_1");
			}

		}



		private void subDayPerSecond( int v ) {

			// Day length is locked while a game is running.
			if (MCF.current.isGameStart) {
				return;
			}

			secPerDayIndex += v ;

			// Clamp to the list bounds; e.g. index 6 (60s) plus 1 gives 7, held at 6, and index 0
			// minus 1 is held at 0.
			if (secPerDayIndex < 0) {
				secPerDayIndex = 0 ;
			}else if(secPerDayIndex >= secPerDayArr.Count){
				secPerDayIndex = secPerDayArr.Count - 1;
			}



			// MCF.time_per_day is static, so the new length takes effect game-wide at once,
			// followed by the label, Chicken timing and day frames.
			MCF.time_per_day =  secPerDayArr[ secPerDayIndex ] ;

			updateTimePerDay();

			MCF.current.setDayFrames();

		}




		public void setTab( int index){

			// Hide every page, then show one: 0 shows baseLayer, 1 and 2 show levelLayer, and
			// languageLayer stays hidden for every index.
			baseLayer.isVisible = false;
			languageLayer.isVisible = false;
			levelLayer.isVisible = false;

			if (index == 0) {
				baseLayer.isVisible = true;
			} else if (index == 1) {
				levelLayer.isVisible = true;
			} else if (index == 2) {
				levelLayer.isVisible = true;
			}

		}

		private void selectTab( JaltaBexEvent e)
		{
			JaltaBexTabGroup tab = e.target as JaltaBexTabGroup;

			this.setTab ( tab.curTabIndex );
		}


		/// <summary>
		/// Adds an item named by the language code, with a background named lan_bg that
		/// onClickCallback swaps between its normal and selected textures.
		/// </summary>
		private JaltaBexScrollItem createScrollItem( JaltaBexScrollLayer parent , LanguageConfig info  )
		{

			JaltaBexScrollItem node = new JaltaBexScrollItem ();
			parent.addScorllItem ( node );

			JaltaBexSprite bg = new JaltaBexSprite ( "ui_settings_lan_bg" );
			node.addChild( bg );
			bg.name = "lan_bg";
			bg.setScale ( UI_SCALE );

			node.name = info.code ;

			JaltaBexText infoTxt = new JaltaBexText ( "");

			node.addChild ( infoTxt);
			infoTxt.fontSize = 30 ;
			infoTxt.text = info.name ;
			infoTxt.fontColor = GameColor.dark ;
			infoTxt.setScale (0.75f);


			return node;


		}

		public void updateTimePerDay(){
			if (rightTxt != null) {
				// rightTxt exists only in the pro version; e.g. index 2 shows 10s.
				string txt = secPerDayArr [secPerDayIndex] + "s" ;
				rightTxt.setLocalizeText ( txt );
			}

			Chicken.setTime ();


		}

		public void update(){
			// MCF.time_per_day must be one of the listed values, because IndexOf returns -1
			// otherwise.
			secPerDayIndex = secPerDayArr.IndexOf( MCF.time_per_day);


			List<LanguageConfig> langConfigs = MCF.current.languageConfig;

			string appLang = MCFGame.getInstance().getAppLanguage() ;



			List<JaltaBexNode> arr = languageLayer.getChildren ();

			for( int i = 0 ; i < langConfigs.Count ; i++ ){
				
				string code = langConfigs [i].code;

				// Relies on the scroll layer's children being in languageConfig order, the order
				// initLanguageLayer added them in.
				JaltaBexNode node = arr [i];
				if (code == appLang)
				{
					// Builds a touch_ended event on the matching item so that onClickCallback
					// highlights the current language.
					JaltaBexEvent	e = JaltaBexEventManager.getEvent ("touch_ended");
					e.setEventDispatcher(node);
					onClickCallback(e);
					break;
				}
			}

			updateTimePerDay();
		}

		public override void showLayer(){
			update ();

			base.showLayer ();
		}

		/// <summary>
		/// Logs when the garbage collector finalizes the panel.
		/// </summary>
		~ UISettings ()
		{
			JaltaBexConsole.writeLine("### UISettings has deinit...");
		}

	}

}
