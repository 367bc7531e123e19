/*
 * A sprite that swaps its texture through named series of frames, advancing by elapsed game time
 * at a set frame rate. The constructor registers the first series and starts it looping.
 * gotoAndPlay switches series and restarts from frame 0, and updateAction steps frames before
 * running the base node update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JaltaBex
{
	public class JaltaBexMovieClip : JaltaBexSprite
	{
		private readonly Dictionary<string, Texture2D[]> series = new Dictionary<string, Texture2D[]> ();
		private Texture2D[] frames;
		private int frameIndex;
		private bool loop;
		private bool playing;
		private int fps = 12;
		private double elapsed;

		/// <summary>
		/// The first frame also sets the sprite's size through the base constructor, so the frames
		/// array must not be empty.
		/// </summary>
		public JaltaBexMovieClip (string[] frames, string frameLabel = JaltaBexFrameLabel.DEFAULT) : base (frames [0])
		{
			appendFrameSeries (frames, frameLabel);
			gotoAndPlay (frameLabel, true);
		}

		// 1-based, within the current series.
		public int currentFrame {
			get { return frameIndex + 1; }
		}

		public void appendFrameSeries (string[] frames, string label)
		{
			// A label already in use is replaced; each frame loads through the shared texture
			// cache.
			series [label] = Array.ConvertAll (frames, JaltaBexGame.getResource);
		}

		public void gotoAndPlay (string label, bool loop)
		{
			// The label must have been appended already; an unknown label throws from the
			// dictionary.
			frames = series [label];
			frameIndex = 0;
			elapsed = 0;
			this.loop = loop;
			playing = true;
			texture = frames [0];
		}

		public void stop ()
		{
			playing = false;
		}

		public void setFrameRate (int fps)
		{
			this.fps = fps;
		}

		public override void updateAction (GameTime time)
		{
			if (isPaused) {
				return;
			}
			if (playing) {
				elapsed += time.ElapsedGameTime.TotalSeconds;
				// Catches up on slow frames: at 12 fps (about 0.083 s per frame), a 0.2 s update
				// advances two frames and carries 0.033 s over. A rate of 0 makes the interval
				// infinite, so frames never advance.
				while (playing && elapsed >= 1.0 / fps) {
					elapsed -= 1.0 / fps;
					if (frameIndex < frames.Length - 1) {
						frameIndex++;
					} else if (loop) {
						frameIndex = 0;
					} else {
						// A non-looping clip stops on its last frame.
						playing = false;
					}
				}
				texture = frames [frameIndex];
			}
			base.updateAction (time);
		}
	}
}
