/*
 * An animated chicken that stands or walks sideways across the scene and places feed for the MCF
 * scene. createSuperChicken builds it, adds it to a scene, then sets its row, direction and state
 * in that order. Each frame, updateAction counts frames in feedRecord up to feedDuration. A
 * standing chicken switches to a slow walk when MCF.current.checkFeedAble() is true. A full-speed
 * walker places feed behind itself and slows down if feedChicken fails. A slow walker returns to
 * full speed once checkFeedAble() is true again.
 */
using Microsoft.Xna.Framework;

namespace JaltaBex
{
	public class SuperChicken : JaltaBexMovieClip
	{
		/// <summary>
		/// dre multiplies both speed and scaleX. DRE_RIGHT (-1) gives speedX = +runSpeed with a
		/// mirrored sprite, and DRE_LEFT (1) moves left at normal scale.
		/// </summary>
		public static int DRE_RIGHT = -1;

		public static int DRE_LEFT = 1;

		public static int STATE_STAND = 1;

		public static int STATE_RUN = 2;

		public int id;

		public int curDre = 1;

		public int type = 1;

		public int curState = 1;

		public float speedX;

		public float runSpeed = 5;

		/// <summary>
		/// Row step of +1 or -1 applied each time the chicken wraps past a screen edge. changePosY
		/// reverses it at the outer rows.
		/// </summary>
		public float posYDre = 1;

		public int feedDuration = 5;

		/// <summary>
		/// Read from JaltaBexGame.gameWidth when the object is created.
		/// </summary>
		public float maxX = JaltaBexGame.gameWidth;

		public float locationY;

		public bool isFullSpeed = true;

		public int feedRecord;

		public SuperChicken (string[] frameArr, string frameLabel = JaltaBexFrameLabel.DEFAULT) : base(frameArr, frameLabel)
		{
		}
		public static SuperChicken createSuperChicken (JaltaBexGameScene parent, int index, int dre)
		{
			float offsetX = JaltaBexRandom.getRandomNum (-128, +128);
			Vector2 center = JaltaBexGame.centerPos;
			float maxY = MCF.maxY;
			SuperChicken chicken = new SuperChicken (getFrameArray (new int[]{ 1, 2 }), FrameLabel.STAND);
			chicken.appendFrameSeries (getFrameArray (new int[]{ 3, 4 }), FrameLabel.WALK);

			float hitOffsetY = 40f;

			float chicken1Size = 320f;

			// 0.45 * 320 = 144 pixels square.
			float chickenSize = 0.45f * chicken1Size;
			chicken.setFrameRate (20);
			chicken.isTouchEnabled = false;
			chicken.setPosition (new Vector2 (center.X + offsetX, MCF.minY + MCF.walkOffsetY / 2));
			chicken.locationY = chicken.y;
			chicken.size = new Vector2 (chickenSize, chickenSize); 
			parent.addGameObject (chicken);
			// The random part adds at most 2.5, so runSpeed falls between 6.5 and 9.0.
			chicken.runSpeed = 6.5f + JaltaBexRandom.getRandomNum (0, 25) / 10.0f;
			// 1 - 40/320 = 0.875.
			chicken.anchorY = 1 - hitOffsetY / chicken1Size;
			// setPosY replaces the y set above and resets locationY to the row index.
			chicken.setPosY (index);
			chicken.setDre (dre);
			chicken.setState (Chicken.STATE_STAND);
			return chicken;
		}
		/// <summary>
		/// Each number is formatted by toIntStr at width 4 and prefixed with "feed_chicken_".
		/// </summary>
		public static string[] getFrameArray (params int[] arr)
		{
			string[] ndArr = new string[arr.Length];
			for (int i = 0; i < arr.Length; i++) {
				string count = JaltaBexUtils.toIntStr(arr[i], 4);
				string file = "feed_chicken_" + count;
				ndArr [i] = file;
			}
			return ndArr;
		}
		/// <summary>
		/// Example with runSpeed 7.5 and dre -1: full speed gives speedX 7.5 at frame rate 15, and
		/// slow gives speedX 4.875 at frame rate 7. This overrides the frame rate of 20 set at
		/// creation.
		/// </summary>
		public void setDre (int dre, bool bFullSpeed = true)
		{
			if (bFullSpeed) {
				speedX = -runSpeed * dre;
				setFrameRate ((int)(runSpeed * 2));
			} else {
				speedX = -runSpeed * dre * 0.65f;
				setFrameRate ((int)runSpeed);
			}
			scaleX = dre;
			curDre = dre;
			isFullSpeed = bFullSpeed;

		}

		/// <summary>
		/// A standing chicken checks for feed every 30 frames and a walking one every 3. An unknown
		/// state still changes curState.
		/// </summary>
		public void setState (int state)
		{
			if (state == STATE_STAND) {
				gotoAndPlay (FrameLabel.STAND, true);
				feedDuration = 30;
			} else if (state == STATE_RUN) {
				gotoAndPlay (FrameLabel.WALK, true);
				feedDuration = 3;
			}
			curState = state;
		}
		public override void updateAction (GameTime time)
		{
			if (isPaused == false) {

				base.updateAction (time);

				if (curState == STATE_STAND) {
					feedRecord++;
					if (feedRecord >= feedDuration) {
						feedRecord = 0;
						if (MCF.current.checkFeedAble ()) {
							slowDown ();
						}
					}
				} else if (curState == STATE_RUN) {
					this.x += speedX;
					// The chicken turns 128 pixels beyond either edge and moves to the next row as
					// it turns.
					if (x < -128) {
						setDre (DRE_RIGHT, isFullSpeed);
						changePosY ();
					} else if (this.x > maxX + 128) {
						setDre (DRE_LEFT, isFullSpeed);
						changePosY ();
					}

					feedRecord++;
					if (feedRecord >= feedDuration) {
						feedRecord = 0;
						if (isFullSpeed) {
							// Because scaleX equals dre and has the opposite sign to speedX, the
							// point is 48 pixels behind the chicken. Feed is placed only when that
							// point lies more than 48 pixels inside both edges.
							float randomX = x + scaleX * 48;
							if (randomX > 48 && randomX < maxX - 48) {
								Vector2 position = new Vector2 (randomX, y - 32); 
								if (MCF.current.feedChicken (position, false) == false) { 
									slowDown ();
								}
							}
						} else {
							if (MCF.current.checkFeedAble () == true) {
								resumeFullSpeed ();
							}
						}
					}
				}
			}
		}
		void setPosY (float index)
		{
			float posYStep = (MCF.walkOffsetY - 128) / 5; 
			this.y = MCF.minY + index * posYStep + 96;  
			layerDepth = MCF.getLayerDepth (y);
			locationY = index;
		}

		/// <summary>
		/// The row bounces within 0 to 4. Stepping up from 4 gives 5, which resets to 3 and
		/// reverses; stepping down from 0 gives -1, which resets to 1 and reverses.
		/// </summary>
		void changePosY ()
		{
			locationY += posYDre;
			if (locationY >= 5) {
				locationY = 3;
				posYDre = -1;
			} else if (locationY < 0) {
				locationY = 1;
				posYDre = 1;
			}
			setPosY (locationY);
		}
		/// <summary>
		/// setState(STATE_RUN) sets feedDuration to 3, so the 30 must be assigned after it.
		/// </summary>
		void slowDown ()
		{
			setDre (curDre, false);
			isFullSpeed = false;
			setState (STATE_RUN);
			feedDuration = 30;
		}

		void resumeFullSpeed ()
		{
			isFullSpeed = true;
			setDre (curDre, true);
			setState (STATE_RUN); 
		}

		/// <summary>
		/// On resume the chicken stands, and feedRecord is left as it was.
		/// </summary>
		public void pause ()
		{
			isPaused = true;
			setState (STATE_STAND);
		}

		public void resume ()
		{
			isPaused = false;
		} 

		~SuperChicken ()
		{
			JaltaBexConsole.writeLine ("### SuperChicken has deinit:", this.id, this.type);
		}

	}

}
