using Microsoft.Xna.Framework;

namespace JaltaBex
{
	// A tab's label key, with its colour when not selected and when selected.
	public class JaltaBexTabInfo
	{
		public readonly string textKey;
		public readonly Color color;
		public readonly Color selectedColor;

		public JaltaBexTabInfo (string textKey, Color color, Color selectedColor)
		{
			this.textKey = textKey;
			this.color = color;
			this.selectedColor = selectedColor;
		}
	}
}
