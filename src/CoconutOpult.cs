/*
 * Defines a human unit that shoots instead of fighting in melee. It targets the first active dino
 * within 20 units of its Y and to its right, and enters its attack animation. When the animation
 * is on frame 31 and more than 300 ms have built up, it spawns unit 22 a hundred units ahead. Its
 * update replaces Human.update, so it also decays its own knockback and drops a bones carcass when
 * lives fall below zero.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
    class CoconutOpult : Human
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pos">Vector2 position</param>
        /// <param name="vel">Vector2 speed</param>
        /// <param name="name">int type of unit</param>
        /// <param name="animWalk">Animation for animation while walking</param>
        /// <param name="animAttack">Animation while attacking</param>
        /// <param name="strength">Int strength</param>
        public CoconutOpult(Vector2 pos, Vector2 vel, int name, Animation animWalk,
            Animation animAttack, int strength) :
            base(pos, vel, name, animWalk, animAttack, strength)
        {
        }
        public override void update(int timer)
        {
            if (IsIdle == false)
            {
                // Knockback is stored in acceleration and halved on each update. For example,
                // (4,0) moves the unit by 2, then 1, then 0.5, after which the squared length 0.25
                // is under 0.4 and the knockback is cleared.
                if (acceleration.LengthSquared() > 0.4f)
                {
                    acceleration /= 2;
                    Position += acceleration;
                }
                else
                {
                    this.acceleration = Vector2.Zero;
                }
                bool startattack = false;

                foreach (Dino dino in ActorManager.enemies)
                {
                    if (dino.IsIdle == false)
                    {
                        if (Math.Abs(dino.Position.Y - Position.Y) < 20)
                        {
                            if (dino.Position.X > Position.X)
                            {
                                opponent = dino;
                                startAttack();
                                startattack = true;
                                break;
                            }
                        }
                    }
                }
                if (!startattack)
                {
                    startWalk();
                }
                // Overwrites any earlier attacking state, so the unit goes back to walking as soon
                // as no dino is in range.
                attacking = startattack;

                if (opponent != null && attacking == true)
                {
                    attackTimer += timer;
                    // attackTimer keeps growing between shots, so after a long wait the next shot
                    // comes as soon as the animation reaches frame 31.
                    if (attackTimer > 300 && Frame == 31)
                    {
                        attackTimer = 0;
                        ActorManager.addUnit(22, this.Position + 100 * Vector2.UnitX,
                            PuyoScreen.a_coco, PuyoScreen.a_coco, 4);
                        MusicManager.Play("H_palmera");
                    }
                }
                else
                {
                    startWalk();
                }

                // The test is strictly below zero, unlike Human, so a unit with exactly zero lives
                // stays alive.
                if (lives < 0)
                {
                    IsIdle = true;
                    ActorManager.addCarcass(Position, PuyoScreen.aHBones);
                    if (PuyoScreen.PLAY_AS_DINOS)
                        Score.dinosKilled[type]++;
                }
                if (anim != null)
                {
                    updateAnim(timer);
                }
            }
        }
    }
}
