using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JaltaBex.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Newtonsoft.Json.Linq;

namespace JaltaBex
{
	// The farm objects (gameLayer, drawn by layerDepth), the UI above them (uiLayer, drawn in tree order), a mask and
	// tips on top; touches, and the saved data of the game.
	public class JaltaBexGameScene : JaltaBexEventDispatcher
	{
		/// <summary>
		/// Holds the mask and the tips. It is drawn last and never hit-tested, because touches only
		/// test uiLayer.
		/// </summary>
		internal readonly JaltaBexContainer overlay = new JaltaBexContainer ();
		/// <summary>
		/// Each value keeps the run-time type it was saved with. On load it is rebuilt as that same
		/// type.
		/// </summary>
		private readonly Dictionary<string, object> store = new Dictionary<string, object> ();
		private JaltaBexNode pressed;
		private JaltaBexScrollLayer pressedScroll;
		private Vector2 pressPos;
		private Vector2 lastPos;
		private bool dragging;

		public JaltaBexContainer gameLayer { get; private set; }

		public JaltaBexContainer uiLayer { get; private set; }

		public JaltaBexGameScene (string contentDir, string fontName, string language)
		{
			gameLayer = new JaltaBexContainer ();
			uiLayer = new JaltaBexContainer ();
			JaltaBexText.fontFile = Path.Combine (AppContext.BaseDirectory, contentDir, fontName + ".ttf");
			JaltaBexLocalizedString.language = language;
			// Each entry is converted back to the type named in the file. That lets casts such as
			// "as Dictionary<string, int>" work on loaded data.
			if (File.Exists (savePath)) {
				foreach (JProperty entry in JObject.Parse (File.ReadAllText (savePath)).Properties ()) {
					store [entry.Name] = entry.Value ["value"].ToObject (Type.GetType ((string)entry.Value ["type"]));
				}
			}
		}

		public static float gameWidth {
			get { return JaltaBexGame.gameWidth; }
		}

		public static float gameHeight {
			get { return JaltaBexGame.gameHeight; }
		}

		public static Vector2 gameSize {
			get { return JaltaBexGame.gameSize; }
		}

		public static Vector2 centerPos {
			get { return JaltaBexGame.centerPos; }
		}

		public virtual void initScene ()
		{
		}

		public virtual void updateAction (GameTime time)
		{
			gameLayer.updateAction (time);
			uiLayer.updateAction (time);
			overlay.updateAction (time);
		}

		public void addGameObject (JaltaBexNode node)
		{
			gameLayer.addChild (node);
		}

		public void addUIObject (JaltaBexNode node)
		{
			uiLayer.addChild (node);
		}

		// Fades from black over dur seconds; it takes no touches.
		public void showMaskLayer (float dur)
		{
			JaltaBexSprite mask = new JaltaBexSprite (Color.Black);
			mask.size = gameSize;
			mask.setPosition (centerPos);
			overlay.addChild (mask);
			mask.runAction (JaltaBexAction.fadeAlpha (0, dur), () => mask.removeFromParent ());
		}

		// A message that shows for two seconds, then fades.
		public void showTips (string text, Color c, float size)
		{
			JaltaBexText tip = new JaltaBexText (text, gameWidth / 2);
			tip.fontColor = c;
			tip.fontSize = size;
			tip.setPosition (centerPos);
			overlay.addChild (tip);
			tip.runAction (JaltaBexAction.sequence (JaltaBexAction.customAction (2), JaltaBexAction.fadeAlpha (0, 0.5)), () => tip.removeFromParent ());
		}

		internal void draw (SpriteBatch batch)
		{
			List<JaltaBexNode> objects = new List<JaltaBexNode> ();
			gameLayer.collectVisible (objects);
			// OrderBy is a stable sort, so nodes of equal depth keep their tree order.
			foreach (JaltaBexNode node in objects.OrderBy (n => n.worldDepth ())) {
				node.draw (batch);
			}
			uiLayer.drawTree (batch);
			overlay.drawTree (batch);
		}

		// Touches in design coordinates. Where no UI takes it, a press is "touch" and a drag "touch_move" on the scene;
		// a release on the UI node pressed is its tap; a drag that starts in a scroll layer scrolls it.
		internal void touchBegan (Vector2 pos)
		{
			// A null result means no UI node is under the finger, and the touch goes to the
			// scene's own listeners.
			pressed = uiLayer.hitTest (pos);
			pressedScroll = null;
			// Finds the nearest scroll layer, starting with the pressed node itself.
			for (JaltaBexNode n = pressed; n != null && pressedScroll == null; n = n.parent) {
				pressedScroll = n as JaltaBexScrollLayer;
			}
			pressPos = lastPos = pos;
			dragging = false;
			if (pressed == null) {
				dispatchEvent (new JaltaBexTouchEvent ("touch", pos));
			} else {
				pressed.setPressed (true);
			}
		}

		internal void touchMoved (Vector2 pos)
		{
			if (pressed == null) {
				dispatchEvent (new JaltaBexTouchEvent ("touch_move", pos));
			} else if (pressedScroll != null && (dragging || Vector2.Distance (pos, pressPos) > 10)) {
				dragging = true;
				pressed.setPressed (false);
				pressedScroll.scrollBy (pos.Y - lastPos.Y);
			}
			lastPos = pos;
		}

		internal void touchEnded (Vector2 pos)
		{
			// pressed is cleared before any early return, so a later release never reaches this
			// node.
			JaltaBexNode node = pressed;
			pressed = null;
			if (node == null || dragging) {
				return;
			}
			node.setPressed (false);
			// A tap counts only if the release is still over the node that was pressed.
			if (uiLayer.hitTest (pos) != node) {
				return;
			}
			// Inside a scroll layer, a button gets its own tap only when touchChildren is true.
			// Every other node goes to tapItem.
			if (pressedScroll != null && !(pressedScroll.touchChildren && node is JaltaBexButton)) {
				pressedScroll.tapItem (node);
			} else {
				node.handleTap ();
			}
		}

		/// <summary>
		/// The same path is used for reading at construction and for every write.
		/// </summary>
		private static string savePath {
			get { return Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "MyChickenFarm", "gamedata.json"); }
		}

		// value null removes key; bSaveNow writes the file at once.
		public void saveGameData (string key, object value, bool bSaveNow = false)
		{
			if (value == null) {
				store.Remove (key);
			} else {
				store [key] = value;
			}
			if (bSaveNow) {
				writeStore ();
			}
		}

		// The value saved under key, of the type it was saved as, or null.
		public object readGameData (string key)
		{
			object value;
			return store.TryGetValue (key, out value) ? value : null;
		}

		/// <summary>
		/// Virtual, so a subclass can put its state into the store before the file is written.
		/// </summary>
		public virtual void saveGameData ()
		{
			writeStore ();
		}

		// Writes every value, with its type, to the user's data folder.
		private void writeStore ()
		{
			JObject json = new JObject ();
			foreach (KeyValuePair<string, object> entry in store) {
				// The assembly-qualified type name is saved next to each value so load can rebuild
				// types such as List<List<int>>. Removing null values on save keeps GetType from
				// ever seeing null.
				json [entry.Key] = new JObject { { "type", entry.Value.GetType ().AssemblyQualifiedName }, { "value", JToken.FromObject (entry.Value) } };
			}
			Directory.CreateDirectory (Path.GetDirectoryName (savePath));
			File.WriteAllText (savePath, json.ToString ());
		}
	}
}
