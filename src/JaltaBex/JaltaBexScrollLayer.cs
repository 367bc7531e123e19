/*
 * Lays out attached items on a grid inside a fixed view, offsetting every item by scrollY, so
 * scrolling is just a relayout. scrollBy clamps the offset to the content height. hitTest claims
 * any touch inside the view, and tapItem walks up from the touched node to the item it sits in.
 * drawTree wraps the subtree in a scissor rectangle, then resets it to the whole design area.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JaltaBex
{
	// A clipped view of viewWidth x viewHeight centred on its position, showing items in cells of itemWidth x itemHeight,
	// columns to a row, top down; dragging scrolls it. A tap on an item sends "touch_item" (target the item, data
	// "touch_ended"); with touchChildren, buttons inside the items get their own taps.
	public class JaltaBexScrollLayer : JaltaBexUILayer
	{
		private readonly float viewWidth;
		private readonly float viewHeight;
		private readonly float itemWidth;
		private readonly float itemHeight;
		private readonly int columns;
		/// <summary>
		/// How far the content has scrolled up, in local units, from 0 to the content height minus
		/// the view height.
		/// </summary>
		private float scrollY;

		public bool touchChildren { get; set; }

		public JaltaBexScrollLayer (float viewWidth, float viewHeight, float itemWidth, float itemHeight, int columns)
		{
			this.viewWidth = viewWidth;
			this.viewHeight = viewHeight;
			this.itemWidth = itemWidth;
			this.itemHeight = itemHeight;
			// At least one column, so the layout's division and modulo never see zero.
			this.columns = Math.Max (1, columns);
		}

		/// <summary>
		/// The layout value only selects one column.
		/// </summary>
		public JaltaBexScrollLayer (float viewWidth, float viewHeight, float itemWidth, float itemHeight, JaltaBexLayoutType layout)
			: this (viewWidth, viewHeight, itemWidth, itemHeight, 1)
		{
		}

		public void addScorllItem (JaltaBexScrollItem item)
		{
			attach (item);
			// The size is set after attach, and layoutItems places every item again, so the order
			// of adding sets grid order.
			item.size = new Vector2 (itemWidth, itemHeight);
			layoutItems ();
		}

		public void removeAllScrollItem ()
		{
			removeAllChildren (true);
			// Items are disposed, and the offset resets so new content starts at the top.
			scrollY = 0;
		}

		public List<JaltaBexNode> getChildren ()
		{
			return nodes;
		}

		private void layoutItems ()
		{
			for (int i = 0; i < nodes.Count; i++) {
				nodes [i].x = -viewWidth / 2 + itemWidth * (i % columns + 0.5f);
				// Item i sits in column i % columns and row i / columns, centred in its cell.
				// Example: view 600x400, cells 200x100, 3 columns; item 4 is at column 1, row 1,
				// so x = -300 + 200*1.5 = 0 and y = -200 + 100*1.5 - scrollY = -50 - scrollY.
				nodes [i].y = -viewHeight / 2 + itemHeight * (i / columns + 0.5f) - scrollY;
			}
		}

		internal void scrollBy (float worldDy)
		{
			// Rows round up, and dividing by world scale turns design units into local ones; a
			// positive dy lowers scrollY. Example: 7 items in 3 columns make 3 rows, so at 100 per
			// row in a 200-high view, scrolling stops at 100.
			int rows = (nodes.Count + columns - 1) / columns;
			float maxScroll = Math.Max (0, rows * itemHeight - viewHeight);
			scrollY = MathHelper.Clamp (scrollY - worldDy / worldScale ().Y, 0, maxScroll);
			layoutItems ();
		}

		private bool inView (Vector2 worldPos)
		{
			Vector2 p = worldToLocal (worldPos);
			return Math.Abs (p.X) <= viewWidth / 2 && Math.Abs (p.Y) <= viewHeight / 2;
		}

		internal override JaltaBexNode hitTest (Vector2 worldPos)
		{
			// Outside the view nothing inside counts, so items scrolled out of sight take no
			// touches.
			if (!isVisible || !isTouchEnabled || !inView (worldPos)) {
				return null;
			}
			// A point in the view that misses every child returns the layer itself, which then
			// takes the touch.
			return base.hitTest (worldPos) ?? this;
		}

		internal void tapItem (JaltaBexNode hit)
		{
			// Walks up to the direct child, which is the item; a node outside this layer ends as
			// null and nothing is sent.
			while (hit != null && hit.parent != this) {
				hit = hit.parent;
			}
			if (hit != null) {
				JaltaBexEvent e = new JaltaBexEvent ("touch_item");
				e.setData (JaltaBexEvent.TOUCH_ENDED);
				// The item is set as target before dispatch, so the dispatcher keeps it instead of
				// the layer.
				e.setEventDispatcher (hit);
				dispatchEvent (e);
			}
		}

		internal override void drawTree (SpriteBatch batch)
		{
			if (!isVisible) {
				return;
			}
			JaltaBexGame.current.clipBatch (localToWorld (new Vector2 (-viewWidth / 2, -viewHeight / 2)), localToWorld (new Vector2 (viewWidth / 2, viewHeight / 2)));
			base.drawTree (batch);
			// Restores a clip over the whole design area for nodes drawn after the layer.
			JaltaBexGame.current.clipBatch (Vector2.Zero, JaltaBexGame.gameSize);
		}
	}
}
