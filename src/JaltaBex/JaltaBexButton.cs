/*
 * A pressable node that shows an up texture, or an optional down texture, and switches between
 * them through setPressed. Its icon sprite and label text are created only when first asked for.
 * hitTest claims touches for the button itself, and handleTap plays the shared touch sound before
 * dispatching the base event.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JaltaBex
{
	// An image (down while pressed) with an optional icon and label; a tap sends "touch_ended" and plays the touch sound.
	public class JaltaBexButton : JaltaBexNode
	{
		private Texture2D up;
		private Texture2D down;
		private bool pressed;
		private SpriteEffects effects = SpriteEffects.None;

		public JaltaBexSprite icon { get; private set; }

		public JaltaBexText txt { get; private set; }

		public JaltaBexButton (string up, string icon, string down)
		{
			this.up = JaltaBexGame.getResource (up);
			if (down != null) {
				this.down = JaltaBexGame.getResource (down);
			}
			// The button takes the up image's size; later texture changes do not resize it, so
			// drawImage stretches a different-sized texture to this size.
			size = new Vector2 (this.up.Width, this.up.Height);
			if (icon != null) {
				setIcon (icon);
			}
		}

		public void setIcon (string name)
		{
			// The first call attaches a new sprite child; later calls reuse it, swapping the
			// texture and resizing it to the new image.
			if (icon == null) {
				icon = new JaltaBexSprite (name);
				attach (icon);
			} else {
				icon.texture = JaltaBexGame.getResource (name);
				icon.size = new Vector2 (icon.texture.Width, icon.texture.Height);
			}
			icon.name = name;
		}

		/// <summary>
		/// Created and attached on first use with font size 50, so a button that never sets text,
		/// key or colour has no label child.
		/// </summary>
		private JaltaBexText label {
			get {
				if (txt == null) {
					txt = new JaltaBexText ("");
					txt.fontSize = 50;
					attach (txt);
				}
				return txt;
			}
		}

		public void setText (string text)
		{
			label.text = text;
		}

		public void setLocalizeText (string key)
		{
			label.setLocalizeText (key);
		}

		public void setTextColor (Color c)
		{
			label.fontColor = c;
		}

		public void setTextureUp (string name)
		{
			up = JaltaBexGame.getResource (name);
		}

		public void setTextureDown (string name)
		{
			down = JaltaBexGame.getResource (name);
		}

		public void flipHorizontally ()
		{
			// XOR toggles the flip, so two calls restore the original facing.
			effects ^= SpriteEffects.FlipHorizontally;
		}

		// The icon and label never take the button's touches.
		internal override JaltaBexNode hitTest (Vector2 worldPos)
		{
			return isVisible && isTouchEnabled && contains (worldPos) ? this : null;
		}

		internal override void setPressed (bool b)
		{
			pressed = b;
		}

		internal override void handleTap ()
		{
			JaltaBexAudioManager.getInstance ().playTouchSound ();
			base.handleTap ();
		}

		internal override void draw (SpriteBatch batch)
		{
			// While pressed, this falls back to the up texture when no down texture was given.
			drawImage (batch, pressed && down != null ? down : up, effects, Color.White);
		}
	}
}
