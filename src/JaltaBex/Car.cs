/*
 * A horizontally travelling vehicle built from a body sprite and one or two wheel sprites. It
 * drives across the screen, turns back beyond the edges and drops feed at fixed frame intervals
 * through MCF.current.feedChicken. The constructor picks speed, feed interval, scale and wheel
 * layout from the type, starts a looping bob or rock action on the body and calls gotoDre to head
 * left. Each updateAction moves by speedX, spins the wheels, turns past the limits, calls
 * MCF.current.setCarRandomPosY after a turn and counts frames toward the next drop. pause and
 * resume gate updateAction through isPaused.
 */
using JaltaBex;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaBex
{
    public  class Car:JaltaBexContainer
    {
        /// <summary>
        /// The body and wheels are both placed at y = -offsetY, so the car's origin sits below
        /// them.
        /// </summary>
        public static float offsetY = 32;
        public float moveSpeed;
        public float speedX;
        public float maxW;
        public int curFeedCount;
        public int feedDuration;

        public int curTimeRecord;
        public int type;
        public List<JaltaBexSprite> wheels = new List<JaltaBexSprite>();
        public float frameScale = 1;

        /// <summary>
        /// gotoDre sets this to 1 while moving left and -1 while moving right. It mirrors the
        /// chicken and the wheels and picks the side where feed drops.
        /// </summary>
        public int curDre = -1;
        public bool isFullSpeed = true;
        public bool isGoLeft = true;

        /// <summary>
        /// Feed is dropped only when its x lies strictly between 64 and this value, which is
        /// gameWidth - 64.
        /// </summary>
        public float feedMaxX;
        public int feedNum = 1;
        private JaltaBexSprite frame;
        public JaltaBexMovieClip chicken;
        public float halfFrameWidth;

        public Car(int type)
        {
            // Types 1 to 6 multiply this base by scaleRate. Outside the chicken farm it becomes
            // about 0.6; inside it stays 0.33333. Any other type keeps the base scale and a zero
            // base speed.
            this.frameScale = 0.33333f;
            float scaleRate = 1.8f;
            int wheelType = 2;
            float wheelOffset = 60;
            int wheelCnt = 2;
            if(GameManager.getInstance().isChickenFarm())
            {
                scaleRate = 1;
            }
			if (type == 1) {
				this.moveSpeed = 4.5f;
                this.feedDuration = 20;
                this.frameScale *= scaleRate;
            }
            else if (type == 2)
            {
                this.moveSpeed = 5;
                this.feedDuration = 15;
                this.frameScale *= scaleRate;
            }
			else if (type == 3) {
				this.moveSpeed = 4f;
                this.feedDuration = 25;
                this.frameScale *= scaleRate;
                wheelOffset = 80;
                wheelType = 2;
                this.feedNum = 2;
            }
			else if (type == 4) {
				this.moveSpeed = 4.3f;
                this.feedDuration = 20;
                this.frameScale *= scaleRate;
                wheelType = 2;
                wheelOffset = 80;
                this.feedNum = 2;
            }
            else if (type == 5)
            {
                // Types 5 and 6 carry a single wheel and a walking chicken clip placed at x = -68.
                // gotoDre later mirrors both.
                wheelCnt = 1;
                this.moveSpeed = 4.5f;
                this.feedDuration = 15;
                this.frameScale *= scaleRate;
                wheelType = 1;
                wheelOffset = 35;
                this.chicken = createChicken(type, new Vector2(-68, 0));
            }
            else if (type == 6)
            {
                wheelCnt = 1;
                this.moveSpeed = 5;
                this.feedDuration = 10;
                this.frameScale *= scaleRate;
                wheelType = 3;
                wheelOffset = 35;
                this.chicken = createChicken(type, new Vector2(-68, 0));
            }

            // Randomizes each car's speed. A draw of 20 turns type 1's 4.5 into 4.7 pixels per
            // frame.
            this.moveSpeed += JaltaBexRandom.getRandomNum(0, 45) / 100f;

            this.type = type;
            // Cars turn only after passing 256 beyond the right edge or going below -256, so they
            // leave the screen fully before coming back.
            this.maxW = JaltaBexGame.gameWidth + 256;
            feedMaxX = JaltaBexGame.gameWidth - 64f;

            
            this.frame = new JaltaBexSprite("car_" + type);
            this.addChild(this.frame);
            // Uses the sprite width before setScale and multiplies by frameScale by hand.
            // updateAction uses this to place feed near the end of the body.
            this.halfFrameWidth = this.frame.width * this.frameScale / 2f;
            this.frame.name = "frame";
            this.frame.layerDepth = 0.001f;
            this.frame.setScale(this.frameScale);
            this.frame.anchorY = 1;
            this.frame.y = -Car.offsetY;

            for (int i = 0; i < wheelCnt; i++) {
				JaltaBexSprite wheel = new JaltaBexSprite("wheel_" + wheelType);
                this.addChild(wheel);
                // Two-wheel types get x = -wheelOffset and +wheelOffset: -60 and 60, or -80 and 80
                // for types 3 and 4. The single wheel of types 5 and 6 gets (1 - 0) * 35 = 35.
                if (type == 5 || type == 6)
                {
                    wheel.x = (wheelCnt - i) * wheelOffset - wheelOffset * 2 * i;
                } else
                {
                    wheel.x = i * wheelOffset * 2 - wheelOffset;
                }
				wheel.layerDepth = 0.002f;
                wheel.setScale(0.33333f);
                this.wheels.Add(wheel);
                wheel.y = -Car.offsetY;
            }

            // Types 5 and up rock the body between -3 and +3 degrees. The others bob it 2.5 pixels
            // and back every 0.4 seconds.
            if (type >= 5) {
                JaltaBexAction rotUp = JaltaBexAction.rotate(-3f / 180 * MathHelper.Pi, 0.25);
                JaltaBexAction rotMin = JaltaBexAction.rotate(0, 0.25);
                JaltaBexAction rotDown = JaltaBexAction.rotate(3f / 180 * MathHelper.Pi, 0.25);
                JaltaBexAction seq = JaltaBexAction.sequence(new JaltaBexAction[] { rotUp, rotMin, rotDown});
                frame.runAction(JaltaBexAction.repeatForever(seq));
            }
            else
            {
                JaltaBexAction actUp = JaltaBexAction.moveY(this.frame.y + 2.5f, 0.2f);
                JaltaBexAction actDown = JaltaBexAction.moveY(this.frame.y, 0.2f);
                JaltaBexAction seq = JaltaBexAction.sequence(new JaltaBexAction[] { actUp, actDown });
                frame.runAction(JaltaBexAction.repeatForever(seq));
            }
            


            this.gotoDre(true, true);
        }

        /// <summary>
        /// Sets curDre, the sign of speedX and the body's mirroring together. With bFullSpeed false
        /// the speed is halved, e.g. 4.7 becomes 2.35.
        /// </summary>
        public void gotoDre(bool left, bool bFullSpeed = true) {
            this.isGoLeft = left;
            this.isFullSpeed = bFullSpeed;
            if (left) {
                this.curDre = 1;
				this.speedX = -moveSpeed;
				frame.scaleX = Math.Abs (frame.scaleX);
			}
			else  {
                this.curDre = -1;
                this.speedX = moveSpeed;
                frame.scaleX = -Math.Abs(frame.scaleX);
            }

            // Only the chicken-carrying types move parts here. Heading left puts the chicken at
            // -68 and the wheel at +35; heading right swaps both sides.
            if(chicken != null)
            {
                chicken.scaleX = curDre;
                chicken.x = -curDre * Math.Abs(chicken.x);
                foreach (var item in wheels)
                {
                    item.x = curDre * Math.Abs(item.x);
                }
            }
            

			if (!bFullSpeed) {
				this.speedX *= 0.5f;
			}
        }

        /// <summary>
        /// For types 5 and 6, cw = 0.45 * 320 = 144 and anchorY = 1 - 40 / 320 = 0.875. Other types
        /// use 200 and 30, giving 90 and 0.85.
        /// </summary>
        private JaltaBexMovieClip createChicken(int type, Vector2 pos)
        {
            float offsetY = 30;
            float width = 200;
            if(type == 5 || type == 6)
            {
                offsetY = 40;
                width = 320;
            }
			JaltaBexMovieClip chicken = new JaltaBexMovieClip(MCF.current.getFrameArray(type, new int[] { 1, 4 }), FrameLabel.WALK);
			this.addChild(chicken);
            float cw = 0.45f*width;
            chicken.setFrameRate(8);
			chicken.isTouchEnabled = false;

            chicken.setPosition(pos);
            chicken.size = new Vector2(cw, cw);
			chicken.gotoAndPlay(FrameLabel.WALK, true);
			chicken.anchorY = 1 - offsetY / width;
			chicken.layerDepth = 0.0005f;
            return chicken;
		}



        public override void updateAction(GameTime time)
        {
            if (this.isPaused) {
                return;
            }

            base.updateAction(time);

            this.x += this.speedX;
            foreach(var wheel in this.wheels)
            {
                wheel.rotation += this.speedX * 0.045f;
            }

            // tw holds the x after this frame's move. gotoDre does not change x, so the value
            // still holds after a turn.
            float tw = this.x;
            if (tw < -256) {
                this.gotoDre(false, true);
				MCF.current.setCarRandomPosY(this);
			}
			else if (tw > this.maxW) {
                this.gotoDre(true, true);
				MCF.current.setCarRandomPosY(this);
			}

            this.curTimeRecord++;
            // Every feedDuration frames, feedNum feeds are dropped at y - 20, each with its own
            // random offset. Example: x = 500, halfFrameWidth = 60, a draw of -5 and curDre 1 give
            // newX = 555, on the side opposite to travel.
            if(this.curTimeRecord >= this.feedDuration)
            {
                this.curTimeRecord = 0;
                float newY = this.y - 20;
                for (int i = 0; i < feedNum; i++) {
                    float newX = tw + (JaltaBexRandom.getRandomNum(-10, 0) + halfFrameWidth)*this.curDre;
                    if(newX > 64 && newX < feedMaxX)
                    {
                        MCF.current.feedChicken(new Vector2(newX, newY), false);
                    }
                }
            }
        }

        public void resume() {
            this.isPaused = false;
        }

        public void pause() {
            this.isPaused = true;
        }

        /// <summary>
        /// Removes the chicken clip and forgets the wheels and body before the base dispose runs.
        /// </summary>
        public override void dispose()
        {
            if(chicken != null)
            {
                chicken.removeFromParent(true);
                chicken = null;
            }
            wheels.RemoveRange(0, wheels.Count);
            frame = null;

            base.dispose();
        }

        ~Car() {
            JaltaBexConsole.writeLine("### Car has deinit...");
        }
    }
}
