/*
 * Holds the close button used while feeding is active. initFeedLayer centres the button
 * horizontally at y 80 and starts the layer hidden. Pressing the button clears
 * MCF.current.isFeeding, hides this layer and brings the control layer back.
 */
using Microsoft.Xna.Framework;

namespace JaltaBex
{
    public class UIFeedLayer : JaltaBexUILayer
    {
        public UIFeedLayer() { }
        public void initFeedLayer()
        {
            Vector2 size = MCF.gameSize;
            string icon = "icon_feed_close";
            JaltaBexButton close = new JaltaBexButton("button_1", icon, "button_2");
            this.addChild(close);
            close.name = "icon_feed_close";
            close.setScale(UI_SCALE);
            close.addEventListener("touch_ended", onMouseDown);
            close.x = size.X / 2;
            close.y = 80;
            isVisible = false;
        }

        public void onMouseDown(JaltaBexEvent e)
        {
            if (e.type == "touch_ended")
            {
                if (e.target.name == "icon_feed_close")
                {
                    MCF.current.isFeeding = false;
                    this.isVisible = false;
                    MCF.current.ctrlLayer.showLayer();
                }
            }
        }
    }
}
