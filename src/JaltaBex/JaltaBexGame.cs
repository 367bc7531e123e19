/*
 * Bridges a MonoGame Game to the scene tree. The constructor sets the back buffer, the content
 * path and the design size. updateAction does first-frame setup, then input, timers and the scene
 * update, and updateDraw draws the scene scaled from design units to window pixels. Static fields
 * share the design size, game time and texture cache with the other classes. runGameScene must
 * have set a scene by the end of initGame, because updateAction then calls the scene without a
 * null check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JaltaBex.Core;
using JaltaBex.Platform;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace JaltaBex
{
	// Runs a scene in a MonoGame Game: a design size of fixed height shown scaled in the window, a fixed frame rate,
	// touch or mouse input, timers, and drawing.
	public abstract class JaltaBexGame
	{
		/// <summary>
		/// Set by each constructor; static helpers such as getResource and pixel reach the graphics
		/// device through it.
		/// </summary>
		public static JaltaBexGame current;
		public static float gameWidth;
		public static float gameHeight;
		public static Vector2 gameSize;
		public static Vector2 centerPos;
		public static Vector2 screenSize;
		public static bool isDesktop;
		/// <summary>
		/// Total game seconds, refreshed at the start of each update.
		/// </summary>
		public static double curGameTime;

		internal static string contentRoot;
		/// <summary>
		/// Keyed by name without extension; nothing in this class disposes these textures.
		/// </summary>
		private static readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D> ();
		private static Texture2D pixelTexture;
		/// <summary>
		/// Scissor testing is what lets clipBatch limit drawing to a rectangle.
		/// </summary>
		private static readonly RasterizerState clipping = new RasterizerState { CullMode = CullMode.None, ScissorTestEnable = true };

		public JaltaBexPlatformInfo platformInfo;

		private readonly Game game;
		private readonly float screenScale;
		private SpriteBatch batch;
		private JaltaBexGameScene scene;
		private bool started;
		private bool wasDown;
		private Vector2 lastPos;

		public JaltaBexGame (Game game, JaltaBexSize designSize, JaltaBexSize windowSize, JaltaBexAPIPlatform api, bool bFixedHeight, bool bOrientLandscape, bool bRequestFullScreen)
		{
			current = this;
			this.game = game;
			GraphicsDeviceManager graphics = new GraphicsDeviceManager (game);
			graphics.PreferredBackBufferWidth = (int)windowSize.width;
			graphics.PreferredBackBufferHeight = (int)windowSize.height;
			game.Content.RootDirectory = "Content";
			game.IsMouseVisible = true;
			contentRoot = Path.Combine (AppContext.BaseDirectory, game.Content.RootDirectory);

			isDesktop = api != JaltaBexAPIPlatform.android;
			platformInfo = new JaltaBexPlatformInfo (isDesktop ? JaltaBexPlatform.JaltaBexPlatformDesktop : JaltaBexPlatform.JaltaBexPlatformAndroid);
			screenSize = new Vector2 (windowSize.width, windowSize.height);
			// With fixed height, the design height is kept and the width follows the window's
			// aspect: 1080 design height in a 2400x1080 window gives a width of 2400. Otherwise
			// the width is kept and the height follows.
			if (bFixedHeight) {
				gameHeight = designSize.height;
				gameWidth = gameHeight * windowSize.width / windowSize.height;
			} else {
				gameWidth = designSize.width;
				gameHeight = gameWidth * windowSize.height / windowSize.width;
			}
			gameSize = new Vector2 (gameWidth, gameHeight);
			centerPos = gameSize / 2;
			// Window pixels per design unit. With fixed width the computed height makes this equal
			// to the width ratio. Example: 1080 design height in a 540-pixel-high window gives
			// 0.5.
			screenScale = windowSize.height / gameHeight;
		}

		public int frameRate {
			set {
				// A fixed time step makes MonoGame call Update at this rate; 60 gives about 16.7
				// ms per frame.
				game.IsFixedTimeStep = true;
				game.TargetElapsedTime = TimeSpan.FromSeconds (1.0 / value);
			}
		}

		// Content/<name>.png, loaded once.
		public static Texture2D getResource (string name)
		{
			Texture2D tex;
			if (!textures.TryGetValue (name, out tex)) {
				// Needs current's graphics device to exist, so textures can load only once the
				// game has a device.
				tex = Texture2D.FromFile (current.game.GraphicsDevice, Path.Combine (contentRoot, name + ".png"));
				textures [name] = tex;
			}
			return tex;
		}

		internal static Texture2D pixel {
			get {
				if (pixelTexture == null) {
					// A 1x1 white texture; tinting and stretching it gives flat colour rectangles
					// of any size.
					pixelTexture = new Texture2D (current.game.GraphicsDevice, 1, 1);
					pixelTexture.SetData (new Color[] { Color.White });
				}
				return pixelTexture;
			}
		}

		public static double getTimer ()
		{
			return curGameTime;
		}

		public abstract void initGame ();

		public void initGameManager (string appId, bool debug, float rate)
		{
			JaltaBexGameManager.current = new JaltaBexGameManager (appId, debug, rate);
		}

		public void runGameScene (JaltaBexGameScene s)
		{
			scene = s;
			scene.initScene ();
		}

		public void updateAction (GameTime time)
		{
			// Setup waits for the first update, when the device exists; initGame runs only once,
			// here.
			if (!started) {
				started = true;
				batch = new SpriteBatch (game.GraphicsDevice);
				initGame ();
			}
			// Input runs before timers and the scene update, so touch handlers and timeouts in one
			// frame see the same curGameTime.
			curGameTime = time.TotalGameTime.TotalSeconds;
			readInput ();
			JaltaBexTime.update (time.ElapsedGameTime.TotalSeconds);
			scene.updateAction (time);
		}

		private void readInput ()
		{
			TouchCollection touches = TouchPanel.GetState ();
			bool down;
			Vector2 pos;
			if (touches.Count > 0) {
				// Only the first touch counts; the mouse is read only when no touch is present, so
				// its left button acts as the finger.
				down = touches [0].State != TouchLocationState.Released;
				pos = touches [0].Position;
			} else {
				MouseState mouse = Mouse.GetState ();
				down = mouse.LeftButton == ButtonState.Pressed;
				pos = new Vector2 (mouse.X, mouse.Y);
			}
			// Converts window pixels to design units: with scale 0.5, a click at (100, 200)
			// becomes (200, 400).
			pos /= screenScale;
			// A press starts a touch, a held pointer that moved reports a move, and a release ends
			// it; a held, still pointer sends nothing.
			if (down && !wasDown) {
				scene.touchBegan (pos);
			} else if (down && pos != lastPos) {
				scene.touchMoved (pos);
			} else if (!down && wasDown) {
				scene.touchEnded (pos);
			}
			wasDown = down;
			lastPos = pos;
		}

		public void updateDraw (GameTime time)
		{
			game.GraphicsDevice.Clear (Color.Black);
			if (scene == null) {
				return;
			}
			// The scissor covers the whole window, so drawing is unclipped until a scroll layer
			// narrows it.
			beginBatch (new Rectangle (0, 0, (int)screenSize.X, (int)screenSize.Y));
			scene.draw (batch);
			batch.End ();
		}

		private void beginBatch (Rectangle clip)
		{
			game.GraphicsDevice.ScissorRectangle = clip;
			// The scale matrix lets nodes draw in design units; Deferred mode keeps tree order, so
			// later nodes draw on top.
			batch.Begin (SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, null, clipping, null, Matrix.CreateScale (screenScale));
		}

		// Draws what follows only inside the rectangle spanned by two design-space corners.
		internal void clipBatch (Vector2 a, Vector2 b)
		{
			// Ending the batch flushes pending sprites under the old scissor before the new
			// rectangle, in window pixels, takes effect.
			batch.End ();
			Vector2 min = Vector2.Min (a, b) * screenScale, max = Vector2.Max (a, b) * screenScale;
			beginBatch (new Rectangle ((int)min.X, (int)min.Y, (int)(max.X - min.X), (int)(max.Y - min.Y)));
		}

		public void saveGameData ()
		{
			if (scene != null) {
				scene.saveGameData ();
			}
		}

		public bool isPad ()
		{
			// An aspect ratio of 1.4 or less counts as a pad: 1024x768 gives 1.33 (pad), 1920x1080
			// gives 1.78 (not a pad).
			return screenSize.X / screenSize.Y <= 1.4f;
		}

		// Wiggles the node until its actions are removed.
		public void presenceNodeAsRotate (JaltaBexNode node, float time)
		{
			JaltaBexAction seq = JaltaBexAction.sequence (JaltaBexAction.rotate (0.15f, time), JaltaBexAction.rotate (-0.15f, time));
			node.runAction (JaltaBexAction.repeatForever (seq));
		}

		public void setAppLanguage (string code)
		{
			// Later lookups load and use this language's table from the per-language cache.
			JaltaBexLocalizedString.language = code;
		}

		public string getAppLanguage ()
		{
			return JaltaBexLocalizedString.language;
		}
	}
}
