/*
 * Builds a modal dialog with two buttons. showDialog creates the layer, stores the caller's
 * handler, adds the layer to the current UI and only then calls initDialog. initDialog lays a
 * translucent shade over the whole game area, centres the panel, and adds the right button, the
 * left button and a scrolling localized message. Each button's label key is also its node name.
 * onMouseClick passes that name to the stored callback, clears the callback and removes the
 * dialog.
 */
using Microsoft.Xna.Framework;

namespace JaltaBex
{
    public class UIDialog : JaltaBexUILayer
    {
        /// <summary>
        /// Called with an empty first argument and the clicked button's name, which is its label
        /// key; it is set to null after the first click.
        /// </summary>
        public UIDialogEventHandler callback;
        public UIDialog() {}
        /// <summary>
        /// The finalizer only logs, so it shows when the collector reclaims a dialog.
        /// </summary>
        ~UIDialog() { JaltaBexConsole.writeLine("### UIDialog has ~UIDialog()..."); }

        public void initDialog(string msg, string leftBtn, string rightBtn)
        {
            // The black shade is sized to the full game area at 35% alpha and added before the
            // panel and buttons.
            JaltaBexSprite shade = new JaltaBexSprite(Color.Black);
            shade.size = MCF.gameSize;
            shade.alpha = 0.35f;
            shade.setPosition(MCF.centerPos);
            this.addChild(shade);

            JaltaBexSprite panel;
            Vector2 midPos = MCF.centerPos;
            panel = new JaltaBexSprite("ui_dialog_bg");
            panel.setScale(UI_SCALE);
            this.addChild(panel);
            panel.setPosition(midPos);

            // When the caller omits a label, the left button defaults to Key.REJECT and the right
            // button to Key.OK.
            if (leftBtn == null)
            {
                leftBtn = Key.REJECT;
            }

            if (rightBtn == null)
            {
                rightBtn = Key.OK;
            }
            // Buttons sit 95 units either side of centre with 75 added to Y; with centre (640,
            // 360), right lands at (735, 435) and left at (545, 435).
            createButton(rightBtn, 95, 75);
            createButton(leftBtn, -95, 75);

            JaltaBexScrollText txt = new JaltaBexScrollText(320, 110, 20, 2);
            txt.setTextColor(GameColor.ui_text);
            this.addChild(txt);
            txt.x = midPos.X;
            // The offsets net to 26 units above centre (29 - 55 = -26).
            txt.y = midPos.Y+29-55;
            // msg is treated as a localization key, not as display text.
            string text = JaltaBexLocalizedString.getString( msg);
            txt.setText(text);
            
        }

        private void createButton(string btnText, float posX, float posY)
        {
            Vector2 midPos = MCF.centerPos;
            JaltaBexButton btn = new JaltaBexButton("button_2_1", null, "button_2_2");
            this.addChild(btn);
            btn.setPosition(new Vector2(posX + midPos.X, posY + midPos.Y));
            btn.setScale(UI_SCALE);
            // The label key doubles as the node name, and onMouseClick hands it to the callback to
            // say which button was pressed.
            btn.name = btnText;
            btn.addEventListener("touch_ended", onMouseClick);
            btn.setLocalizeText(btnText);
            btn.setTextColor(GameColor.button_font);
        }

        public void onMouseClick(JaltaBexEvent e)
        {
            if (e.type == "touch_ended")
            {
                string mStr = e.target.name;
                if (callback != null)
                {
                    callback("", mStr);
                }
                // The handler reference is dropped before teardown; the clicked button's parent is
                // this dialog, because createButton adds buttons directly to it.
                callback = null;
                (e.target as JaltaBexNode).parent.removeFromParent(true);
            }
        }

        public static void showDialog(string msg, UIDialogEventHandler cb, string leftBtn = null, string rightBtn = null)
        {
            UIDialog layer = new UIDialog();
            // The field starts null, so += leaves it holding just cb.
            layer.callback += cb;
            // The layer is attached before initDialog builds its children.
            MCF.current.addUIObject(layer);
            layer.initDialog(msg, leftBtn, rightBtn);
        }

    }
}
