using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JaltaBex
{
	public class JaltaBexSprite : JaltaBexNode
	{
		public Texture2D texture;
		public Color color = Color.White;
		public SpriteEffects effects = SpriteEffects.None;

		public JaltaBexSprite (string texture)
		{
			this.texture = JaltaBexGame.getResource (texture);
			size = new Vector2 (this.texture.Width, this.texture.Height);
		}

		// A flat rectangle of colour c; its size is set by the caller.
		public JaltaBexSprite (Color c)
		{
			texture = JaltaBexGame.pixel;
			color = c;
			size = Vector2.One;
		}

		internal override void draw (SpriteBatch batch)
		{
			drawImage (batch, texture, effects, color);
		}
	}
}
