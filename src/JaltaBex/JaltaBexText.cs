/*
 * Lays text out into lines whenever its text or font size is set, wrapping words at fixedWidth
 * when that is above zero, and sets size from the lines; draw then places each line inside that
 * box by the anchor. All texts share one FontSystem, built from fontFile on first use, so fontFile
 * must be set before any text is laid out. boxHeight and lineSpacing are only read by layout, so a
 * change to them shows after the next text or fontSize set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FontStashSharp;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JaltaBex
{
	public class JaltaBexText : JaltaBexNode
	{
		// Glyphs are rasterised at twice the font size and drawn at half, so scaled-up layers stay sharp.
		private const float OVERSAMPLE = 2;

		internal static string fontFile;
		private static FontSystem fontSystem;

		public Color fontColor = Color.White;

		internal float boxHeight;
		internal float lineSpacing;

		private string content = "";
		private float textSize = 30;
		private readonly float fixedWidth;
		private JaltaBexTextAlign alignment;
		private readonly List<string> lines = new List<string> ();

		// fixedWidth > 0 wraps the text at that width.
		public JaltaBexText (string text, float fixedWidth = 0)
		{
			this.fixedWidth = fixedWidth;
			this.text = text;
		}

		public string text {
			get { return content; }
			set {
				content = value ?? "";
				layout ();
			}
		}

		public float fontSize {
			set {
				textSize = value;
				layout ();
			}
		}

		// x is the centre, the left edge (LEFT) or the right edge (RIGHT) of the text.
		public JaltaBexTextAlign align {
			set {
				alignment = value;
				anchor.X = value == JaltaBexTextAlign.LEFT ? 0 : value == JaltaBexTextAlign.RIGHT ? 1 : 0.5f;
			}
		}

		public void setLocalizeText (string key)
		{
			text = JaltaBexLocalizedString.getString (key);
		}

		private DynamicSpriteFont font {
			get {
				if (fontSystem == null) {
					fontSystem = new FontSystem ();
					fontSystem.AddFont (File.ReadAllBytes (fontFile));
				}
				return fontSystem.GetFont (textSize * OVERSAMPLE);
			}
		}

		private float measure (string line)
		{
			return font.MeasureString (line).X / OVERSAMPLE;
		}

		private float lineHeight {
			get { return font.LineHeight / OVERSAMPLE + lineSpacing; }
		}

		private void layout ()
		{
			lines.Clear ();
			float widest = 0;
			foreach (string paragraph in content.Split ('\n')) {
				string line = "";
				foreach (string word in paragraph.Split (' ')) {
					string longer = line.Length == 0 ? word : line + " " + word;
					// A lone word wider than fixedWidth is kept whole on its own line.
					if (fixedWidth > 0 && line.Length > 0 && measure (longer) > fixedWidth) {
						lines.Add (line);
						line = word;
					} else {
						line = longer;
					}
				}
				lines.Add (line);
				// Only the last line of a paragraph is measured, which is enough because without
				// fixedWidth a paragraph is never wrapped.
				widest = Math.Max (widest, measure (line));
			}
			size = new Vector2 (fixedWidth > 0 ? fixedWidth : widest, boxHeight > 0 ? boxHeight : lines.Count * lineHeight);
		}

		internal override void draw (SpriteBatch batch)
		{
			Vector2 scale = worldScale () / OVERSAMPLE;
			if (scale.X == 0 || scale.Y == 0) {
				return;
			}
			Vector2 topLeft = -anchor * size;
			for (int i = 0; i < lines.Count; i++) {
				Vector2 linePos = topLeft + new Vector2 ((size.X - measure (lines [i])) * anchor.X, i * lineHeight);
				// The origin is in the oversampled font's pixels, hence linePos times OVERSAMPLE.
				font.DrawText (batch, lines [i], localToWorld (Vector2.Zero), fontColor * worldAlpha (), worldRotation (), -linePos * OVERSAMPLE, scale);
			}
		}
	}
}
