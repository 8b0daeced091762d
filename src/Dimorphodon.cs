/*
 * Defines a dino that takes flight once any active human stands above Y 290. It then swaps its
 * stored walk and attack animations for the flying ones, gains a leftward push of 5, and heads for
 * Y 160 using Dino's lane-change stepping. After that check it runs Dino.update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
    /// <summary>
    /// Flying dinosaur
    /// </summary>
    class Dimorphodon : Dino
    {
        private Animation flyWalk;
        private Animation flyAttack;
        bool flying;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pos">Position</param>
        /// <param name="vel">Velocity/Speed</param>
        /// <param name="name">Type of dino</param>
        /// <param name="animWalk">Animation while walking</param>
        /// <param name="animAttack">Animation while attacking</param>
        /// <param name="animWalk2">Additional aninmation while walking</param>
        /// <param name="animAttack2">Additional animation while attacking</param>
        public Dimorphodon(Vector2 pos, Vector2 vel, int name, Animation animWalk,
            Animation animAttack, Animation animWalk2, Animation animAttack2) :
                base(pos, vel, name, animWalk, animAttack)
        {
            flyWalk = animWalk2;
            flyAttack = animAttack2;
        }
        /// <summary>
        /// Overload of Dino.changeLane that targets Y 160 instead of a neighbouring lane. It does
        /// nothing while a lane change is already running.
        /// </summary>
        public void changeLane(int number)
        {
            if (!changingLanes)
            {
                this.startWalk();
                if (opponent != null)
                {
                    opponent = null;
                }
                changingLanes = true;
               
                this.targetY = 160;
               
            }
        }
        public override void update(int timer)
        {
            if (!flying)
            {
                foreach (Human human in ActorManager.units)
                {
                    if (human.IsIdle == false)
                    {
                        if (human.Position.Y < 290)
                        {
                            flying = true;
                            this.animFrame = 0;
                            // Only the stored animations change here. The current Anim becomes a
                            // flying one at the next startWalk or startAttack that actually
                            // switches, which changeLane's startWalk does at once if the dino was
                            // attacking.
                            a_walk = flyWalk;
                            a_attack = flyAttack;
                            this.velocity += -5 * Vector2.UnitX;
                            changeLane(0);
                            break;
                        }
                    }
                }
            }
            base.update(timer);
        }
        /// <summary>
        /// Moves the body only when a frame step happens, so movement speed follows anim.speed. For
        /// example, with anim.speed 100 and 16 ms updates, the step comes on the 7th update, at 112
        /// ms.
        /// </summary>
        public override void updateAnim(int timer)
        {
            animTimer += timer;
            if (animTimer > anim.speed)
            {
                this.velocity += acceleration;
                animFrame++;
                animTimer = 0;
                if (attacking == false && this.state == 0)
                    Position += velocity * speed;
            }
            if (animFrame == anim.count) animFrame = 0;
        }
    }
}
