/*
 * A popup statistics table built on UIBase. initAnalysis builds the panel with a rank button and
 * adds a share button. initDataLayer then fills a scroll layer with a title row and one row per
 * sortArr entry, with one text cell per keyArr column. Rows are named by their sortArr entry and
 * cells by their column key. That lets update find each label and refresh it from
 * MCF.current.getAnalysisData each time showLayer runs. Presses go through UIBase.onMouseClick to
 * onTouchEvent.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JaltaBex.Platform;

namespace JaltaBex
{
	public class UIAnalysisLayer : UIBase
	{

		public string[] nameArr = new string[]{"名称", "当前", "死亡", "总计", "售出", "收入"};

		/// <summary>
		/// Column widths as percentages of the 490-pixel row; they add up to 100.
		/// </summary>
		public int[] rateArr = new int[]{30, 15, 10, 15, 15, 15};

		public static string[] keyArr = new string[]{ Key.NAME, Key.CURRENT, Key.DEAD, Key.TOTAL, Key.SALES, Key.REVENUE};

		/// <summary>
		/// Order of the data rows. TOTAL appears both as a row here and as a column in keyArr.
		/// </summary>
		public static string[] sortArr = new string[]{ Key.EGG, Key.CHICKEN_1, Key.CHICKEN_2, Key.CHICKEN_3, Key.CHICKEN_4, Key.TOTAL};

		public JaltaBexScrollLayer dataLayer;

		public JaltaBexButton shareBtn;

		public UIAnalysisLayer ()
		{

		}
		public override void dispose ()
		{
			if (dataLayer != null) {
				dataLayer.removeFromParent ();
				dataLayer = null;
			}
			if (shareBtn != null) {
				shareBtn.removeFromParent ();
				shareBtn = null;
			}
			base.dispose ();
		}
		public void initAnalysis ()
		{ 
			initLayer (null, Key.ANALYSIS, Key.RANK, true, "ui_base_bg");
			initDataLayer ();
			// Moves the rank button left so it and the share button sit at x -120 and 120, both at
			// y 136.
			bottomBtn.x = -120;

			string shareStr = Key.SHARE;

			shareBtn = new JaltaBexButton ("button_2_1", null, "button_2_2");
			layer.addChild (shareBtn);
			shareBtn.setPosition (new Vector2 (120, 136));
			shareBtn.setScale (UI_SCALE);
			shareBtn.name = shareStr;
			shareBtn.addEventListener (JaltaBexEvent.TOUCH_ENDED, onMouseClick);
			shareBtn.setLocalizeText (shareStr);
			shareBtn.setTextColor (GameColor.button_font);


		}
		public void initDataLayer ()
		{
			dataLayer = new JaltaBexScrollLayer (490, 210, 490, 30, JaltaBexLayoutType.RIGHT);
			layer.addChild (dataLayer);
			dataLayer.x = 0;
			dataLayer.y = -15;
			float totalWidth = 490;
			string[] sortNameArr = sortArr;
			string[] keys = keyArr;

			// The loop runs sortArr.Length + 1 times: i = 0 is the title row, and i = 1 to 6 use
			// sortArr[i - 1].
			for (int i = 0; i <= sortNameArr.Length; i++) {
				JaltaBexScrollItem item = createScrollItem (i);
				dataLayer.addScorllItem (item);
				float baseX = 0;
				string name = "";
				if (i > 0) {
					name = sortNameArr [i - 1];
					item.name = name;
				} else {
					item.name = "title";
				}

				for (int j = 0; j < keys.Length; j++) {
					// Cell centres are measured from the row centre. For j = 0, subWidth is 147
					// and posX = 73.5 + 0 - 245 = -171.5. For j = 1, subWidth is 73.5 and posX =
					// 36.75 + 147 - 245 = -61.25.
					float subWidth = totalWidth * rateArr [j] / 100;
					float posX = subWidth / 2 + baseX - totalWidth / 2;
					baseX += subWidth;

					string labelKey = keys [j];
					// The title row draws a divider on the right edge of every column except the
					// last, and its text stays the column key.
					if (i == 0) {
						if (j < keys.Length - 1) {
							JaltaBexSprite line = new JaltaBexSprite ("ui_analysis_line");
							item.addChild (line);
							line.x = posX + subWidth / 2;
							line.setScale (UI_SCALE);
						}
					} else {
						
						// In data rows the first column shows the row key and every other column
						// shows the number for that row and column. The j == 1 branch gives the
						// same result as the else branch.
						if (j == 0) {
							labelKey = name;
						} else if (j == 1) {
							int current = MCF.current.getAnalysisData (name, labelKey);
							labelKey = "" + current;
						} else {
							labelKey = "" + MCF.current.getAnalysisData (name, labelKey);
						}
						
					}
					JaltaBexText label = createText (labelKey, subWidth, posX, GameColor.dark);
					item.addChild (label); 
					// update looks cells up by this name, so it must match the column key.
					label.name = keys [j];
				}
				
			}
		}

		JaltaBexText createText (string text, float width, float posX, Color color)
		{
			JaltaBexText text1 = new JaltaBexText (text, width); 
			text1.fontSize = 15; 
			text1.x = posX; 
			text1.fontColor = color;
			text1.setLocalizeText (text);
			return text1;
		}

		JaltaBexScrollItem createScrollItem (int i)
		{
			JaltaBexScrollItem item = new JaltaBexScrollItem ();

			JaltaBexSprite bg = new JaltaBexSprite ("ui_analysis_list_1");
			item.addChild (bg);
			bg.setScale (UI_SCALE);
			return item;
		}
		void onClickCallback (JaltaBexNode target, int index)
		{
			JaltaBexConsole.writeLine ("onClickCallback:", target, index);
		}
		/// <summary>
		/// Starts at child 1 to skip the title row and at column 1 to skip the name column. It
		/// needs initDataLayer to have run first.
		/// </summary>
		public void update ()
		{
			List<JaltaBexNode> children = dataLayer.getChildren ();
			string[] keys = keyArr;
			for (int i = 1; i < children.Count; i++) {
				JaltaBexScrollItem item = children [i] as JaltaBexScrollItem;
				for (int j = 1; j < keys.Length; j++) {
					string key = keys [j];
					JaltaBexText analysisLabel = item.getChildByName (key) as JaltaBexText;
					int result = MCF.current.getAnalysisData (item.name, key);
					analysisLabel.text = "" + result;
				}
			}
		}
		/// <summary>
		/// Values are refreshed before the open animation starts.
		/// </summary>
		public override void showLayer ()
		{ 
			update ();
			base.showLayer ();
		}

		/// <summary>
		/// RANK opens the leaderboard with an empty id, and SHARE opens screenshot sharing with the
		/// localized share text. Closing is handled in UIBase.onMouseClick.
		/// </summary>
		public override void onTouchEvent (string name)
		{
			if (name == Key.RANK) {
				JaltaBexGameCenterManager.getInstance ().showLeadboard ("");
			} else if (name == Key.SHARE) {
				string content = JaltaBexLocalizedString.getString(Key.SHARE_ANALYSIS);
				JaltaBexShareManager.getInstance ().showScreenShotShareUI (content);
			}
		}

		~UIAnalysisLayer ()
		{
			JaltaBexConsole.writeLine ("### UIAnalysisLayer has ~UIAnalysisLayer()...");
		}


	}
}
