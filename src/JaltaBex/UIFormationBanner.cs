/*
 * Shows a strip of saved formations near the bottom of the screen, each drawn as a miniature grid
 * from MCF.current.formationDict, plus an editor button. The strip starts hidden. showLayer
 * rebuilds the list from the dictionary every time it is called. Tapping an item gives it the
 * selected texture, restores the previous selection and starts that formation by its index.
 * selectBg is the only selection state, and it is reset whenever the list is rebuilt.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace JaltaBex
{
    public class UIFormationBanner : JaltaBexUILayer
    {
        public JaltaBexScrollLayer dataLayer;
        /// <summary>
        /// The background sprite of the currently selected item, or null when nothing is selected.
        /// </summary>
        public JaltaBexSprite selectBg;

        ~UIFormationBanner() { JaltaBexConsole.writeLine("### UIFormationBanner has ~UIFormationBanner()..."); }

        public void initFormationBanner()
        {
            Vector2 size = MCF.gameSize;
            JaltaBexSprite bg = new JaltaBexSprite("ui_formation_banner");
            bg.setScale(UI_SCALE);
            this.addChild(bg);
            bg.y = 65;

            dataLayer = new JaltaBexScrollLayer(450, 95, 150, 55, 3);
            this.addChild(dataLayer);
            dataLayer.x = -40;
            dataLayer.y = 58.5F;
            dataLayer.addEventListener("touch_item", onItemClick);

            JaltaBexButton b = new JaltaBexButton("button_1", "icon_editor", "button_2");
            this.addChild(b);
            b.setScale(UI_SCALE * 0.8F);
            b.name = "editorBtn";
            b.x = 240;
            b.y = 65;
            b.addEventListener("touch_ended", onMouseClick);

            // The layer is centred horizontally 150 units above the bottom, scaled by 1.25 and
            // hidden until showLayer.
            x = size.X / 2;
            y = size.Y - 150;
            this.setScale(1.25F);
            this.hideLayer();
        }

        private JaltaBexScrollItem createScrollItem(List<int> info, int index)
        {
            JaltaBexScrollItem item = new JaltaBexScrollItem();
            dataLayer.addScorllItem(item);
            // The item id is the formation's index in formationDict, which onItemClick passes to
            // startFormation.
            item.id = index;
            // bg
            JaltaBexSprite bg = new JaltaBexSprite("ui_formation_list");
            item.addChild(bg);
            bg.name = "bg";
            bg.setScale(UI_SCALE);

            // add icon
            int cols = info[0];
            int rows = info[1];
            for (int j = 0; j < rows; j++)
            {
                for (int i = 0; i < cols; i++)
                {
                    int index2 = j * cols + i;
                    if (info[index2 + 2] > 0)
                    {
                        JaltaBexSprite icon = new JaltaBexSprite("formation_small");
                        icon.setScale(UI_SCALE * 0.5F);
                        item.addChild(icon);
                        // Icons are 4 units apart; for 24 columns x runs from -44 (i=0) to 48
                        // (i=23), and for 12 rows y runs from -22 to 22.
                        icon.x = i * 4 - 48 + 4;
                        icon.y = j * 4 - 24 + 2;
                    }
                }
            }

            return item;
        }


        public void updateList()
        {
            // The old items are destroyed below, so a kept reference would point at a discarded
            // sprite.
            selectBg = null;
            dataLayer.removeAllScrollItem();
            int num = MCF.current.formationDict.Count;
            for (int i = 0; i < num; i++)
            {
                createScrollItem(MCF.current.formationDict[i], i);
            }
        }

        public void showLayer()
        {
            updateList();
            this.isVisible = true;
        }

        public void hideLayer()
        {
            this.isVisible = false;
        }

        private void onItemClick(JaltaBexEvent e)
        {
            // Scroll item events carry the touch phase in e.data rather than in e.type.
            string type = e.data as string;
            if (type == "touch_ended")
            {
                JaltaBexScrollItem item = e.target as JaltaBexScrollItem;
                // The background is found by the name "bg" that createScrollItem gave it.
                JaltaBexSprite bg = item.getChildByName("bg") as JaltaBexSprite;
                if (selectBg != null)
                {
                    selectBg.texture = JaltaBexGame.getResource("ui_formation_list");
                }
                selectBg = bg;
                bg.texture = JaltaBexGame.getResource("ui_formation_list_selected");
                MCF.current.startFormation(item.id);
            }
        }

        private void onMouseClick(JaltaBexEvent e)
        {
            if (e.type == "touch_ended")
            {
                MCF.current.showUIFormationEditor();
            }
        }


    }
}
