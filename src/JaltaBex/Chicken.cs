/*
 * A farm chicken animation clip driven by a per-frame state machine on curState, with hp that
 * drains at a rate set by each state. doAction picks the next goal and gotoPosition turns that
 * goal into a walkSpeed velocity; arriving at the target leads to eating, hatching or standing.
 * While isEvolution is set, checkEvolution runs before each state step: type 3 lays eggs and types
 * 1 and 2 are replaced by a higher type through MCF.current.createChicken. Claimed feeds in
 * curFeed and feedArr are locked until eaten or released by removeAllFeedAndUnlock. Death, sale
 * and evolution update counters through MCF.current.changeAnalysisData.
 */
using JaltaBex;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaBex
{
    public class Chicken : JaltaBexMovieClip
    {
        public static int T_1 = 1;
        public static int T_2 = 2;
        public static int T_3 = 3;
        public static int T_4 = 4;

        public static int STATE_STAND = 1;
        public static int STATE_WALK = 2;
        public static int STATE_EAT = 3;
        public static int STATE_DEAD = 4;
        public static int STATE_HATCH = 5;
        public static int STATE_FOR_SALES = 6;
        public static int STATE_FORMATION = 7;
        public static int STATE_JUMP = 8;

        /// <summary>
        /// These are frame counts and hp drained per frame for each state. setTime rescales
        /// stand_duration and hp_perfeed from MCF.time_per_day.
        /// </summary>
        public static int stand_duration = 150;
        public static float stand_hp_pf = 0.1f;
        public static float eat_hp_pf = 0.3f;
        public static float walk_hp_pf = 1;
        public static float hatch_hp_pf = 0.2f;
        public static float hp_perfeed = 60;

        public int id;
        public int subState;
        public int curRecord;
        public int type = 1;
        public float speedX;
        public float speedY;
        public float jumpSpeed;
        public float locationY;
        /// <summary>
        /// Facing. setDre changes the sprite flip only when this value changes.
        /// </summary>
        public ObjectDre curDre = ObjectDre.none;
        public int curState = 1;
        public Vector2 targetWalkPos = new Vector2(0, 0);
        public float walkSpeed = 2;
        public float curHp;
        public float totalHp;
        /// <summary>
        /// Frame targets for laying (type 3) and for evolving (types 1 and 2). evolutionTime also
        /// serves as the hatch length and, after setState(STATE_FOR_SALES), as the fade delay.
        /// </summary>
        public int layEggTime = MCF.time_per_day * 60;
        public int evolutionTime = MCF.time_per_day * 15 * 60;
        public int layEggTimeRecord = 0;
        public int evolutionTimeRecord = 0;
        /// <summary>
        /// curFeed is the feed being approached or eaten, and feedArr queues further claimed feeds.
        /// removeAllFeedAndUnlock releases all of them.
        /// </summary>
        public Feed curFeed;
        public Egg hatchEgg;
        public List<Feed> feedArr = new List<Feed>();
        public JaltaBexSprite hungryTxt;
        public float viewDistance = 500;
        public float feedDistance = 30;
        public int chickenHeight = 0;
        public int jumpCount = 0;
        public bool isEvolution = true;

        public Chicken(string[] frameArr, string frameLabel = JaltaBexFrameLabel.DEFAULT) : base(frameArr, frameLabel) {
        }

		/// <summary>
		/// With time_per_day 20, stand_duration = 600 and hp_perfeed = 1200 / 5 = 240. Values of
		/// time_per_day above 30 are capped at 900 stand frames.
		/// </summary>
		public static void setTime() {
			stand_duration = MCF.time_per_day * 30;
            if(stand_duration > 900)
            {
                stand_duration = 900;
            }
			hp_perfeed = 60 * MCF.time_per_day / 5;
		}

        public void setDre(ObjectDre dre)
        {
            if (this.curDre != dre) {
                
                if (dre == ObjectDre.left) {
                    this.effects = SpriteEffects.None;
                } else {
                    this.effects = SpriteEffects.FlipHorizontally;
                }
                this.curDre = dre;
            }
            
        }

        public void showHungry(bool b) {
        }

        /// <summary>
        /// Scales hp by 60 * time_per_day. A total of 3 with time_per_day 10 gives 1800 for both
        /// current and total hp.
        /// </summary>
        public void setHp(int total) {
            this.curHp = total * 60 * MCF.time_per_day;
            this.totalHp = total * 60 * MCF.time_per_day;
        }

        /// <summary>
        /// Clamps to totalHp and returns true only when the sum went past it. Landing exactly on
        /// totalHp returns false.
        /// </summary>
        public bool addHp(float hp) {
            this.curHp += hp;
            if (this.curHp > this.totalHp) {
                this.curHp = this.totalHp;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes the egg being hatched and clears isLock on every claimed feed, so other chickens
        /// may take them.
        /// </summary>
        public void removeAllFeedAndUnlock() {
            if(this.hatchEgg != null)
            {
                this.hatchEgg.removeFromParent(true);
                this.hatchEgg = null;
            }

			if (this.curFeed != null) {
                this.curFeed.isLock = false;
                this.curFeed = null;
                
            }
			if (this.feedArr.Count > 0) {
				foreach (var item in this.feedArr) {
					item.isLock = false;
				}
				this.feedArr.RemoveRange(0, this.feedArr.Count);
			}
        }

        /// <summary>
        /// isEvolution is turned back on for every state, then cleared again for dead, hatch,
        /// for-sale and formation. curState is assigned last, so branches that read it still see
        /// the previous state.
        /// </summary>
        public void setState(int state) {
            this.isEvolution = true;
            if (state == Chicken.STATE_STAND) {
                this.gotoAndPlay(FrameLabel.STAND, true);
            }
            else if (state == Chicken.STATE_WALK) {
                
                this.gotoAndPlay(FrameLabel.WALK, true);
            }
            else if (state == Chicken.STATE_EAT) {
                
                this.gotoAndPlay(FrameLabel.EAT, true);
            }
            else if (state == Chicken.STATE_DEAD) {
                this.isEvolution = false;
                this.removeAllFeedAndUnlock();
                this.gotoAndPlay(FrameLabel.DEAD, false);
                string infoKey = "chicken_" + this.type;
                MCF.current.changeAnalysisData(infoKey, Key.CURRENT, -1);
                MCF.current.changeAnalysisData(infoKey, Key.DEAD, 1);
            }
            else if (state == Chicken.STATE_HATCH) {
                this.isEvolution = false;
                this.gotoAndPlay(FrameLabel.HATCH, false);
            }
            else if (state == Chicken.STATE_FOR_SALES) {
                this.isEvolution = false;
				// A chicken that is already dead was already taken off the CURRENT count. Only
				// types 3 and 4 add to sales and revenue.
				if (this.curState != Chicken.STATE_DEAD) {
					string infoKey = "chicken_" + this.type;
					MCF.current.changeAnalysisData (infoKey, Key.CURRENT, -1);
					if (this.type == Chicken.T_3) {
						int price = GameManager.getInstance ().getChickenPrice (type);
						MCF.current.changeAnalysisData (infoKey, Key.SALES, 1);
						MCF.current.changeAnalysisData (infoKey, Key.REVENUE, price);
					}
				else if (this.type == Chicken.T_4) {
						int price = GameManager.getInstance ().getChickenPrice (type);
						MCF.current.changeAnalysisData (infoKey, Key.SALES, 1);
						MCF.current.changeAnalysisData (infoKey, Key.REVENUE, price);
					}
				}

                this.removeAllFeedAndUnlock();
                this.curRecord = 0;
				// Reuses evolutionTime as a delay of 120 to 180 frames before the for-sale chicken
				// fades out.
				this.evolutionTime = JaltaBexRandom.getRandomInt(120, 180);
                this.gotoAndPlay(FrameLabel.STAND, false);
            }
            else if (state == Chicken.STATE_FORMATION) {
                this.isEvolution = false;
				this.gotoAndPlay(FrameLabel.WALK, true);
			}else if (state == Chicken.STATE_JUMP) {
				// Each hop starts from locationY with speedY = 5 * type * 0.35. For type 2 that is
				// 3.5; losing 0.5 per frame, the chicken is back at locationY after 15 frames.
				// stop() freezes the animation meanwhile.
				this.locationY = this.y;
				this.jumpCount = 0;
                this.speedX = (int)this.curDre - 1;
				this.speedY = 5 * this.type * 0.35f;
                this.jumpSpeed = this.speedY;
				this.stop();
			}
            this.curState = state;
        }

        public static Vector2 getRandomPosition() {
            // x spans the game width, and y is drawn between MCF.minY and MCF.maxY.
            float posX = JaltaBexRandom.random() * JaltaBexGame.gameWidth;
			float posY = JaltaBexRandom.getRandomNum((int)MCF.minY, (int)MCF.maxY);
			return new Vector2(posX, posY);
        }

        /// <summary>
        /// Goals are tried in priority order. A chicken at hp 0 dies. Below 80% hp it calls
        /// MCF.current.searchFeed. If not hungry it heads to its own egg. Otherwise it goes to its
        /// claimed feed, or walks to a random point.
        /// </summary>
        public void doAction() {
            if(this.curHp <= 0)
            {
                this.setState(Chicken.STATE_DEAD);
                return;
            }

            bool bHungry = this.checkHungry();
            if(this.checkHpFull() == false) // 不是满血就去吃饭
            {
                
                if (bHungry) {
                    this.showHungry(true);
                } else {
                    this.showHungry(false);
                }
                MCF.current.searchFeed(this);
            }
            else
            {
                this.showHungry(false);
            }

            // 判断蛋
            if(this.hatchEgg != null && bHungry == false)
            {
                targetWalkPos = new Vector2 (this.hatchEgg.x, this.hatchEgg.y + 5);
                gotoPosition (targetWalkPos);
                return;
            }

            // 判断食物
            if (this.feedArr.Count > 0) {
                // Takes the first queued feed as curFeed and locks it. A curFeed that is already
                // set is kept.
                if (this.curFeed == null) {
                    this.curFeed = this.feedArr[0];
                    this.feedArr.RemoveAt(0);
                    this.curFeed.isLock = true;
                }
				this.gotoFeeding();
				return;
			} else if (this.curFeed != null) {
				this.gotoFeeding();
				return;
			}

			// 随机走动
			targetWalkPos = getRandomPosition();
			gotoPosition (targetWalkPos);
        }

        /// <summary>
        /// Requires curFeed. The target stops feedDistance short on the chicken's side: feed at x
        /// 300 seen from x 100 gives a target x of 270.
        /// </summary>
        public void gotoFeeding() {
            float pf = this.curFeed.x;
			if (pf > this.x) {
				pf -= this.feedDistance;
			} else {
				pf += this.feedDistance;
			}
			targetWalkPos = new Vector2(pf, this.curFeed.y);
			gotoPosition (targetWalkPos);
        }

        /// <summary>
        /// Sets a velocity of length walkSpeed toward pos and enters walk. A target at zero
        /// distance returns with state and speed unchanged. Example: an offset of (30, 40) gives
        /// distance 50, and walkSpeed 2 gives speed (1.2, 1.6).
        /// </summary>
        public void gotoPosition(Vector2 pos) {
            targetWalkPos = pos;
			
			float chafenX = targetWalkPos.X - this.x;
			float chafenY = targetWalkPos.Y - this.y;
			float distance = (float)Math.Sqrt(chafenX * chafenX + chafenY * chafenY);
			if (distance != 0) {
				this.speedX = walkSpeed * chafenX / distance;
				this.speedY = walkSpeed * chafenY / distance;
			} else {
                return;
			}

			if (float.IsNaN(this.speedX)) {
                JaltaBexConsole.writeLine("speedX is NaN");
				this.speedX = 0;
			}
			if (float.IsNaN(this.speedY)) {
                JaltaBexConsole.writeLine("speedY is NaN");
				this.speedY = 0;
			}

			this.setState(Chicken.STATE_WALK);
			// A purely vertical move, with chafenX 0, faces left.
			if (chafenX > 0){
				this.setDre(ObjectDre.right);
			}
			else {
				this.setDre(ObjectDre.left);
			}
		}

        /// <summary>
        /// Hungry below half of totalHp. Since checkHpFull counts 80% and above as full, between
        /// 50% and 80% doAction searches for feed while calling showHungry(false).
        /// </summary>
        private bool checkHungry()
        {
			if(this.curHp / this.totalHp < 0.5)
            {
                return true;
            }

            return false;
        }

        private bool checkHpFull() {
			if (this.curHp >= this.totalHp * 8 / 10) {
				return true;
			}

			return false;
		}

        /// <summary>
        /// 判断进化
        /// </summary>
        private bool checkEvolution()
        {

            // Type 3 counts frames toward layEggTime, and the counter restarts when it is reached.
            // If the chicken is not hungry, an existing egg sends it back through doAction.
            // Otherwise MCF.current.layEggs is asked, and if that set hatchEgg, the hatch counters
            // reset and the chicken wanders off. Returning true makes updateAction skip the state
            // step for that frame.
            if (this.type == Chicken.T_3)
            {
                this.layEggTimeRecord++;
                if (this.layEggTimeRecord >= this.layEggTime)
                {
                    this.layEggTimeRecord = 0;
                    if (this.checkHungry() == false)
                    {
                        this.showHungry(false);
                        if (this.hatchEgg != null) {
                            this.doAction();
                            return true;
                        }
						MCF.current.layEggs(this);
						if (this.hatchEgg != null) {
							this.curRecord = 0;
							this.evolutionTimeRecord = 0;
							this.gotoPosition (getRandomPosition ());
                        }
						
                        return true;
                    }
                }
                
            }else if(this.type < Chicken.T_3)
            {
                this.evolutionTimeRecord++;
                if(this.evolutionTimeRecord >= this.evolutionTime)
                {
					int newType = this.type + 1;
                    if(this.type == Chicken.T_2)
                    {
                        if(JaltaBexRandom.random() * 100 > 50)
                        {
                            newType = Chicken.T_3;
                        }
                        else
                        {
                            newType = Chicken.T_4;
                        }
                    }

                    this.removeAllFeedAndUnlock();
					string infoKey = "chicken_" + this.type;
					MCF.current.changeAnalysisData (infoKey, Key.CURRENT, -1);
					MCF.current.createChicken(this.position, newType, false);
					this.removeFromParent (true);
                    return true;
                }
            }
            
            return false;
        }

        public override void updateAction(GameTime time)
        {
            if (this.isPaused) {
                return;
            }

            base.updateAction(time);

            if(this.isEvolution)
            {
                if (this.checkEvolution()) {
                    return;
                }
            }

			if (this.curState == Chicken.STATE_EAT) {
				this.curHp -= Chicken.eat_hp_pf;
				// Frame 3 of the eat animation consumes curFeed and adds hp_perfeed. Frame 4 takes
				// the next queued feed and turns toward it, or stands when none is left.
				if (this.currentFrame == 3) {
					if (this.curFeed != null) {
						this.addHp(Chicken.hp_perfeed);
						MCF.current.removeFeed(this.curFeed);
						this.curFeed.removeFromParent(true);
						this.curFeed = null; // 吃完了
					}
				}
				else if (this.currentFrame == 4) {
					if (this.curFeed == null) {
						if (this.feedArr.Count > 0) {
							this.curFeed = this.feedArr [0];
							this.feedArr.RemoveAt (0);
							if (this.x < this.curFeed.x) {
								this.setDre (ObjectDre.right);
							}
							else {
								this.setDre (ObjectDre.left);
							}
						}
						else {
							this.curRecord = 0;
							this.setState (Chicken.STATE_STAND);
						}
					}
				}
			}
			else if (this.curState == Chicken.STATE_STAND) {
				this.curRecord++;
				this.curHp -= Chicken.stand_hp_pf;
				if (this.curRecord > Chicken.stand_duration) {
					this.curRecord = 0;
					this.doAction();
				}
			}
			else if (this.curState == Chicken.STATE_WALK) {
                this.x += this.speedX;
                this.y += this.speedY;

                float chafenX = this.targetWalkPos.X - this.x;
        		float chafenY = this.targetWalkPos.Y - this.y;
        		double distance = Math.Sqrt(chafenX*chafenX + chafenY*chafenY);

                // Depth is recomputed from y. A value outside 0 to 1 skips the arrival check for
                // this frame, while hp still drains.
                this.layerDepth = MCF.getLayerDepth(this.y);
                this.curHp -= Chicken.walk_hp_pf;

                if (this.layerDepth < 0 || this.layerDepth > 1) {
					return;
				}
				
				// The chicken arrives once the remaining distance is under one step. A type 3
				// chicken with an egg starts hatching only if the target is the egg spot (egg y +
				// 5); otherwise it is redirected there. A chicken with a feed eats while facing
				// it; any other chicken stands.
				if (distance < this.walkSpeed) {
                    this.curRecord = 0;
					if (this.type == Chicken.T_3 && this.hatchEgg != null) {
						if (this.targetWalkPos.X == this.hatchEgg.x && this.targetWalkPos.Y == this.hatchEgg.y + 5) {
							this.evolutionTimeRecord = 0;
							this.setState (Chicken.STATE_HATCH);
						} else {
							Vector2 pos = new Vector2 (this.hatchEgg.x, this.hatchEgg.y + 5);
							this.gotoPosition (pos);
						}
					}
					else if (this.curFeed != null) {
                        if (this.x < this.curFeed.x)
                        {
                            this.setDre(ObjectDre.right);
                        }
                        else
                        {
                            this.setDre(ObjectDre.left);
                        }
						this.setState(Chicken.STATE_EAT);
					} else {
                        this.setState(Chicken.STATE_STAND);
                    }
				}
			}
			else if (this.curState == Chicken.STATE_DEAD) {
				// A dead chicken lies for 120 frames, then loses 0.2 alpha per frame and is
				// removed about 5 frames later.
				this.curRecord++;
				if (this.curRecord > 120) {
					this.alpha -= 0.2f;
					if (this.alpha <= 0) {
						this.removeFromParent (true);
					}
				}
			}
			else if (this.curState == Chicken.STATE_HATCH) {
				// Hatching drains hp and takes evolutionTime frames. Then a type 1 chicken appears
				// at the egg's position, the egg is removed and all timers restart.
				this.evolutionTimeRecord++;
                this.curHp -= Chicken.hatch_hp_pf;
                if (this.evolutionTimeRecord >= this.evolutionTime) {
                    
                    if (this.hatchEgg != null) {
                        this.curRecord = 0;
						this.layEggTimeRecord = 0;
						this.evolutionTimeRecord = 0;
						MCF.current.createChicken(this.hatchEgg.getPosition(), Chicken.T_1, false);
						this.hatchEgg.removeFromParent (true);
						this.hatchEgg = null;
						this.setState (Chicken.STATE_STAND);
					}
                    
                }
			}else if (this.curState == Chicken.STATE_FOR_SALES) {
				// Fades 0.1 per frame once curRecord reaches the delay set in setState, so it
				// vanishes in about 10 frames.
				this.curRecord++;
				if (this.curRecord >= this.evolutionTime) {
					this.alpha -= 0.1f;
					if (this.alpha <= 0) {
						this.removeFromParent(true);
					}
				}
			}else if (this.curState == Chicken.STATE_FORMATION) {
				// In subState 0 the chicken walks toward its formation spot without losing hp. On
				// arrival it switches to subState 1 and stands, and setState is not called, so
				// curState stays formation. The hunger display then refreshes every stand_duration
				// frames.
				if (this.subState == 0) {
					this.x += this.speedX;
					this.y += this.speedY;

					float chafenX = this.targetWalkPos.X - this.x;
					float chafenY = this.targetWalkPos.Y - this.y;
					double distance = Math.Sqrt (chafenX * chafenX + chafenY * chafenY);

					this.layerDepth = MCF.getLayerDepth (this.y);

					if (distance < this.walkSpeed) {
						this.curRecord = 0;
						this.gotoAndPlay (FrameLabel.STAND, true);
						this.subState = 1;
					}
				}else if (this.subState == 1) {
					this.curRecord++;
					if(this.curRecord >= Chicken.stand_duration)
					{
						this.curRecord = 0;
						bool isHungry = this.checkHungry();
						this.showHungry(isHungry);
					}
				}
			}else if (this.curState == Chicken.STATE_JUMP) {
				// Gravity pulls 0.5 per frame. Each time y falls back to locationY the chicken
				// snaps there and relaunches, and the third landing ends in stand.
				this.x += this.speedX;
				this.y += this.speedY;
				this.speedY -= 0.5f;
                if(this.y <= this.locationY)
                {
                    this.y = this.locationY;
                    this.speedY = this.jumpSpeed;
                    this.jumpCount++;
                    if(this.jumpCount >= 3)
                    {
                        this.setState(Chicken.STATE_STAND);
                    }
                }
			}
		}

        /// <summary>
        /// Ignored while jumping. Like gotoPosition it sets a walkSpeed velocity, but it resets
        /// subState and enters formation even at zero distance.
        /// </summary>
        public void startFormation(Vector2 pos) {
            if (this.curState == Chicken.STATE_JUMP)
            {
                return;
            }
			this.targetWalkPos = pos;

			float chafenX = this.targetWalkPos.X - this.x;
			float chafenY = this.targetWalkPos.Y - this.y;
			float distance = (float)Math.Sqrt(chafenX * chafenX + chafenY * chafenY);
			if (distance != 0) {
				this.speedX = walkSpeed * chafenX / distance;
				this.speedY = walkSpeed * chafenY / distance;
			}

			if (float.IsNaN(this.speedX)) {
				this.speedX = 0;
			}
			if (float.IsNaN(this.speedY)) {
				this.speedY = 0;
			}

			this.subState = 0;

			this.setState(Chicken.STATE_FORMATION);
			if (chafenX > 0){
				this.setDre(ObjectDre.right);
			}
			else {
				this.setDre(ObjectDre.left);
			}
		}

		/// <summary>
		/// Only releases a chicken that is in formation; others keep their state.
		/// </summary>
		public void freeFormation() {
			if (this.curState == Chicken.STATE_FORMATION) {
                this.setState(Chicken.STATE_STAND);
			}
		}


		/// <summary>
		/// Dead and for-sale chickens stay unpaused, so their fade and removal still run.
		/// </summary>
		public void pause(double curTime) {
            if(this.curState != Chicken.STATE_DEAD && this.curState != Chicken.STATE_FOR_SALES)
            {
                this.isPaused = true;
			}
		}

		public void resume(double curTime) {
            this.isPaused = false;
		}


        ~Chicken() {
            JaltaBexConsole.writeLine("### Chicken has deinit:"+ this.id+"type:"+this.type);
        }
	}

    /// <summary>
    /// An egg sprite carrying an id and sold and hatched flags.
    /// </summary>
    public class Egg : JaltaBexSprite
    {
        public bool isSaled = false;
        public bool bHatch = false;
        public int id;
        public Egg(string name) : base(name)
        {
        }
    }
}
