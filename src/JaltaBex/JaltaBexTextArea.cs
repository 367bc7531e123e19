using Microsoft.Xna.Framework;

namespace JaltaBex
{
	// A paragraph wrapped at width, centred on its position.
	public class JaltaBexTextArea : JaltaBexText
	{
		public JaltaBexTextArea (float width, float fontSize, float lineSpacing) : base ("", width)
		{
			// lineSpacing is set before fontSize so that the layout run by fontSize already
			// includes it.
			this.lineSpacing = lineSpacing;
			this.fontSize = fontSize;
		}

		public void setTextColor (Color c)
		{
			fontColor = c;
		}
	}
}
