/*
 * Builds and drives a market panel where the player sells eggs and two chicken types, one row per
 * product. keyArr, iconArr, sellPrice and curCountArr are parallel arrays indexed by row, and each
 * row layer is named by its key so handlers can find it again. initMarket must run first to load
 * prices and build the rows; showLayer then resets every chosen count to 1 and refreshes the text.
 * Taps go through click, which reads the row key from the tapped button's parent, changes the
 * count or sells through MCF.current, then redraws that row and the gold total.
 */
using System;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace JaltaBex
{
	public class UIMarket:UIBase
	{
		public JaltaBexText goldTxt;

		/// <summary>
		/// Per-row amount the player has chosen to sell, kept within 0..owned stock by subCount and
		/// updateMarketList.
		/// </summary>
		public int[]	curCountArr ;
		/// <summary>
		/// Unit price per row; initMarket replaces these starting values with GameManager prices.
		/// </summary>
		public int[]	sellPrice ;

		/// <summary>
		/// Row keys; a key's index here is the index into every other per-row array, and the key is
		/// also the row layer's name.
		/// </summary>
		public List<string> keyArr;
		public string[] iconArr ;

		public UIMarket()
		{
			goldTxt = new JaltaBexText ("");

			curCountArr = new int[3] ;

			sellPrice = new int[] { 1, 28, 32 }  ;

			List<string> arr = new List<string> ();
			arr.Add (Key.EGG);
			arr.Add (Key.CHICKEN_3);
			arr.Add (Key.CHICKEN_4);

			keyArr = arr;

			iconArr = new string[]{ "egg", "icon_chicken_3", "icon_chicken_4" };
		}

		public void initMarket(){

			// Prices are fetched on every initMarket call, overwriting the constructor defaults.
			sellPrice[0] = GameManager.getInstance ().getEggPrice ();
			sellPrice[1] = GameManager.getInstance ().getChickenPrice (Chicken.T_3);
			sellPrice[2] = GameManager.getInstance ().getChickenPrice (Chicken.T_4);

			initLayer ("ui_market_bg", Key.MARKET, null, true, "ui_base_bg");

			goldTxt.setPosition (new Vector2(-205, -148));
			goldTxt.fontColor = GameColor.ui_text ;
			goldTxt.fontSize = 20;
			goldTxt.align = JaltaBexTextAlign.LEFT;
			layer.addChild (goldTxt);

			// Rows are built in keyArr order, so row i lines up with index i of the arrays.
			for (int i = 0; i < keyArr.Count; i++) {
				createMarketList (i, keyArr [i]);
			}

		}

		/// <summary>
		/// Builds one product row as a child layer named after its key, giving its controls the
		/// fixed names that click and updateMarketList look up by.
		/// </summary>
		public void createMarketList( int i , string name  ){
			JaltaBexUILayer ls = new JaltaBexUILayer ();

			layer.addChild (ls);

			JaltaBexConsole.writeLine ("layer layerDepth:" , ls.layerDepth);

			ls.name = name ;

			// Rows are spaced 92 apart starting at -72: rows 0, 1 and 2 sit at y -72, 20 and 112.
			ls.y = i * 92 - 72 ;

			JaltaBexSprite bg = new JaltaBexSprite ("ui_market_list");
			ls.addChild (bg);
			bg.setScale (UI_SCALE);

			JaltaBexConsole.writeLine ("bg layerDepth:" , bg.layerDepth);


			JaltaBexSprite icon = new JaltaBexSprite (iconArr[i]);
			ls.addChild (icon);
			icon.x = - 213;
			icon.setScale (0.2499975f);


			JaltaBexConsole.writeLine ("icon layerDepth:" , icon.layerDepth);

			JaltaBexButton leftBtn = new JaltaBexButton ("btn_left_1", null , "btn_left_2"  );
			ls.addChild (leftBtn);
			leftBtn.name = "leftBtn" ;
			// Each button must be a direct child of the row layer, because click takes the product
			// key from the tapped button's parent name.
			leftBtn.addEventListener ("touch_ended", click);
			leftBtn.setScale (0.2499975f);
			leftBtn.setPosition (new Vector2 (-155, 0));


			// Uses the same left-arrow textures as leftBtn and mirrors them with flipHorizontally.
			JaltaBexButton rightBtn = new JaltaBexButton ("btn_left_1", null , "btn_left_2"  );
			ls.addChild (rightBtn);
			rightBtn.name = "rightBtn" ;
			rightBtn.addEventListener ("touch_ended", click);
			rightBtn.setScale  (0.2499975f );
			rightBtn.flipHorizontally ();
			rightBtn.setPosition (new Vector2 (-35, 0));

			JaltaBexText countTxt = new JaltaBexText("");
			JaltaBexText sellTxt = new JaltaBexText("");
			JaltaBexText sellAllTxt = new JaltaBexText("");

			countTxt.setPosition (new Vector2(-93, 0));
			countTxt.fontColor = GameColor.ui_text ;
			countTxt.fontSize = 20;
			countTxt.name = "countTxt";
			ls.addChild (countTxt);
			// updateMarketList overwrites this text with the real count before the panel is shown.
			countTxt.text = "1/100";

			sellTxt.setPosition (new Vector2 (56, 28));
			sellTxt.fontColor = GameColor.dark ;
			sellTxt.fontSize = 16;
			sellTxt.name = "sellTxt";
			ls.addChild (sellTxt);
			sellTxt.text = "sell";

			sellAllTxt.setPosition (new Vector2 (186, 28));
			sellAllTxt.fontColor = GameColor.dark ;
			sellAllTxt.fontSize = 16;
			sellAllTxt.name = "sellAllTxt";
			ls.addChild (sellAllTxt);
			sellAllTxt.text = "sellall";

			JaltaBexButton sellBtn  = new JaltaBexButton("button_2_1",null , "button_2_2" );
			ls.addChild (sellBtn);
			sellBtn.name = "sellBtn" ;
			sellBtn.addEventListener ("touch_ended", click);
			sellBtn.setScale (0.2833305f);
			sellBtn.setPosition (new Vector2 (56, -6));
			sellBtn.setLocalizeText (Key.SELL);

			JaltaBexButton sellAllBtn = new JaltaBexButton("button_2_1",null , "button_2_2" );
			ls.addChild (sellAllBtn);
			sellAllBtn.name = "sellAllBtn" ;
			sellAllBtn.addEventListener ("touch_ended", click);
			sellAllBtn.setScale (0.2833305f);
			sellAllBtn.setPosition (new Vector2 (186, -6));
			sellAllBtn.setLocalizeText (Key.SELL_ALL);

			sellBtn.setTextColor (GameColor.dark);

			sellAllBtn.setTextColor (GameColor.dark);


		}

		public override void showLayer(){

			// update runs before base.showLayer, so counts and gold are current when the panel
			// appears.
			update ();

			base.showLayer ();

		}

		/// <summary>
		/// name must be one of keyArr's keys; otherwise IndexOf returns -1 and the array access
		/// throws.
		/// </summary>
		public void updateMarketList( string name){
			JaltaBexContainer ls = layer.getChildByName( name ) as JaltaBexContainer ;

			JaltaBexText countTxt = ls.getChildByName("countTxt") as JaltaBexText;
			JaltaBexText sellTxt = ls.getChildByName("sellTxt") as JaltaBexText;
			JaltaBexText sellAllTxt = ls.getChildByName("sellAllTxt") as JaltaBexText;

			int current = MCF.current.getAnalysisData ( name , Key.CURRENT ) ;

			int i = keyArr.IndexOf (name );


			// Stock may have dropped since the count was chosen, so the count is lowered to match;
			// e.g. a chosen 1 with 0 owned becomes 0, shown as 0/0.
			if (curCountArr [i] > current) {
				curCountArr [i] = current ;
			}
				
			int	curCount = curCountArr [i];

			// Example: with a price of 1, choosing 3 of 10 owned shows 3G for sell and 10G for
			// sell all.
			int curPrice = sellPrice[i] * curCount;

			int allPrice = sellPrice[i] * current ;

			countTxt.text = curCount + "/" + current;
			sellTxt.text = JaltaBexLocalizedString.getString (Key.REVENUE)+":" +curPrice+"G";
			sellAllTxt.text = JaltaBexLocalizedString.getString (Key.REVENUE) +":"+ allPrice+"G";
			
		}

		public void  update(){

			for (int i = 0; i < keyArr.Count; i++) {
				// Each showing starts every row at 1; updateMarketList then lowers it to 0 if
				// nothing is owned.
				curCountArr [i] = 1 ;
				updateMarketList (keyArr [i]);
			}

			goldTxt.text = "" + MCF.current.gold;

		}

		public void subCount ( string name , int v)
		{


		
			int current = MCF.current.getAnalysisData ( name , Key.CURRENT ) ;

			int index = keyArr.IndexOf (name);

		
			// Clamp to 1..current, or to 0 when nothing is owned; e.g. 5 of 5 plus 1 gives 6,
			// clamped back to 5, and 1 minus 1 gives 0, raised to 1.
			curCountArr [index] += v ;

			if (current == 0) {
				curCountArr [index] = 0 ;
			}else{

				int i = curCountArr [index] ;

				if( i < 1 ){
					curCountArr [index] = 1 ;
				}else if( i > current) {
					curCountArr [index] = current;
				}

			}
			updateMarketList (name);
		}



		public void click( JaltaBexEvent e ){

			if( e.type == "touch_ended"){


				JaltaBexNode target =  e.target as JaltaBexNode;
				string name = target.parent.name ;
				string objName = e.target.name;

				int i = keyArr.IndexOf (name );

				int current  = MCF.current.getAnalysisData ( name , Key.CURRENT ) ;

				if (objName == "leftBtn") {
					subCount ( name, -1);
				}else if(objName == "rightBtn") {
					subCount (name, 1);
				}else if( objName == "sellBtn" ){
					// Sales are skipped when nothing is owned; sell all passes -1 instead of a
					// count.
					if (current > 0) {
						MCF.current.sellProduct (name , curCountArr[i]);
					}
				}else if ( objName == "sellAllBtn"  ){
					if (current > 0) {
						MCF.current.sellProduct (name, -1);
					}
				}

				// Refresh after any button, since a sale changes both stock and gold.
				updateMarketList (name);

				goldTxt.text = "" + MCF.current.gold;

			}

		}

		/// <summary>
		/// Logs when the garbage collector finalizes the panel.
		/// </summary>
		~ UIMarket(){
			JaltaBexConsole.writeLine("### UIMarket has ~UIMarket()...");
		}
	}
}
