using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
    /// <summary>
    /// Projectile that inherits Dino
    /// </summary>
    class DinoProjectile : Dino
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="pos">Position</param>
        /// <param name="vel">Velocity/Speed</param>
        /// <param name="name">Type of the dino (actually number</param>
        /// <param name="animWalk">Animation while dino is walking</param>
        /// <param name="animAttack">Animation while dino is attackint</param>
        public DinoProjectile(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack)
        {
            // The parameterless base constructor is used, so the Enemy special flags are left on
            // and the stats are set here by hand.
            this.a_walk = animWalk;
            this.a_attack = animAttack;
            this.anim = animWalk;
            this.lives = 1;
            this.totalLives = lives;
            this.damage = 1;

            // Type 19 does 30 damage instead of 1.
            if (name == 19)
            {
                this.damage = 30;
            }
            type = name;
            velocity = vel;
            Position = pos;
        }
        /// <summary>
        /// Updates dino
        /// </summary>
        /// <param name="timer">Current time</param>
        public override void update(int timer)
        {
            if (IsIdle == false)
            {
                // A projectile hits once and is spent: its lives drop to 0 and it goes idle in
                // this same update.
                if (opponent != null)
                {
                    this.attackTimer = 0;
                    this.opponent.lives -= this.damage;
                    opponent = null;
                    lives = 0;
                }
                else
                {
                    startWalk();
                }

                // A projectile that goes below y 820 is dropped, even if it never hit anything.
                if (lives <= 0 || this.Position.Y > 820)
                {
                    this.IsIdle = true;
                }
                if (anim != null)
                {
                    this.updateAnim(timer);
                }
            }
        }
    }
}
