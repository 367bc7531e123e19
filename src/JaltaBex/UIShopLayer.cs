/*
 * Shop dialog that lists products from MCF.current.shopConfig and lets the player buy a chosen
 * quantity with gold. initShop builds the gold and count texts, the description box and the
 * left/right quantity buttons, then fills a scroll list with only the products whose mcf or mdf
 * flag (picked by the current game type) is above zero. Selecting a list item highlights it and
 * selectProduct stores its name and unit price, resets the quantity to 1 and shows its localized
 * "_desc" text. onTouchEvent handles Buy by multiplying price and quantity, checking gold and any
 * per-level limit, applying the product by its type, and only then taking the gold.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace JaltaBex
{
	public class UIShopLayer : UIBase {
		public UIShopLayer() {
		}

		public List<int> priceArr=new List<int>();

		public string curId;

		public JaltaBexText goldTxt=new JaltaBexText("");

		public List<string> idArr=new List<string>();

		public JaltaBexText countTxt=new JaltaBexText("1");

		public int curCount=1;

		public JaltaBexScrollText descTxt;

		private JaltaBexSprite lastSelectItem;

		private int curPrice;

		/// <summary>
		/// Y slots for super chickens, indexed by how many base chickens already exist: with 0 the
		/// slot is 2, with 1 it is 1.
		/// </summary>
		public int[] baseChickenPosY=new int[] { 2, 1, 3, 0, 4};

		public void initShop() {
			initLayer("ui_shop_bg", Key.SHOP, Key.BUY,true, "ui_base_bg");
			
			goldTxt.setPosition(new Vector2(-205, -151));
			goldTxt.fontColor=GameColor.ui_text;
			goldTxt.fontSize=20;
			goldTxt.align=JaltaBexTextAlign.LEFT;
			layer.addChild(goldTxt);
			countTxt.setPosition(new Vector2(193, 65));
			countTxt.fontColor=GameColor.ui_text;
			countTxt.fontSize=20;
			layer.addChild(countTxt);

			descTxt=new JaltaBexScrollText(150, 120, 15, 2);
			descTxt.setTextColor(GameColor.ui_text);
			layer.addChild(descTxt);
			descTxt.x=190;
			descTxt.y=-35;
			descTxt.setText("this is desc...");

			JaltaBexButton lb=new JaltaBexButton("btn_left_1", null, "btn_left_2");
			lb.name="leftBtn";
			layer.addChild(lb);
			lb.addEventListener("touch_ended", onMouseClick);
			lb.setScale(UI_SCALE);
			lb.setPosition(new Vector2(130, 65));

			JaltaBexButton rb=new JaltaBexButton("btn_left_1", null, "btn_left_2");
			rb.name="rightBtn";
			layer.addChild(rb);
			rb.addEventListener("touch_ended", onMouseClick);
			rb.setScale(UI_SCALE);
			rb.flipHorizontally();
			rb.setPosition(new Vector2(256, 65));

			bottomBtn.setPosition(new Vector2(195, 130));

			initShopList();
		}

		/// <summary>
		/// Builds one list row: a hidden "select" highlight, the background, the icon and the
		/// localized name and price. The item's name is the config name, which onClickCallback
		/// later uses to look up the product.
		/// </summary>
		private JaltaBexScrollItem createScrollItem(JaltaBexScrollLayer parent, ShopConfig info) {
			JaltaBexScrollItem item=new JaltaBexScrollItem();
			parent.addScorllItem(item);

			string cid=info.name;
			item.name=cid;

			JaltaBexSprite selected=new JaltaBexSprite("ui_shop_list_selected");
			item.addChild(selected);
			selected.isVisible=false;
			selected.name="select";
			selected.setScale(UI_SCALE);

			JaltaBexSprite bg=new JaltaBexSprite("ui_shop_list");
			item.addChild(bg);
			bg.name="shop_bg";
			bg.setScale(UI_SCALE);

			JaltaBexSprite icon=new JaltaBexSprite(info.icon);
			item.addChild(icon);
			icon.name="icon";
			icon.setScale(0.2166645f);
			icon.setPosition(new Vector2(-48, 0));

			JaltaBexText t2=new JaltaBexText("", 220);
			item.addChild(t2);
			t2.setLocalizeText(cid);
			t2.setPosition(new Vector2(30, -12));
			t2.fontColor=GameColor.dark;
			t2.setScale(0.5f);

			JaltaBexText priceTxt=new JaltaBexText("");
			item.addChild(priceTxt);
			priceTxt.setLocalizeText(info.price.ToString());
			priceTxt.setPosition(new Vector2(38, 15));
			priceTxt.fontColor=GameColor.ui_text;
			priceTxt.fontSize=20;
			priceTxt.setScale(0.75f);

			return item;
		}

		private void initShopList() {
			JaltaBexScrollLayer scrLayer=new JaltaBexScrollLayer(350, 278, 175, 80, 2);
			layer.addChild(scrLayer);
			scrLayer.x=-85;
			scrLayer.y=18;

			List<ShopConfig> shopList=MCF.current.shopConfig;
			String curGameType=GameManager.getInstance().curGameType;
			for(int i=0; i<shopList.Count; i++) {
				ShopConfig info=shopList[i];
				int product=info.mcf;
				if(curGameType=="mdf") product=info.mdf;
				if(product>0) {
					JaltaBexScrollItem item=createScrollItem(scrLayer, info);

					// Only config entry 0 is preselected, and only when it passes the product
					// filter; if entry 0 is filtered out, nothing starts selected. The synthetic
					// event carries "touch_ended" so that onClickCallback accepts it.
					if(i==0) {
						JaltaBexEvent evt=JaltaBexEventManager.getEvent("touch_item");
						evt.setData("touch_ended");
						evt.setEventDispatcher(item);
						onClickCallback(evt);
					}
				}
			}

			// Registered after the loop, so the preselection above calls the handler directly and
			// does not go through the listener.
			scrLayer.addEventListener("touch_item", onClickCallback);
		}

		private void onClickCallback(JaltaBexEvent e) {
			if(e.data as String=="touch_ended") {
				// lastSelectItem holds the highlight that is currently shown, so only one row is
				// highlighted at a time.
				if(lastSelectItem!=null)lastSelectItem.isVisible=false;
				JaltaBexScrollItem item=e.target as JaltaBexScrollItem;
				JaltaBexSprite selected=item.getChildByName("select") as JaltaBexSprite;
				lastSelectItem=selected;
				selected.isVisible=true;
				selectProduct(item.name);
			}
		}

		private void selectProduct(string name) {
			curCount=1;
			curName=name;
			curPrice=getProductPrice(name);
			string desc=JaltaBexLocalizedString.getString(name+"_desc");
			descTxt.setText(desc);
			update();
		}

		private ShopConfig getProductInfo(string name) {
			List<ShopConfig> arr=MCF.current.shopConfig;
			foreach (ShopConfig info in arr) {
				if(info.name==name) {
					return info;
				}
			}
			// Returns null when no config has this name.
			return null;
		}

		public int getProductPrice(string name) {
			List<ShopConfig> arr=MCF.current.shopConfig;
			foreach (ShopConfig info in arr) {
				if(info.name==name) {
					return info.price;
				}
			}
			// Unknown names cost 0.
			return 0;
		}


		public void update() {
			goldTxt.text=MCF.current.gold+"";
			countTxt.text=curCount+"";
		}

		public override void showLayer() {
			curCount=1;
			update();
			base.showLayer();
		}

		private void setProductCount(int v) {
			curCount+=v;
			// The quantity never goes below 1: at 1, the left button gives 0, which is set back to
			// 1.
			if(curCount<1)curCount=1;
			countTxt.text=curCount+"";
		}

		private String curName="";

		private void createPurchaseChicken(int cnt) {
			Vector2 gameCenter=JaltaBexGame.centerPos;
			// The product id is the last character of the product name, so the name must end in a
			// digit; a name ending in 2 gives id 2.
			int id=int.Parse(curName.Substring(curName.Length-1));
			for(int i=0; i<cnt; i++) {
				MCF.current.createChicken(gameCenter, id, false);
			}
		}

		public void createFeedMachine(int cnt) {
			Vector2 gameCenter=JaltaBexGame.centerPos;
			int id=int.Parse(curName.Substring(curName.Length-1));
			for(int i=0; i<cnt; i++) {
				MCF.current.createFeedMachine(gameCenter, id, 1);
			}
		}

		public void createCar(int cnt) {
			Vector2 gameCenter=JaltaBexGame.centerPos;
			int id=int.Parse(curName.Substring(curName.Length-1));
			for(int i=0; i<cnt; i++) {
				MCF.current.createCar(gameCenter,id, 1);
			}
		}

		public void createSuperChicken(int cnt) {
			for (int i=0; i<cnt; i++){
				// The slot is read from baseChickenPosY using the base chicken count at the time
				// of each call.
				MCF.current.createSuperChicken(new Vector2(0, 0), SuperChicken.DRE_LEFT, baseChickenPosY[MCF.current.baseChickenArr.Count]);
			}
		}

		/// <summary>
		/// Returns true when the purchase would go over the limit. The limit is 3, or 4 at level 2
		/// and 5 at level 3. For example, with 3 machines at level 1, buying 1 gives 4 &gt; 3, so
		/// the purchase is blocked.
		/// </summary>
		public bool checkPurchaseFeedMachineLimit(int cnt) {
			int c=MCF.current.feedMachineArr.Count+cnt;
			int limit=3;
			int lvl=MCF.current.gameLevel;
			if(lvl==3)limit=5;
			else if(lvl==2)limit=4;
			if(c<=limit)return false;
			else return true;
		}

		/// <summary>
		/// Same rule for base chickens, with a limit of 1, or 3 at level 2 and 5 at level 3.
		/// </summary>
		public bool checkPurchaseSuperChickenLimit(int cnt) {
			int c=MCF.current.baseChickenArr.Count+cnt;
			int limit=1;
			int lvl=MCF.current.gameLevel;
			if(lvl==3)limit=5;
			else if(lvl==2)limit=3;

			if(c<=limit)return false;
			else return true;
		}

		public override void onTouchEvent(string name) {
			JaltaBexConsole.writeLine("onMouseClick:", name);
			if(name==Key.CLOSE) {
				return;
			}
			if(name==Key.BUY) {
				int has=MCF.current.gold;
				// Total cost is unit price times quantity: a price of 50 with a count of 3 costs
				// 150. The units added are info.cnt times the count.
				int price=this.curPrice*this.curCount;

				ShopConfig info=getProductInfo(this.curName);
				int type=info.type;
				int cnt=info.cnt;
				if(has>=price) {
					if(type==1) {
						MCF.current.feed+=cnt*this.curCount;
					}
					else if(type==2) {
						createPurchaseChicken(cnt*this.curCount);
					}
					else if(type==3) {
						// Type 5 (cars) below is checked against this same feed machine count.
						if(checkPurchaseFeedMachineLimit(cnt*this.curCount)) {
							MCF.current.showMsg(Key.PURCHASE_LIMIT);
							// A blocked purchase returns before any gold is taken.
							return;
						}
						createFeedMachine(cnt*this.curCount);
					}
					else if(type==5) {
						if(checkPurchaseFeedMachineLimit(cnt*this.curCount)) {
							MCF.current.showMsg(Key.PURCHASE_LIMIT);
							return;
						}
						createCar(cnt*this.curCount);
					}
					else if(type==4) {
						if(checkPurchaseSuperChickenLimit(cnt*this.curCount) ) {
							MCF.current.showMsg(Key.PURCHASE_LIMIT);
							return;
						}
						createSuperChicken(cnt*this.curCount);
					}

					MCF.current.showMsg(Key.PURCHASE_SUCCESS);
					// Gold is taken only after the product has been applied, and update then
					// refreshes the display.
					MCF.current.gold-=price;
					update();
					return;
				}
				else {
					MCF.current.showMsg(Key.NOT_ENOUGH_MONEY);
					return;
				}
			}
			else if(name=="leftBtn") {
				setProductCount(-1);
			}
			else if(name=="rightBtn") {
				setProductCount(1);
			}
		}

		~UIShopLayer() {
			JaltaBexConsole.writeLine("### UIShopLayer has ~deinit...");
		}

	}
}
