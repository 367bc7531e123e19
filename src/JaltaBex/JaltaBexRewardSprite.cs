using System;
using Microsoft.Xna.Framework;

namespace JaltaBex
{
	public class JaltaBexRewardSprite : JaltaBexSprite
	{
		public JaltaBexRewardSprite (string texture) : base (texture)
		{
		}

		// Flies from one point to another (in its parent's space), then calls onArrived and removes itself.
		public void show (Vector2 from, Vector2 to, Action<JaltaBexRewardSprite> onArrived)
		{
			position = from;
			runAction (JaltaBexAction.group (JaltaBexAction.moveX (to.X, 0.8), JaltaBexAction.moveY (to.Y, 0.8)), () => {
				onArrived (this);
				removeFromParent (true);
			});
		}
	}
}
