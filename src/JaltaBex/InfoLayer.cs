/*
 * Builds and drives a banner layer that shows the current day, gold and feed values, with a pause
 * button and two buttons for showing or closing the formation banner. initInfo must run first: it
 * creates the text fields and the named buttons that the other methods read back with
 * getChildByName. Every button sends "touch_ended" to onMouseClick, which picks an action by the
 * button's name string, so the names set in initInfo must match those checks. The layer starts
 * hidden, and showLayer refreshes the three values from MCF.current.
 */
using Microsoft.Xna.Framework;

namespace JaltaBex
{
    public class InfoLayer: JaltaBexUILayer
    {
        /// <summary>
        /// The right-aligned "Day" label; the next three fields show the values refreshed by
        /// update.
        /// </summary>
        public JaltaBexText titleTxt;
        public JaltaBexText timeTxt;
        public JaltaBexText goldTxt;
        public JaltaBexText feedTxt;

        public void initInfo() {
            float gameWidth = JaltaBexGame.gameWidth;
            float gameHeight = JaltaBexGame.gameHeight;
            JaltaBexSprite banner = new JaltaBexSprite("info_banner");
            addChild(banner);
            banner.setScale(UI_SCALE);
            banner.x = 45f;
            // createText adds 45 to x to line up with the banner's x, so timeTxt lands at (77,
            // -25) next to the title at (45, -25).
            titleTxt = createText(0.0f, -25f, true);
            timeTxt = createText(32f, -25f, false);
            goldTxt = createText(30f, 0.0f, false);
            feedTxt = createText(30f, 25f, false);
            titleTxt.setLocalizeText(Key.DAY);
            titleTxt.fontSize = 16f;
            titleTxt.fontColor = GameColor.button_font;
            JaltaBexButton button = new JaltaBexButton("button_1", "icon_pause", "button_2");
            this.addChild(button);
            button.x = gameWidth - 60f;
            button.setScale(UI_SCALE);
            button.addEventListener("touch_ended", onMouseClick);
            button.name = "pauseBtn";
            button.y = 0.0f;
            JaltaBexButton button2 = new JaltaBexButton("button_1", "icon_show", "button_2");
            this.addChild(button2);
            button2.x = gameWidth - 60f;
            button2.setScale(UI_SCALE);
            button2.addEventListener("touch_ended", onMouseClick);
            button2.name = "showFormationBtn";
            // This y is inside the layer, so the layer's own y of 80, set below, is added to it.
            button2.y = gameHeight - 80f - 10f;
            button2.isVisible = false;
            string closeIcon = "icon_formation_close";
            JaltaBexButton button3 = new JaltaBexButton("button_1", closeIcon, "button_2");
            addChild(button3);
            button3.name = "formationCloseBtn";
            button3.setScale(UI_SCALE);
            button3.addEventListener("touch_ended", onMouseClick);
            button3.x = gameWidth / 2f;
            button3.isVisible = false;
            this.y = 80f;
            // The layer stays hidden until showLayer is called.
            this.hideLayer();
        }

        public void updateLocalizedStrings() {
            this.titleTxt.fontSize = 16f;
            this.titleTxt.setLocalizeText(Key.DAY);
        }

        /// <summary>
        /// With true, the formation banner is shown and the close button appears; with false, the
        /// banner is hidden and ctrlLayer is shown again.
        /// </summary>
        public void showFormation(bool b) {
            if (b)
                MCF.current.formationBanner.showLayer();
            else {
                MCF.current.formationBanner.hideLayer();
                MCF.current.ctrlLayer.showLayer();
            }
            // The flag is passed inverted, so the toggle icon reads "icon_hide" while the banner
            // is open and "icon_show" while it is closed.
            updateShowFormationBtnStatu(!b);
            JaltaBexButton showBtn = getChildByName("showFormationBtn") as JaltaBexButton;
            getChildByName("formationCloseBtn").isVisible = b;
            showBtn.isVisible = b;
        }

        private void updateShowFormationBtnStatu(bool b) {
            JaltaBexButton child = getChildByName("showFormationBtn") as JaltaBexButton;
            if (b)
                child.setIcon("icon_show");
            else
                child.setIcon("icon_hide");
        }

        public void onMouseClick(JaltaBexEvent e) {
            if (!(e.type == "touch_ended"))
                return;
            string name = e.target.name;
            if (name == "cameraBtn") {
                JaltaBex.Platform.JaltaBexShareManager.getInstance().captrueScreenShot();
                UIDialog.showDialog(Key.SAVE_OR_SHARE, onDialogCallback, Key.SAVE, Key.SHARE);
            } else if (name == "showFormationBtn") {
                // b holds the visibility from before the toggle, so after hiding a visible banner
                // the icon becomes "icon_show", and after showing it the icon becomes "icon_hide".
                bool b = MCF.current.formationBanner.isVisible;
                if (b)
                    MCF.current.formationBanner.hideLayer();
                else
                    MCF.current.formationBanner.showLayer();
                this.updateShowFormationBtnStatu(b);
            } else if (name == "pauseBtn")
                MCF.current.showUIPause();
            else {
                // Clicks on any other name are ignored.
                if (!(name == "formationCloseBtn"))
                    return;
                this.showFormation(false);
                MCF.current.freeFormation();
            }
        }

        /// <summary>
        /// Only the chosen button's name is used; tag is ignored, and a name other than Key.SAVE or
        /// Key.SHARE does nothing.
        /// </summary>
        private void onDialogCallback(string tag, string name) {
            JaltaBexConsole.writeLine("onDialogCallback:", name);
            if (name == Key.SAVE)
                JaltaBex.Platform.JaltaBexShareManager.getInstance().saveCaptrueScreenShot();
            else {
                if (!(name == Key.SHARE))
                    return;
                JaltaBex.Platform.JaltaBexShareManager.getInstance().shareCaptrueScreenShot();
            }
        }

        public void showLayer() {
            this.isVisible = true;
            // Refreshing here keeps the values current each time the layer is shown.
            this.update();
        }

        public void hideLayer() {
            this.isVisible = false;
        }

        public void update() {
            // Appending "" turns each number into its text form.
            timeTxt.text = MCF.current.day + "";
            goldTxt.text = MCF.current.gold + "";
            feedTxt.text = MCF.current.feed + "";
        }

        /// <summary>
        /// Every text starts at font size 18 in GameColor.ui_text; the title then overrides the
        /// size to 16 and the color to button_font.
        /// </summary>
        public JaltaBexText createText(float x, float y, bool bRight) {
            JaltaBexText txt = new JaltaBexText("");
            if (bRight)
                txt.align = JaltaBexTextAlign.RIGHT;
            this.addChild(txt);
            txt.fontSize = 18f;
            txt.setPosition(new Vector2(x + 45f, y));
            txt.fontColor = GameColor.ui_text;
            return txt;
        }
    }
}
