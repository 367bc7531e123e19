/*
 * Plays sounds and one music track through a single lazily created shared instance, loading each
 * named file once and reusing it on later calls. Separate switches control music and effect
 * sounds. The music switch is checked only when a song starts, and the sound switch only when the
 * touch sound plays.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Audio;

namespace JaltaBex
{
	// Sounds are Content/<name>.wav; the music loops and replaces the song before it.
	public class JaltaBexAudioManager
	{
		private static JaltaBexAudioManager instance;

		/// <summary>
		/// Keyed by name without extension; nothing in this class removes an entry once loaded.
		/// </summary>
		private readonly Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect> ();
		private SoundEffect touchSound;
		internal SoundEffectInstance music;
		private bool musicEnabled = true;
		private bool soundEnabled = true;

		public static JaltaBexAudioManager getInstance ()
		{
			if (instance == null) {
				instance = new JaltaBexAudioManager ();
			}
			return instance;
		}

		private SoundEffect load (string name)
		{
			if (!sounds.ContainsKey (name)) {
				sounds [name] = SoundEffect.FromFile (Path.Combine (JaltaBexGame.contentRoot, name + ".wav"));
			}
			return sounds [name];
		}

		public void setTouchSound (string name)
		{
			touchSound = load (name);
		}

		internal void playTouchSound ()
		{
			if (soundEnabled && touchSound != null) {
				touchSound.Play ();
			}
		}

		public void setVolume (float volume)
		{
			// Sets the global master volume, so it affects every SoundEffect in the process, not
			// only those from this manager.
			SoundEffect.MasterVolume = volume;
		}

		public void playMusic (string name, bool loop)
		{
			// With music off the request is dropped, not queued.
			if (!musicEnabled) {
				return;
			}
			// Only one song plays at a time: the previous instance is stopped before the new one
			// replaces it.
			if (music != null) {
				music.Stop ();
			}
			music = load (name).CreateInstance ();
			music.IsLooped = loop;
			music.Play ();
		}

		// Off stops the music; whoever turns it on again starts a song.
		public void setMusicEnabled (bool b)
		{
			musicEnabled = b;
			if (!b && music != null) {
				music.Stop ();
			}
		}

		public void setSoundEnabled (bool b)
		{
			soundEnabled = b;
		}

		/// <summary>
		/// Turns music and effects on or off together; off also stops the current song.
		/// </summary>
		public void setEnabled (bool b)
		{
			setMusicEnabled (b);
			setSoundEnabled (b);
		}
	}
}
