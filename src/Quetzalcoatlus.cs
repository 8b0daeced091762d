/*
 * Defines a flying dino that picks up one human. While active, it moves toward its target lane by
 * one unit per update. The first non-idle human that is not type 7 and lies within 10 on x and 2
 * on y gets marked idle; its type is stored, and its walk sprite is then drawn under the dino.
 * Grabbing also changes the dino's vertical velocity. updateAnim applies velocity to Position only
 * on animation frame steps. When lives reach zero, the dino goes idle and leaves a carcass.
 */
namespace QuabeNix
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    class Quetzalcoatlus : Dino
    {
        /// <summary>
        /// Set once a human is grabbed, and nothing in this class resets it, so one of these dinos
        /// carries at most one human.
        /// </summary>
        public bool targetAquired = false;
        /// <summary>
        /// -1 means nothing is carried. Otherwise it holds the grabbed human's type, which Draw and
        /// updateAnim use to index PuyoScreen.a_hwalk.
        /// </summary>
        private int carryType = -1;

        public Quetzalcoatlus(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack) : base(pos, vel, name, animWalk, animAttack) { }

        public override void Draw(SpriteBatch sb)
        {
            // The carried human is drawn first, so the dino sprite covers it. The bounds test
            // keeps the -1 default from indexing a_hwalk. The frame is taken modulo the human walk
            // count because animFrame can run up to the product of both counts.
            if (this.targetAquired && this.carryType >= 0 && this.carryType < PuyoScreen.a_hwalk.Length)
                sb.Draw(PuyoScreen.a_hwalk[this.carryType].texture, this.Position, new Rectangle?(PuyoScreen.a_hwalk[this.carryType].getCurrentModuleRect(this.Frame %  PuyoScreen.a_hwalk[this.carryType].count)), this.color, 0, new Vector2(PuyoScreen.a_hwalk[this.carryType].getModuleWidth() / 2, PuyoScreen.a_hwalk[this.carryType].getModuleHeight()),1 ,SpriteEffects.None ,0);

            // Both draws share Position and a bottom-centre origin, so the carried human sits at
            // the same anchor point as the dino.
            sb.Draw(this.Anim.texture, this.Position, new Rectangle?(this.Anim.getCurrentModuleRect(this.Frame % this.anim.count)), this.color, 0, new Vector2(Anim.getModuleWidth() / 2, Anim.getModuleHeight()), 1, SpriteEffects.None, 0);
        }

        public override void update(int timer)
        {
            // Idle dinos neither move, grab nor animate.
            if (!this.IsIdle)
            {
                // A lane change moves one unit per update toward targetY and ends once the dino is
                // within 1 of it.
                if (this.changingLanes)
                {
                    if (Math.Abs(this.Position.Y - this.targetY) < 1.0)
                        this.changingLanes = false;
                    else if (this.targetY > this.Position.Y)
                        this.Position = new Vector2(this.Position.X, this.Position.Y + 1f);
                    else
                        this.Position = new Vector2(this.Position.X, this.Position.Y - 1f);
                }

                // The !targetAquired test is inside the loop, so after the first match every later
                // human in the same pass is skipped. The type bound keeps carryType within the
                // human animation tables. The human is marked idle rather than having its lives
                // lowered.
                foreach (Human hum in ActorManager.units)
                    if (!this.targetAquired && hum.type != 7 && !hum.IsIdle && hum.type < PuyoScreen.a_hattack.Length && Math.Abs(hum.Position.Y - this.Position.Y) < 2 && Math.Abs(hum.Position.X - this.Position.X) < 10)
                    {
                        this.targetAquired = true;
                        // Shifts vertical velocity by 5. The change reaches Position only through
                        // updateAnim's frame steps.
                        velocity -= Vector2.UnitY * 5;
                        this.carryType = hum.type;
                        hum.IsIdle = true;
                    }

                // Setting IsIdle stops the outer branch on later updates, so the carcass and the
                // kill count are recorded once. Kills count toward Score only when the player is
                // not playing as dinos.
                if (this.lives <= 0)
                {
                    this.IsIdle = true;
                    if (!PuyoScreen.PLAY_AS_DINOS)
                        Score.dinosKilled[this.type]++;

                    ActorManager.addCarcass(this.Position, PuyoScreen.aBones);
                }
                
                if (this.anim != null)
                    this.updateAnim(timer);
            }
        }

        public override void updateAnim(int timer)
        {
            // After a grab, the cycle length becomes the dino frame count times the carried
            // human's frame count, so both modulo lookups in Draw stay in range. For example,
            // counts of 61 and 60 give a cycle of 3660.
            int imageCount = this.anim.count;

            if (this.targetAquired)
                imageCount *= PuyoScreen.a_hwalk[this.carryType].count;

            // Motion happens only on frame steps. Once accumulated time exceeds anim.speed,
            // acceleration is added to velocity and velocity times speed is added to Position, so
            // how fast the dino moves depends on the animation speed.
            this.animTimer += timer;

            if (this.animTimer > this.anim.speed)
            {
                Vector2 delta = acceleration;

                this.velocity += delta;

                this.animFrame++;
                this.animTimer = 0;

                this.Position += this.velocity * this.speed;

                // Wraps to 0 at the end of the combined cycle.
                if (this.animFrame == imageCount)
                    this.animFrame = 0;
            }
       }
    }
}
