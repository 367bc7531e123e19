using Microsoft.Xna.Framework;

namespace JaltaBex.Core
{
	// A press or drag on the scene where no UI is, at pos in design coordinates.
	public class JaltaBexTouchEvent : JaltaBexEvent
	{
		public Vector2 pos { get; private set; }

		public JaltaBexTouchEvent (string type, Vector2 pos) : base (type)
		{
			this.pos = pos;
		}
	}
}
