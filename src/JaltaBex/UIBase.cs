/*
 * Base class for popup panels. initLayer adds a full-screen black mask at 35% alpha and a centred
 * child layer. That layer holds the background sprites, an optional title, an optional bottom
 * button and an optional close button, and is left at scale 0. showLayer animates the layer in.
 * hideLayer animates it out and, when the animation ends, hides the popup and can remove it. Every
 * button uses onMouseClick, which hides the popup for close names and then passes the button name
 * to the virtual onTouchEvent for subclasses.
 */
using Microsoft.Xna.Framework;

namespace JaltaBex	
{
	public class UIBase : JaltaBexUILayer
	{
		public JaltaBexButton closeBtn;

		public JaltaBexButton bottomBtn;

		public JaltaBexUILayer layer;

		/// <summary>
		/// When true, the end of hideLayer's animation also removes this popup from its parent.
		/// </summary>
		public bool bRemove = false;

		/// <summary>
		/// Must run before showLayer, hideLayer or getLayerChildByName, since they use layer. A
		/// null panelStr falls back to "ui_common_bg", and a null basePanel skips the base sprite.
		/// </summary>
		public void initLayer (string panelStr, string tTxt, string btnText, bool closeBtn = false, string basePanel = "ui_base_bg")
		{
			JaltaBexSprite maskLayer = new JaltaBexSprite (Color.Black);
			maskLayer.size = JaltaBexGame.gameSize;
			maskLayer.alpha = 0.35f;
			maskLayer.setPosition (JaltaBexGame.centerPos);
			this.addChild (maskLayer);

			layer = new JaltaBexUILayer ();
			this.addChild (layer);
			layer.setPosition (JaltaBexGame.centerPos);


			if (panelStr == null) {
				panelStr = "ui_common_bg";
			}
			if (basePanel != null) {
				JaltaBexSprite base1 = new JaltaBexSprite (basePanel);
				base1.setScale (UI_SCALE); 
				layer.addChild (base1);
			} 
			JaltaBexSprite mainBg = new JaltaBexSprite (panelStr);
			mainBg.setScale (UI_SCALE);
			layer.addChild (mainBg);

			if (tTxt != null) { 
				MCF.createShadowText (layer, tTxt, 0, -152, 32, 100, JaltaBexTextAlign.CENTER);
			}

			if (btnText != null) {
				bottomBtn = new JaltaBexButton ("button_2_1", null, "button_2_2");
				layer.addChild (bottomBtn);
				bottomBtn.setPosition (new Vector2 (0, 136));
				bottomBtn.setScale (UI_SCALE);
				bottomBtn.name = btnText;
				bottomBtn.addEventListener (JaltaBexEvent.TOUCH_ENDED, onMouseClick);
				bottomBtn.setLocalizeText (btnText);
				bottomBtn.setTextColor(GameColor.button_font);
			}
			if (closeBtn) {
				JaltaBexButton close = new JaltaBexButton ("button_1", "icon_close", "button_2"); 
				close.setPosition (new Vector2 (265, -148));
				layer.addChild (close);
				close.setScale (UI_SCALE);
				close.name = "closeBtn";
				// This second call replaces the UI_SCALE set just above with 0.18.
				close.setScale (0.18f);
				close.addEventListener (JaltaBexEvent.TOUCH_ENDED, onMouseClick);
			}
			// Scale 0 keeps the panel unseen until showLayer, even though the popup itself is
			// already visible.
			layer.setScale (0);
			this.isVisible = true;

		}
		public virtual void onTouchEvent (string name){
		}
		public override void dispose ()
		{
			if (closeBtn != null) {
				closeBtn.removeFromParent ();
				closeBtn = null;
			}
			if (layer != null) {
				layer.removeFromParent ();
				layer = null;
			}
			if (bottomBtn != null) {
				bottomBtn.removeFromParent ();
				bottomBtn = null;
			}
			base.dispose ();
		}
		public void onMouseClick (JaltaBexEvent e)
		{
			if (e.type == JaltaBexEvent.TOUCH_ENDED) {
				string name = e.target.name;
				// After closing, onTouchEvent still receives the name.
				if (name == "closeBtn" || name == "close") {
					hideLayer ();
				}
				onTouchEvent (name);
				JaltaBexConsole.writeLine ("onMouseClick:", name);
			}
		}
		/// <summary>
		/// The target scale is 1.65, or 1.35 on a pad. The layer starts at scale 1 and half alpha,
		/// overshoots to 1.75 in 0.10 s and settles to 1.65 in 0.05 s while fading to full alpha
		/// over 0.10 s.
		/// </summary>
		public virtual void showLayer ()
		{
			float panelScale = 1.65f;
			if (JaltaBexGame.current.isPad ()) {
				panelScale = 1.35f;
			}
			this.isVisible = true;
			layer.alpha = 0.5f;

			layer.setScale (1f);
			JaltaBexAction act = JaltaBexAction.scale (panelScale + 0.1f, 0.10f);
			JaltaBexAction act1 = JaltaBexAction.scale (panelScale, 0.05f);
			JaltaBexAction seq = JaltaBexAction.sequence (act, act1);
			JaltaBexAction act2 = JaltaBexAction.fadeAlpha (1f, 0.10f);
			JaltaBexAction act3 = JaltaBexAction.group (seq, act2);
			layer.runAction (act3);			
		}
		public JaltaBexNode getLayerChildByName (string name)
		{
			return layer.getChildByName (name);
		}

		/// <summary>
		/// On a phone the layer grows to 1.75 and then shrinks to 1.55 while its alpha drops to
		/// 0.75. The next showLayer resets scale and alpha before it animates.
		/// </summary>
		public virtual void hideLayer ()
		{ 
			float panelScale = 1.65f;
			if (JaltaBexGame.current.isPad ()) {
				panelScale = 1.35f;
			}
			JaltaBexAction act = JaltaBexAction.scale (panelScale + 0.1f, 0.10f);
			JaltaBexAction act1 = JaltaBexAction.scale (panelScale - 0.1f, 0.05f);
			JaltaBexAction seq = JaltaBexAction.sequence (act, act1);

			JaltaBexAction act2 = JaltaBexAction.fadeAlpha (0.95f, 0.10f);
			JaltaBexAction act3 = JaltaBexAction.fadeAlpha (0.75f, 0.05f);
			JaltaBexAction seq1 = JaltaBexAction.sequence (act2, act3); 

			JaltaBexAction act4 = JaltaBexAction.group (seq, seq1); 
			layer.runAction (act4, () => {
				layer.removeAllActions ();
				this.isVisible = false;
				if (bRemove) {
					this.removeFromParent ();
				}
			});
		}
		~UIBase ()
		{
			JaltaBexConsole.writeLine ("### UIBase has ~UIBase()...");
		}

	}
}
