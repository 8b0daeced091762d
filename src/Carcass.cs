/*
 * Plays a short corpse effect: the body falls until Y 300, runs its animation once at
 * CARCASS.ANIM_SPEED, sinks on water lanes by trimming its drawn height, then flickers with random
 * alpha and goes idle. getRectangle passes the trimmed frame on for drawing, and newCarcass
 * rewinds an existing instance so it can be shown again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
    class Carcass : Actor
    {
        /// <summary>
        /// Counts down by each update's timer. Above zero the body animates and sinks; from zero
        /// down to -FLASH_DURATION it flickers.
        /// </summary>
        int carcassTimer = CARCASS.DURATION_BEFORE_FLASH;
        public int offset = 0;
        public Carcass(Vector2 pos, Animation anim) : 
            base(pos, Vector2.Zero, anim)
        {
            this.Frame = 0;
            this.lives = -1;
            this.color = Color.White;
            this.Position = pos;
            carcassTimer = CARCASS.DURATION_BEFORE_FLASH;
        }
        public void newCarcass(Vector2 pos, Animation anim)
        {
            Frame = 0;
            color = Color.White;
            IsIdle = false;
            Anim = anim;
            Position = pos;
            carcassTimer = CARCASS.DURATION_BEFORE_FLASH;
            offset = 0;
        }

        /// <summary>
        /// Cuts offset pixels off the bottom of the frame rectangle, so a sinking body shows less
        /// of itself on each update.
        /// </summary>
        public Rectangle getRectangle(int frame)
        {
            Rectangle a = Anim.getCurrentModuleRect(frame);
            a.Height -= offset;
            return a;
        }

        public override void update(int timer)
        {
            if (IsIdle == false)
            {
                // Gravity adds 0.3 to vertical speed on each update, and the fall stops once Y
                // reaches 300.
                if (Position.Y < 300)
                {
                    velocity.Y += 0.3f;
                }
                else
                    velocity.Y = 0;

                Position += velocity;

                carcassTimer -= timer;
                if (carcassTimer > 0)
                {
                    animTimer += timer;
                    if (Frame < this.anim.count - 1 && animTimer > CARCASS.ANIM_SPEED)
                    {
                        animTimer = 0;
                        Frame += 1;
                    }
                    if (Frame == anim.count - 1) //carcass animation
                    {
                        if (ActorManager.getLaneTerrain(Position.Y) == LANE_TYPE.WATER ||
                            ActorManager.getLaneTerrain(Position.Y) == LANE_TYPE.BOTH)
                        {
                            offset++;
                        }
                        // For example, with a module height of 40 the body goes idle on its 41st
                        // sinking update.
                        if (offset > Anim.getModuleHeight())
                        {
                            IsIdle = true;
                        }
                    }
                }
                else 
                {
                    if (carcassTimer > -CARCASS.FLASH_DURATION)
                    {
                        this.color.A = (byte)Game1.NextRandom(255);
                    }
                    else IsIdle = true;
                }
            }
            
        }
    }
}
