/*
 * Full-screen editor for formation patterns with two tabs. Tab 0 is a 24 by 12 grid of toggleable
 * cells with a save button; tab 1 lists saved formations with edit and delete buttons.
 * formationIndex links the tabs: -1 means the grid is a new formation, otherwise it is the
 * dictionary slot being edited. Choosing a tab resets formationIndex to -1, while an edit button
 * sets it and switches to tab 0. Saving encodes the grid as [cols, rows, cells...], stores and
 * persists it, and refreshes the banner; close and save both remove the editor.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace JaltaBex
{
    public class UIFormationEditor : JaltaBexUILayer
    {
        /// <summary>
        /// Contains only FormationGrid cells in row-major order; saveGrids and updateFormationGrid
        /// rely on child index i matching cell i.
        /// </summary>
        public JaltaBexUILayer baseLayer;
        public JaltaBexScrollLayer formationListLayer;
        public JaltaBexText leftTxt;
        public JaltaBexText rightTxt;
        private int formationIndex = -1;//从我的阵型选择单个阵型，-1表示新添加的阵型

        public UIFormationEditor() {}
        /// <summary>
        /// The finalizer only logs when the object is reclaimed.
        /// </summary>
        ~UIFormationEditor() { JaltaBexConsole.writeLine("### UIFormationEditor has deinit..."); }
        public void initFormation()
        {
            Vector2 size = MCF.gameSize;
            Vector2 mid = MCF.centerPos;
            JaltaBexSprite maskLayer = new JaltaBexSprite("ui_formation_editor_bg");
            this.addChild(maskLayer);
            maskLayer.isTouchEnabled = true;
            maskLayer.size = size;
            maskLayer.setPosition(mid);
            JaltaBexSprite bg = new JaltaBexSprite("ui_formation_bg");
            bg.setScale(UI_SCALE * 1.5F);
            this.addChild(bg);
            bg.setPosition(mid);
            JaltaBexConsole.writeLine("formation size:", bg.size);
            JaltaBexButton close = new JaltaBexButton("button_1", "icon_close", "button_2");
            this.addChild(close);
            close.setScale(UI_SCALE);
            close.name = "close";
            close.x = size.X - 65;
            close.y = 65;
            close.addEventListener("touch_ended", onMouseClick);

            // Created before initTabs because setTab looks this button up by the name "save".
            JaltaBexButton save = new JaltaBexButton("button_2_1", null, "button_2_2");
            this.addChild(save);
            save.setScale(UI_SCALE * 1.5F);
            save.name = "save";
            save.x = size.X / 2;
            save.y = size.Y - 65;
            save.setLocalizeText(Key.SAVE);
            save.setTextColor(GameColor.button_font);
            save.addEventListener("touch_ended", onMouseClick);
            MCF.createShadowText(this, Key.FORMATION_EDITOR, mid.X, mid.Y * 2 + 65, 42, 100);
            this.initTabs();
        }

        /// <summary>
        /// Detaches the two content layers and drops every held reference before the base class
        /// disposes the rest.
        /// </summary>
        public override void dispose()
		{
			if(baseLayer!=null)
			{
				baseLayer.removeFromParent(true);
				baseLayer = null;
			}

			if(formationListLayer!=null)
			{
				formationListLayer.removeFromParent(true);
				formationListLayer = null;
			}
			leftTxt = null;
			rightTxt = null;
			base.dispose();
		}

        public void initTabs()
        {
            string[] arr = { Key.EDITOR, Key.FORMATION };
            JaltaBexTabInfo[] tabInfo = new JaltaBexTabInfo[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                JaltaBexTabInfo info = new JaltaBexTabInfo(arr[i], GameColor.button_shadow, GameColor.button_font);
                tabInfo[i] = info;
            }

            Vector2 mid = MCF.centerPos;
            JaltaBexTabGroup tabGroup = new JaltaBexTabGroup("ui_settings_tab_2", "ui_settings_tab_1", tabInfo, 20);
            tabGroup.name = "tabBar";
            this.addChild(tabGroup);
            tabGroup.setScale(UI_SCALE * 1.5F);
            tabGroup.x = mid.X - 450;
            // The tab bar's vertical centre is placed 249 units above screen centre, less half its
            // own height, so the bar rests on that line.
            tabGroup.y = mid.Y - 249 - tabGroup.height / 2;
            tabGroup.align = JaltaBexTabGroupAlign.LEFT;
            tabGroup.addEventListener("tab_index_change", selectTab);

            baseLayer = new JaltaBexUILayer();
            // This position is provisional; initFormationListLayer re-centres the list each time
            // it rebuilds.
            formationListLayer = new JaltaBexScrollLayer(990, 490, 495, 130, 2);
            formationListLayer.touchChildren = true;
            formationListLayer.x = 495;
            formationListLayer.y = 245;
            this.addChild(baseLayer);
            this.addChild(formationListLayer);
            // The grid must exist before setTab(0), which walks baseLayer's children through
            // updateFormationGrid.
            initBaseLayer();
            setTab(0);
        }

        public void initBaseLayer()
        {
            int cols = 24;
            int rows = 12;
            Vector2 mid = MCF.centerPos;
            for (int j = 0; j < rows; j++)
            {
                for (int i = 0; i < cols; i++)
                {
                    FormationGrid grid = new FormationGrid("formation_large_1");
                    // Cells are 40 units apart and 36 wide, centred on screen; i=0 lands at
                    // mid.X-460 and i=23 at mid.X+460.
                    grid.x = mid.X + i * 40 - 480 + 20;
                    grid.y = mid.Y + j * 40 - 240 + 20;
                    grid.size = new Vector2(36, 36);
                    grid.ix = i;
                    grid.iy = j;
                    baseLayer.addChild(grid);
                    grid.isTouchEnabled = true;
                    grid.addEventListener("touch_ended", onClickGrid);
                }
            }
        }

        /// <summary>
        /// Walks the cells in child order, which matches the row-major loop in initBaseLayer. The
        /// header 24, 12 must agree with that loop's sizes, and the result holds 2 + 288 = 290
        /// entries.
        /// </summary>
        public void saveGrids()
        {
            // get enabled grids
            List<JaltaBexNode> arr = baseLayer.children;
            List<int> info = new List<int>();
            info.Add(24);
            info.Add(12);
            int count = 0;
            for (int i = 0; i < arr.Count; i++)
            {
                FormationGrid grid = arr[i] as FormationGrid;
                if (grid.isEnabled)
                {
                    info.Add(1);
                    count++;
                }
                else
                {
                    info.Add(0);
                }
            }
            // update or save to file
            if (count > 0)
            {
                if (formationIndex >= 0)
                {
                    MCF.current.formationDict[formationIndex] = info;
                    MCF.current.saveFormationDict();
                    MCF.current.formationBanner.updateList();
                }
                else
                {
                    // Outside the pro version a new formation is refused once five exist, and only
                    // the limit message is shown; overwriting an existing slot is not limited.
                    if (MCF.isProVersion == false)
                    {
                        if (MCF.current.formationDict.Count < 5)
                        {
                            MCF.current.formationDict.Add(info);
                            MCF.current.saveFormationDict();
                            MCF.current.formationBanner.updateList();
                        }
                        else
                        {
                            MCF.current.showMsg(Key.FORMATION_LIMIT);
                        }
                    }
                    else
                    {
                        MCF.current.formationDict.Add(info);
                        MCF.current.saveFormationDict();
                        MCF.current.formationBanner.updateList();
                    }
                }
            }
        }

        public void onClickGrid(JaltaBexEvent e)
        {
            if (e.type == "touch_ended")
            {
                (e.target as FormationGrid).changeEnabled();
            }
        }

        public void initFormationListLayer()
        {
            // The list is rebuilt from scratch so each item's id equals its current dictionary
            // index.
            formationListLayer.removeAllScrollItem();
            float width = MCF.gameWidth;
            float height = MCF.gameHeight;
            // (width - 990) / 2 + 495 reduces to width / 2; for example, a width of 1280 gives
            // 640.
            formationListLayer.x = (width - 990) / 2 + 495;
            formationListLayer.y = height / 2;
            List<List<int>> dict = MCF.current.formationDict;
            for (int i = 0; i < dict.Count; i++)
            {
                createScrollItem(formationListLayer, dict[i], i);
            }
        }

        private JaltaBexScrollItem createScrollItem(JaltaBexScrollLayer parent, List<int> info, int id)
        {
            JaltaBexScrollItem item = new JaltaBexScrollItem();
            item.id = id;
            parent.addScorllItem(item);
            JaltaBexSprite bg = new JaltaBexSprite("ui_formation_mylist");
            item.addChild(bg);
            bg.name = "lan_bg";
            bg.size = new Vector2(480, 120);
            // add icon
            int cols = info[0];
            int rows = info[1];
            for (int j = 0; j < rows; j++)
            {
                for (int i = 0; i < cols; i++)
                {
                    int index = j * cols + i;
                    if (info[index + 2] > 0)
                    {
                        JaltaBexSprite icon = new JaltaBexSprite("formation_small");
                        icon.setScale(UI_SCALE);
                        item.addChild(icon);
                        // Icons are 8 units apart; 24 columns span x from -200 to -16 and 12 rows
                        // span y from -48 to 40.
                        icon.x = i * 8 - 200;
                        icon.y = j * 8 - 48;
                    }
                }
            }
            // edit and close
            JaltaBexButton editBtn = new JaltaBexButton("button_1", "icon_editor", "button_2");
            // onClick identifies buttons by these names and takes the formation id from their
            // parent scroll item.
            item.addChild(editBtn);
            editBtn.setScale(UI_SCALE);
            editBtn.name = "editorBtn";
            editBtn.x = 50;
            editBtn.y = 0;
            editBtn.addEventListener("touch_ended", onClick);

            JaltaBexButton closeBtn = new JaltaBexButton("button_1", "icon_close", "button_2");
            item.addChild(closeBtn);
            closeBtn.setScale(UI_SCALE);
            closeBtn.name = "closeBtn";
            closeBtn.x = 170;
            closeBtn.y = 0;
            closeBtn.addEventListener("touch_ended", onClick);

            return item;
        }

        public void setTab(int index)
        {
            JaltaBexNode save = this.getChildByName("save");
            if (index == 0)
            {
                save.isVisible = true;
                baseLayer.isVisible = true;
                formationListLayer.isVisible = false;
                // Loads the cells of formationIndex into the grid, or clears every cell when it is
                // -1.
                updateFormationGrid();
            }
            else
            {
                save.isVisible = false;
                baseLayer.isVisible = false;
                formationListLayer.isVisible = true;
                initFormationListLayer();
            }
        }

        private void selectTab(JaltaBexEvent e)
        {
            JaltaBexTabGroupEvent oe = e as JaltaBexTabGroupEvent;
            JaltaBexConsole.writeLine("selectTab:", oe.index);
            // init new formation;
            formationIndex = -1;
            this.setTab(oe.index);
        }

        public void updateFormationGrid()
        {
            List<int> info = null;
            if (formationIndex >= 0)
            {
                info = MCF.current.formationDict[formationIndex];
            }
            // For a stored formation this reads info[i + 2], so info must hold at least as many
            // cells as there are grid children.
            int ii = baseLayer.children.Count;
            for (int i = 0; i < ii; i++)
            {
                FormationGrid grid = baseLayer.children[i] as FormationGrid;
                if (info != null)
                {
                    if (info[i + 2] > 0)
                    {
                        grid.setEnabled(true);
                    }
                    else
                    {
                        grid.setEnabled(false);
                    }
                }
                else
                {
                    grid.setEnabled(false);
                }
            }
        }

        private void onClick(JaltaBexEvent e)
        {
            if (e.type == "touch_ended")
            {
                JaltaBexScrollItem item = ((e.target as JaltaBexNode).parent as JaltaBexScrollItem);
                string name = e.target.name;
                if (name == "editorBtn")
                {
                    // formationIndex is set before setTab(0) so the grid loads this formation;
                    // setTabIndex then moves the tab bar to tab 0.
                    formationIndex = item.id;
                    setTab(0);
                    JaltaBexTabGroup tabBar = this.getChildByName("tabBar") as JaltaBexTabGroup;
                    tabBar.setTabIndex(0);
                }
                else if (name == "closeBtn")
                {
                    // RemoveAt shifts later entries down, so the list and banner are rebuilt to
                    // renumber ids; deleting id 1 of three makes the old id 2 become 1.
                    MCF.current.formationDict.RemoveAt(item.id);
                    MCF.current.saveFormationDict();
                    initFormationListLayer();
                    MCF.current.formationBanner.updateList();
                }
            }
        }

        private void onMouseClick(JaltaBexEvent e)
        {
            if (e.type == "touch_ended")
            {
                string name = e.target.name;
                // Only the button named Key.SAVE writes the grid; every button routed here then
                // removes the editor.
                if (name != Key.CLOSE && name == Key.SAVE)
                {
                    // get enabled grids
                    saveGrids();
                }
                this.removeFromParent(true);
            }
        }


    }
}
