/*
 * Start screen. initStart adds the fence background, the play button, a two-column grid of six
 * icon buttons and the logo, and sends every button's touch_ended to onMouseClick, which acts by
 * button name. Play offers a restart-or-resume dialog when a saved game exists and restarts
 * directly otherwise. onStartGame starts the game and then calls hideLayer, which shows the
 * control layer and removes this layer. showLayer does the reverse, hiding the control layer.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System.IO.IsolatedStorage;


using JaltaBex.Platform;

namespace JaltaBex
{
	public class UIStartLayer : JaltaBexUILayer
	{
		public string[] btnNameArr=new string[] { "icon_more", "icon_rank", "icon_rate", "icon_share", "icon_settings","icon_help"};

		public JaltaBexButton startBtn;

		public void initStart() {
			System.GC.Collect();

			JaltaBexSprite bg=new JaltaBexSprite("fence");
			bg.setScale(UI_SCALE);
			bg.setAnchorPoint(new Vector2(.5f, 1f));
			this.addChild(bg);

			startBtn=new JaltaBexButton("button_1", "icon_play", "button_2");
			this.addChild(startBtn);
			float topY=-138f;
			startBtn.setPosition(new Vector2(0, topY));
			startBtn.setScale(0.299997f);

			startBtn.name="startBtn";

			startBtn.addEventListener("touch_ended", onMouseClick);
			 
			float sx=190f;
			float sy=60f;
			for (int i=0; i<btnNameArr.Length; i++) {
				string name=btnNameArr[i];
				JaltaBexButton btn= new JaltaBexButton("button_1", name, "button_2");
				this.addChild(btn);
				// Column is i%2 and row is floor(i/2). With sx 190, x is -98 or 92; y is -78, -138
				// and -198 for rows 0, 1 and 2.
				btn.x=(i%2)*sx-sx/2-3;
				btn.y=sy-(float)Math.Floor(i/2.0)*sy+topY;
				btn.setScale(0.2166645f);
				btn.name=name;
				btn.addEventListener("touch_ended", onMouseClick);
			}

			JaltaBexSprite logo=new JaltaBexSprite(JaltaBexUtils.toEnglishStr("game_logo"));
			logo.setPosition(new Vector2(0, -290));
			logo.setScale(0.399996f);
			this.addChild(logo);
			logo.name="logo";
		}

		public void hideLayer() {
			if(MCF.current.ctrlLayer != null)MCF.current.ctrlLayer.showLayer();
			// startBtn is removed and set to null, so a removed layer has to be built again with
			// initStart before it can be reused.
			startBtn.removeFromParent(true);
			startBtn=null;
			this.removeFromParent(true);
		}

		public void showLayer() {			
			if(MCF.current.ctrlLayer != null) {
				MCF.current.ctrlLayer.hideLayer();
			}
			this.isVisible=true;
		}

		/// <summary>
		/// Callback for the restart-or-resume dialog and for direct starts: OK resumes with
		/// startGame(false), RESTART starts over with startGame(true). Any other name does nothing,
		/// and the layer stays up.
		/// </summary>
		public void onStartGame(string t, string name) {
			if(name==Key.OK) {
				MCF.current.startGame(false);
				hideLayer();
			}
			else if(name==Key.RESTART){
				MCF.current.startGame(true);
				hideLayer();
			}
		}

		public void onMouseClick(JaltaBexEvent e) {
			if(e.type == "touch_ended") {
				string curName=e.target.name;

				if(curName=="startBtn") {
					// checkLastSaveGame decides whether the player gets a choice; with no saved
					// game, play goes straight to a restart.
					if(MCF.current.checkLastSaveGame()) {
						UIDialog.showDialog(Key.RESTART_OR_RESUME, onStartGame, Key.RESTART, Key.OK);
					}else{
						onStartGame("", Key.RESTART);
					}
				}
				else if(curName=="soundBtn") {
					JaltaBexButton btn=e.target as JaltaBexButton;
					if(btn.icon.name=="icon_sound_off") {
						JaltaBexAudioManager.getInstance().setEnabled(true);
						btn.setIcon("icon_sound_on");
					}
					else {
						JaltaBexAudioManager.getInstance().setEnabled(false);
						btn.setIcon("icon_sound_off");
					}
				}
				else if(curName=="icon_settings") {
					MCF.current.showUISettings();
				}
				else if(curName=="icon_help") {
					MCF.current.showUIHelp();
				}
				else if(curName=="icon_rate") {
					JaltaBexRateManager.getInstance().showRateAlert();
				}
				else if(curName=="icon_share") {
					JaltaBexShareManager.getInstance().showScreenShotShareUI(null);
				}
				else if(curName=="icon_iap") {
					if(!MCF.isProVersion)MCF.current.restoreTranstions();
				}
				else if(curName=="icon_rank") {
					JaltaBexGameCenterManager.getInstance().showLeadboard("");
				}
				else if(curName=="icon_more") {
					JaltaBexGameManager.current.showAllGames();
				}

				JaltaBexConsole.writeLine("onMouseClick:", curName);
			}
		}

		~UIStartLayer() {
			JaltaBexConsole.writeLine("UIStartLayer has been deinit...");
		}
	}
}
