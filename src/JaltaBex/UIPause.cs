/*
 * Overlays a pause screen: a translucent black mask over the whole game area, a note panel with
 * localized pause text, and a centered play button. The constructor builds nothing, so initPause
 * must be called before the layer is shown. Tapping play resumes the game through MCF.current and
 * removes this layer from its parent.
 */
using Microsoft.Xna.Framework;

namespace JaltaBex
{
	public class UIPause: JaltaBexUILayer
	{
		public UIPause ()
		{
			
		}

		public void initPause( ){
			
			Vector2 gameSize = JaltaBexGame.gameSize ;
			Vector2 centerPos = JaltaBexGame.centerPos;
			JaltaBexSprite mask = new JaltaBexSprite ( Color.Black);
			this.addChild (mask);			
			// The mask is touch-enabled and sized to the full game area.
			mask.isTouchEnabled = true ;
			mask.size =  gameSize ;
			mask.setPosition (centerPos);
			mask.alpha = 0.35f ;

			JaltaBexSprite bg = new JaltaBexSprite ( "feed_note_bg");
			bg.setScale( UI_SCALE );
			this.addChild (bg);
			bg.setPosition ( new Vector2( centerPos.X , centerPos.Y - 100 ) );

			JaltaBexText txt = new JaltaBexText ("", 320f);
			this.addChild (txt);
			txt.fontSize = 25;
			txt.fontColor = GameColor.ui_text;
			txt.setLocalizeText(  Key.PAUSE_DESC);
			txt.setPosition (bg.getPosition ());


			JaltaBexButton play = new JaltaBexButton ("button_1", "icon_play", "button_2");
			this.addChild (play);
			play.setScale (0.44999552f);
			play.name = "play" ;

			play.x =  gameSize.X / 2  ;
			play.y =  gameSize.Y / 2  ;

			play.addEventListener ("touch_ended", onMouseClick);



		}


		void onMouseClick( JaltaBexEvent e ){
			if (e.type == "touch_ended") {

				MCF.current.resumeGame ();

				// The layer removes itself, so a new UIPause must be built for the next pause.
				this.removeFromParent (true);
			}
		}

		~ UIPause(){
			JaltaBexConsole.writeLine("### UIPause has ~UIPause()...");
		}
	}
}
