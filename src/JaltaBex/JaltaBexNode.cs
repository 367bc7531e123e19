/*
 * The base of the scene tree. Each node holds its transform, size and anchor, a list of children
 * and a list of running actions. Parent links are set by attach and cleared by removeFromParent,
 * and world values such as position, scale, rotation and alpha are found by walking up through
 * parents. Each frame, updateAction steps actions and then children; subclasses override hitTest,
 * handleTap and draw to take touches and draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JaltaBex
{
	public class JaltaBexNode : JaltaBexEventDispatcher
	{
		public float x;
		public float y;
		public float scaleX = 1;
		public float scaleY = 1;
		public float rotation;
		public float alpha = 1;
		public float layerDepth;
		public bool isVisible = true;
		public bool isTouchEnabled = true;
		public bool isPaused;
		public Vector2 size;

		/// <summary>
		/// A fraction of size measured from the top-left: (0.5, 0.5) centres the node on its
		/// position, and (0, 0) puts its top-left there.
		/// </summary>
		internal Vector2 anchor = new Vector2 (0.5f, 0.5f);
		/// <summary>
		/// Children in draw order; hitTest reads them in reverse so the last-drawn child gets
		/// touches first.
		/// </summary>
		internal readonly List<JaltaBexNode> nodes = new List<JaltaBexNode> ();
		private readonly List<JaltaBexAction> actions = new List<JaltaBexAction> ();

		public JaltaBexNode parent { get; private set; }

		public Vector2 position {
			get { return new Vector2 (x, y); }
			set { x = value.X; y = value.Y; }
		}

		public float width {
			get { return size.X; }
			set { size.X = value; }
		}

		public float height {
			get { return size.Y; }
			set { size.Y = value; }
		}

		public float anchorY {
			get { return anchor.Y; }
			set { anchor.Y = value; }
		}

		public void setPosition (Vector2 pos)
		{
			position = pos;
		}

		public Vector2 getPosition ()
		{
			return position;
		}

		public void setScale (float s)
		{
			scaleX = s;
			scaleY = s;
		}

		public void setAnchorPoint (Vector2 p)
		{
			anchor = p;
		}

		internal void attach (JaltaBexNode child)
		{
			// Detaching from any old parent first keeps a node in at most one list; passing false
			// means moving it does not dispose it.
			child.removeFromParent (false);
			nodes.Add (child);
			child.parent = this;
		}

		public void removeFromParent (bool bCleanup = true)
		{
			if (parent == null) {
				return;
			}
			// Running actions are dropped even when bCleanup is false, so attach also clears the
			// actions of a node moved from another parent.
			parent.nodes.Remove (this);
			parent = null;
			actions.Clear ();
			if (bCleanup) {
				dispose ();
			}
		}

		public virtual void dispose ()
		{
			actions.Clear ();
			// Recurses through all descendants but leaves them attached; the method is virtual, so
			// subclasses can add their own cleanup.
			foreach (JaltaBexNode child in nodes.ToArray ()) {
				child.dispose ();
			}
		}

		public void runAction (JaltaBexAction action, Action onComplete = null)
		{
			// onComplete replaces any callback already on the action.
			action.onComplete = onComplete;
			action.start (this);
			actions.Add (action);
		}

		public void removeAllActions ()
		{
			actions.Clear ();
		}

		// One frame: own actions, then the children (which may add or remove nodes meanwhile).
		public virtual void updateAction (GameTime time)
		{
			if (isPaused) {
				return;
			}
			double dt = time.ElapsedGameTime.TotalSeconds;
			foreach (JaltaBexAction action in actions.ToArray ()) {
				// Contains skips actions removed by an earlier callback in the same pass. A
				// non-negative step result ends the action, which is removed before onComplete
				// runs, so the callback may start new actions.
				if (actions.Contains (action) && action.step (dt) >= 0) {
					actions.Remove (action);
					if (action.onComplete != null) {
						action.onComplete ();
					}
				}
			}
			foreach (JaltaBexNode child in nodes.ToArray ()) {
				// A child removed or moved by an earlier update in this frame is skipped.
				if (child.parent == this) {
					child.updateAction (time);
				}
			}
		}

		internal Vector2 localToWorld (Vector2 p)
		{
			// Scale, then rotate, then translate, repeated up to the root; worldToLocal undoes the
			// same steps in reverse order.
			p = rotate (p * new Vector2 (scaleX, scaleY), rotation) + position;
			return parent == null ? p : parent.localToWorld (p);
		}

		internal Vector2 worldToLocal (Vector2 p)
		{
			if (parent != null) {
				p = parent.worldToLocal (p);
			}
			// A zero scale gives infinite or NaN coordinates here, and contains then returns
			// false.
			return rotate (p - position, -rotation) / new Vector2 (scaleX, scaleY);
		}

		private static Vector2 rotate (Vector2 p, float angle)
		{
			if (angle == 0) {
				return p;
			}
			float c = (float)Math.Cos (angle), s = (float)Math.Sin (angle);
			// Rotation by an angle in radians; with y pointing down, a positive angle turns
			// clockwise on screen.
			return new Vector2 (p.X * c - p.Y * s, p.X * s + p.Y * c);
		}

		internal Vector2 worldScale ()
		{
			Vector2 s = new Vector2 (scaleX, scaleY);
			return parent == null ? s : s * parent.worldScale ();
		}

		internal float worldRotation ()
		{
			return parent == null ? rotation : rotation + parent.worldRotation ();
		}

		internal float worldAlpha ()
		{
			return parent == null ? alpha : alpha * parent.worldAlpha ();
		}

		internal float worldDepth ()
		{
			return parent == null ? layerDepth : layerDepth + parent.worldDepth ();
		}

		internal bool contains (Vector2 worldPos)
		{
			// Shifts local coordinates so the node spans 0 to size. Example: size 100x40 with a
			// centred anchor turns local (-50, 0) into (0, 20), on the edge, which counts as
			// inside. Zero-size nodes contain no point.
			Vector2 p = worldToLocal (worldPos) + anchor * size;
			return size.X > 0 && size.Y > 0 && p.X >= 0 && p.Y >= 0 && p.X <= size.X && p.Y <= size.Y;
		}

		// The topmost visible, touch-enabled node under worldPos, children first.
		internal virtual JaltaBexNode hitTest (Vector2 worldPos)
		{
			if (!isVisible || !isTouchEnabled) {
				return null;
			}
			// A hidden or touch-disabled node also hides its whole subtree from touches.
			for (int i = nodes.Count - 1; i >= 0; i--) {
				JaltaBexNode hit = nodes [i].hitTest (worldPos);
				if (hit != null) {
					return hit;
				}
			}
			return contains (worldPos) ? this : null;
		}

		internal virtual void setPressed (bool b)
		{
		}

		// A tap: pressed and released on this node.
		internal virtual void handleTap ()
		{
			dispatchEvent (new JaltaBexEvent (JaltaBexEvent.TOUCH_ENDED));
		}

		internal virtual void draw (SpriteBatch batch)
		{
		}

		internal virtual void drawTree (SpriteBatch batch)
		{
			if (!isVisible) {
				return;
			}
			draw (batch);
			// Children draw after their parent, so they appear above it; a hidden node hides its
			// subtree.
			foreach (JaltaBexNode child in nodes) {
				child.drawTree (batch);
			}
		}

		/// <summary>
		/// Depth-first, each parent before its children, skipping hidden nodes and everything below
		/// them; the node itself is not added.
		/// </summary>
		internal void collectVisible (List<JaltaBexNode> list)
		{
			foreach (JaltaBexNode child in nodes) {
				if (child.isVisible) {
					list.Add (child);
					child.collectVisible (list);
				}
			}
		}

		// Draws tex stretched to this node's size, about its anchor, with the whole transform of the tree.
		protected void drawImage (SpriteBatch batch, Texture2D tex, SpriteEffects effects, Color tint)
		{
			Vector2 texSize = new Vector2 (tex.Width, tex.Height);
			// Example: a 200x100 texture drawn at size 100x100 with world scale (1, 1) gives a
			// scale of (0.5, 1).
			Vector2 scale = size / texSize * worldScale ();
			Vector2 origin = anchor * texSize;
			// A negative scale becomes a positive scale plus a flip, with the origin mirrored, so
			// the anchor stays on the same point.
			if (scale.X < 0) {
				scale.X = -scale.X;
				origin.X = texSize.X - origin.X;
				effects ^= SpriteEffects.FlipHorizontally;
			}
			if (scale.Y < 0) {
				scale.Y = -scale.Y;
				origin.Y = texSize.Y - origin.Y;
				effects ^= SpriteEffects.FlipVertically;
			}
			// Layer depth is 0 and sorting is Deferred, so draw order alone decides overlap.
			batch.Draw (tex, localToWorld (Vector2.Zero), null, tint * worldAlpha (), worldRotation (), origin, scale, effects, 0);
		}
	}
}
