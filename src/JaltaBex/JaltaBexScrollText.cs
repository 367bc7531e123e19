using Microsoft.Xna.Framework;

namespace JaltaBex
{
	// A box of width w and height h centred on its position; the text is wrapped at w and starts at the top.
	public class JaltaBexScrollText : JaltaBexText
	{
		public JaltaBexScrollText (float w, float h, float fontSize, float lineSpacing) : base ("", w)
		{
			boxHeight = h;
			this.lineSpacing = lineSpacing;
			this.fontSize = fontSize;
		}

		public void setText (string text)
		{
			this.text = text;
		}

		public void setTextColor (Color c)
		{
			fontColor = c;
		}
	}
}
