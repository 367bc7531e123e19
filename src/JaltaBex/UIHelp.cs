/*
 * Shows a help panel on top of UIBase. initHelp first sets up the base layer with a close button.
 * It then fills a single-column scroll layer with one item per entry of the parallel icon, title
 * and help-key arrays. Each item shows a 1-based number, a localized description and a shadowed
 * title. An icon is drawn over a scaled button frame below the number.
 */
using Microsoft.Xna.Framework;

namespace JaltaBex
{
    public class UIHelp : UIBase
    {
        public JaltaBexScrollLayer dataLayer;
        /// <summary>
        /// These three arrays run in parallel; initHelp iterates over keyArr's length.
        /// </summary>
        public string[] iconArr = { "icon_feed", "icon_shop", "icon_harvest" };
        public string[] titleArr = { Key.FEED, Key.SHOP, Key.MARKET };
        public string[] keyArr = { Key.HELP_1, Key.HELP_2, Key.HELP_3 };

        ~UIHelp() { JaltaBexConsole.writeLine("### UIHelp has ~UIHelp()..."); }

        public void initHelp()
        {
            this.initLayer(null, Key.HELP, Key.CLOSE, true, "ui_base_bg");
            dataLayer = new JaltaBexScrollLayer(490, 210, 490, 105, 1);
            layer.addChild(dataLayer);
            dataLayer.x = 0;
            dataLayer.y = -15;

            for (int i = 0; i < keyArr.Length; i++)
            {
                createScrollItem(i, titleArr[i], iconArr[i], keyArr[i]);
            }
            
        }

        private JaltaBexScrollItem createScrollItem(int i, string title, string icon, string descKey)
        {
            JaltaBexScrollItem item = new JaltaBexScrollItem();
            dataLayer.addScorllItem(item);
            // bg
            JaltaBexSprite bg = new JaltaBexSprite("ui_help_list");
            item.addChild(bg);
            bg.setScale(UI_SCALE);
            // id
            JaltaBexText id = new JaltaBexText("" + (i + 1));
            item.addChild(id);
            id.fontSize = 20;
            id.fontColor = GameColor.ui_text;
            id.x = -224;
            id.y = -29;
            // text
            JaltaBexTextArea txt = new JaltaBexTextArea(380, 15, 0);
            item.addChild(txt);
            // descKey is a localization key; the text area shows the translated text.
            txt.setLocalizeText( descKey);
            txt.setTextColor(GameColor.dark);
            txt.x = 0;
            txt.y = 15;
            // title
            MCF.createShadowText(item, title, 0, -32, 23, 100);
            // 框---
            JaltaBexSprite box = new JaltaBexSprite("button_1");
            item.addChild(box);
            box.x = id.x;
            // The frame sits 36 units below the number, and the icon is placed at the same point
            // so it is drawn framed.
            box.y = id.y + 36;
            box.setScale(0.1166655F);
            // icon
            JaltaBexSprite ico = new JaltaBexSprite(icon);
            item.addChild(ico);
            ico.x = id.x;
            ico.y = box.y;
            ico.setScale(0.1166655F);

            return item;
        }

        /// <summary>
        /// Removes dataLayer from its parent.
        /// </summary>
        public override void dispose()
        {
            dataLayer.removeFromParent(true);
        }
    }
}
