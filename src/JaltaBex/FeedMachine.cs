/*
 * A two-wheeled feeding vehicle whose type sets its speed, feed interval, body texture and wheel
 * texture. Its body bobs in a repeating action. gotoDre sets direction by mirroring the whole
 * container and storing speedX. pause and resume freeze only the body, found by the name "frame",
 * and the wheels. It keeps the same movement fields as Car, but its body and wheels sit at y =
 * +offsetY.
 */
using JaltaBex;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace JaltaBex
{
    public class FeedMachine:JaltaBexContainer
    {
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

        public int curDre = -1;
        public bool isFullSpeed = true;
        public bool isGoLeft = true;

        public FeedMachine(int type = 0)
        {
            // A type of 0 or below returns at once, leaving an empty container with zero speed.
            // pause and resume rely on the child named frame, which is only added by the later
            // steps.
            if(type <= 0)
            {
                return;
            }
            this.frameScale = 0.33333f;
            float scaleRate = 1.8f;
            // Types 1 and 2 use their own wheel texture; types 3 and 4 use wheel_2.
            int wheelType = type;
            if(GameManager.getInstance().isChickenFarm())
            {
                scaleRate = 1;
            }
			if (type == 1) {
				this.moveSpeed = 1f;
                this.feedDuration = 30;
                this.frameScale *= scaleRate;
            }
            else if (type == 2)
            {
                this.moveSpeed = 1.5f;
                this.feedDuration = 15;
                this.frameScale *= scaleRate;
            }
			else if (type == 3) {
				this.moveSpeed = 2f;
                this.feedDuration = 12;
                this.frameScale *= scaleRate;
                wheelType = 2;
            }
			else if (type == 4) {
				this.moveSpeed = 2.5f;
                this.feedDuration = 9;
                this.frameScale *= scaleRate;
                wheelType = 2;
            }

            // A draw of 30 adds 0.3, so type 2 moves 1.8 per frame.
            this.moveSpeed += JaltaBexRandom.getRandomNum(0, 45) / 100f;

            this.type = type;
            this.maxW = JaltaBexGame.gameWidth;

			JaltaBexSprite frame = new JaltaBexSprite("frame_" + type);
            this.addChild(frame);
			frame.name = "frame";
			frame.layerDepth = 0.001f;
            frame.setScale(this.frameScale);
            frame.y = FeedMachine.offsetY;

            for (int i = 0; i < 2; i++) {
				JaltaBexSprite wheel = new JaltaBexSprite("wheel_" + wheelType);
			    this.addChild(wheel);
			    // The two wheels sit at x = -60 and 60.
			    wheel.x = i * 120 - 60;
			    wheel.layerDepth = 0.002f;
				wheel.setScale(0.33333f);
				this.wheels.Add(wheel);
                wheel.y = FeedMachine.offsetY;
            }

            JaltaBexAction actUp = JaltaBexAction.moveY(frame.y + 2.5f, 0.2f);
            JaltaBexAction actDown = JaltaBexAction.moveY(frame.y, 0.2f);
            JaltaBexAction seq = JaltaBexAction.sequence(new JaltaBexAction[] { actUp, actDown});
            frame.runAction(JaltaBexAction.repeatForever(seq));


			this.gotoDre(true, true);
        }

        public void pause() {
			this.getChildByName ("frame").isPaused = true;
            foreach (var item in this.wheels)
            {
                item.isPaused = true;
            }
        }

        public void resume() {
			this.getChildByName ("frame").isPaused = false;
			foreach (var item in this.wheels) {
				item.isPaused = false;
			}
		}

        public override void dispose()
        {
            this.wheels.RemoveRange(0, this.wheels.Count);

            base.dispose();
        }

        public void gotoDre(bool left, bool bFullSpeed = true) {
            this.isGoLeft = left;
            this.isFullSpeed = bFullSpeed;
            // Heading left keeps scaleX 1, with a negative speed and curDre 1. Heading right
            // mirrors the container with scaleX -1. The speed is halved when bFullSpeed is false.
            if (left) {
                this.curDre = 1;
				this.speedX = -moveSpeed;
				this.scaleX = 1;
			}
			else {
                this.curDre = -1;
                this.speedX = moveSpeed;
				this.scaleX = -1;
			}
			if (!bFullSpeed) {
				this.speedX *= 0.5f;
			}
		}

        /// <summary>
        /// Keeps the current direction and only switches between half and full speed.
        /// </summary>
        private void slowDown() {
            this.gotoDre(this.isGoLeft, false);
        }

        private void speedUp() {
            this.gotoDre(this.isGoLeft, true);
        }

        ~FeedMachine() {
            JaltaBexConsole.writeLine("### FeedMachine has ~FeedMachine()...");
        }
    }
}
