/*
 * Builds the game-over panel. initGameOver first has initLayer create a shade and a centred child
 * layer. It then fills that layer with the total gold and a localized sentence whose "80" is
 * replaced by a computed figure. Three revenue columns each get an icon, a round button and a
 * label, followed by restart and share buttons. The panel starts at scale 0 and appears only when
 * showLayer runs its pop-in animation. onMouseClick identifies buttons by name; restart and home
 * also call hideLayer, which removes the panel and this layer.
 */
using System;
using Microsoft.Xna.Framework;
using JaltaBex.Platform;

namespace JaltaBex
{
    public class UIGameOver : JaltaBexUILayer
    {
        public JaltaBexButton closeBtn;
        /// <summary>
        /// All content except the shade goes into this layer, so initLayer must create it before
        /// createText or any button helper runs.
        /// </summary>
        public JaltaBexUILayer layer;
        /// <summary>
        /// These four arrays run in parallel, indexed by column 0 to 2.
        /// </summary>
        public string[] iconButtonArr = { "icon_analysis", "icon_home", "icon_rank" };
        public string[] pArr = { Key.CHICKEN_3, Key.EGG, Key.CHICKEN_4 };
        public string[] iconArr = { "icon_chicken_3", "egg", "icon_chicken_4" };
        public string[] textArr = { Key.ANALYSIS, Key.HOME, Key.RANK };

        ~UIGameOver() { JaltaBexConsole.writeLine("### UIGameOver has been ~UIGameOver()..."); }

        public void initGameOver()
        {
            this.initLayer("ui_game_over", Key.GAME_OVER);
            this.createText(Key.YOUR_REVENUE, 0, -158, GameColor.ui_text, 20);
            JaltaBexText txt = this.createText(Key.YOUR_BEYOND, 0, -77, GameColor.ui_text, 16);
            int gold = MCF.current.gold;
            string gStr = "" + gold + "G";
            this.createText(gStr, 0, -117, GameColor.light, 48);

            for (int i = 0; i < pArr.Length; i++)
            {
                string p = pArr[i];
                gStr = MCF.current.getAnalysisData(p, Key.REVENUE) + " G";
                // (i - 1) * 120 places the columns at -120, 0 and 120.
                float offX = (i - 1) * 120;
                JaltaBexSprite icon = new JaltaBexSprite(iconArr[i]);
                layer.addChild(icon);
                icon.x = offX;
                icon.setScale(UI_SCALE);
                this.createText(gStr, offX, 46, GameColor.light, 18F);
                this.createRoundButton(iconButtonArr[i], offX, 112);
                MCF.createShadowText(layer, textArr[i], offX, 155, 16, 120);
            }

            this.createRectButton(Key.RESTART, -95, 200);
            this.createRectButton(Key.SHARE, 95, 200);

            string data = txt.text;
            // The literal "80" inside the localized sentence is the text that gets replaced.
            string mStr = "80";
            if (mStr != null)
            {
                // Integer division, then clamped to 1..99; for example, 250 gold with a maximum of
                // 100 gives 2, while 0 gold is raised to 1.
                int value = gold / GameManager.getInstance().getMaxIncome();
                if (value >= 100)
                {
                    value = 99;
                }
                else if (value <= 0)
                {
                    value = 1;
                }
                string nStr = "" + value;
                data = data.Replace(mStr, nStr);
                txt.text = data;
            }
        }

        private void initLayer(string panelStr, string tTxt)
        {
            layer = new JaltaBexUILayer();
            JaltaBexSprite shade = new JaltaBexSprite(Color.Black);
            shade.size = MCF.gameSize;
            shade.alpha = 0.35F;
            shade.setPosition(MCF.centerPos);
            this.addChild(shade);

            this.addChild(layer);
            layer.setPosition(MCF.centerPos);

            JaltaBexSprite bg = new JaltaBexSprite(panelStr);
            bg.setScale(UI_SCALE);
            layer.addChild(bg);
            if (tTxt != null)
            {
                MCF.createShadowText(layer, tTxt, 0, -220, 42, 300);
            }

            // Scale 0 keeps the panel invisible until showLayer animates it.
            layer.setScale(0);
            this.isVisible = true;
        }

        private JaltaBexText createText(string text, float posX, float posY, Color color, float fontSize)
        {
            JaltaBexText txt = new JaltaBexText("");
            txt.setPosition(new Vector2(posX, posY));
            txt.fontColor = color; txt.fontSize = fontSize;
            // The text goes through localization as a key, including the gold strings built by the
            // caller.
            txt.setLocalizeText(text);
            layer.addChild(txt);

            return txt;
        }

        private void createRectButton(string btnText, float posX, float posY)
        {
            JaltaBexButton btn = new JaltaBexButton("button_2_1", null, "button_2_2");
            btn.setPosition(new Vector2(posX, posY));
            btn.setScale(UI_SCALE);
            // The label key doubles as the name that onMouseClick compares.
            btn.name = btnText;
            layer.addChild(btn);
            btn.addEventListener("touch_ended", onMouseClick);
            btn.setLocalizeText(btnText);
            btn.setTextColor(GameColor.button_font);
        }
        private void createRoundButton(string icon, float posX, float posY)
        {
            JaltaBexButton btn = new JaltaBexButton("button_1", icon, "button_2");
            btn.setPosition(new Vector2(posX, posY));
            layer.addChild(btn);
            btn.setScale(UI_SCALE);
            // The icon name doubles as the button name that onMouseClick compares.
            btn.name = icon;
            btn.setScale(0.25F);
            btn.addEventListener("touch_ended", onMouseClick);
        }


        public void onMouseClick(JaltaBexEvent e)
        {
            if (e.type == "touch_ended")
            {
                string name = e.target.name;
                if (name == Key.RESTART)
                {
                    MCF.current.restartGame();
                    this.hideLayer();
                }
                else if (name == Key.SHARE)
                {
                    JaltaBexShareManager.getInstance().showScreenShotShareUI(null);
                }
                else if (name == "icon_analysis")
                {
                    MCF.current.showUIAnalysisLayer();
                }
                else if (name == "icon_rank")
                {
                    JaltaBexGameCenterManager.getInstance().showLeadboard("");
                }
                else if (name == "icon_home")
                {
                    MCF.current.goHome();
                    this.hideLayer();
                }
                JaltaBexConsole.writeLine("onMouseClick:", name);
            }
        }

        public void showLayer()
        {
            // The target scale is 1.2, or 1.1 on a pad.
            float sScale = 1.2F;
            if (JaltaBexGame.current.isPad())
            {
                sScale = 1.1F;
            }

            this.isVisible = true;
            layer.alpha = 0.5F;
            layer.setScale(0.75F);
            // fx
            JaltaBexAction a3 = JaltaBexAction.scale(sScale + 0.1F, 0.1F, "easeOutBack");
            JaltaBexAction a4 = JaltaBexAction.scale(sScale, 0.05F, null);
            JaltaBexAction a2 = JaltaBexAction.sequence(new JaltaBexAction[] { a3, a4 });
            JaltaBexAction a1 = JaltaBexAction.fadeAlpha(1, 0.1F);
            JaltaBexAction a = JaltaBexAction.group(new JaltaBexAction[] { a2, a1 });
            layer.runAction(a);

        }

        public void hideLayer()
        {
            // The panel is removed and its reference dropped before this layer itself leaves the
            // tree.
            layer.removeFromParent(true);
            this.layer = null;
            this.removeFromParent(true);
        }
    }
}
