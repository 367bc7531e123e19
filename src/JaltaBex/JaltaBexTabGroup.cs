using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JaltaBex
{
	// Tabs side by side, tab 0 selected at first; a tap on another tab sends "tab_index_change" (a JaltaBexTabGroupEvent).
	public class JaltaBexTabGroup : JaltaBexNode
	{
		private readonly Texture2D selectedTexture;
		private readonly Texture2D otherTexture;
		private readonly JaltaBexTabInfo[] infos;
		private readonly JaltaBexSprite[] tabs;
		private readonly JaltaBexText[] labels;
		private int hitIndex;

		public int curTabIndex { get; private set; }

		public JaltaBexTabGroup (string tabTex, string otherTabTex, JaltaBexTabInfo[] tabInfos, float fontSize)
		{
			selectedTexture = JaltaBexGame.getResource (tabTex);
			otherTexture = JaltaBexGame.getResource (otherTabTex);
			infos = tabInfos;
			tabs = new JaltaBexSprite[infos.Length];
			labels = new JaltaBexText[infos.Length];
			for (int i = 0; i < infos.Length; i++) {
				tabs [i] = new JaltaBexSprite (otherTabTex);
				attach (tabs [i]);
				labels [i] = new JaltaBexText ("");
				labels [i].fontSize = fontSize / JaltaBexUILayer.UI_SCALE;
				labels [i].setLocalizeText (infos [i].textKey);
				attach (labels [i]);
			}
			size = new Vector2 (otherTexture.Width * infos.Length, otherTexture.Height);
			align = JaltaBexTabGroupAlign.CENTER;
			setTabIndex (0);
		}

		// The drawn height, scale included.
		public new float height {
			get { return size.Y * scaleY; }
		}

		// LEFT: x is the left edge of the first tab; else the centre of the group.
		public JaltaBexTabGroupAlign align {
			set {
				float left = value == JaltaBexTabGroupAlign.LEFT ? 0 : -size.X / 2;
				for (int i = 0; i < tabs.Length; i++) {
					tabs [i].x = labels [i].x = left + otherTexture.Width * (i + 0.5f);
				}
			}
		}

		// Shows tab i as selected without sending an event.
		public void setTabIndex (int i)
		{
			curTabIndex = i;
			for (int j = 0; j < tabs.Length; j++) {
				tabs [j].texture = j == i ? selectedTexture : otherTexture;
				labels [j].fontColor = j == i ? infos [j].selectedColor : infos [j].color;
			}
		}

		internal override JaltaBexNode hitTest (Vector2 worldPos)
		{
			if (!isVisible || !isTouchEnabled) {
				return null;
			}
			hitIndex = System.Array.FindIndex (tabs, t => t.contains (worldPos));
			return hitIndex >= 0 ? this : null;
		}

		internal override void handleTap ()
		{
			if (hitIndex != curTabIndex) {
				setTabIndex (hitIndex);
				dispatchEvent (new JaltaBexTabGroupEvent (hitIndex));
			}
		}
	}
}
