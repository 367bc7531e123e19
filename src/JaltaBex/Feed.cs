/*
 * A feed sprite with an id, an isLock claim flag and a velocity.
 */
using JaltaBex;

namespace JaltaBex
{
	public class Feed : JaltaBexSprite {
		public int id;
        public bool isLock = false;
        public float speedX = 0;
        public float speedY = 0;
		public Feed(string name) : base(name) {
			
		}

	}
}
