/*
 * Runs a human unit that stays in place to fire projectiles at enemy dinos. Each update it lets
 * off any leftover push, then looks for a live enemy on roughly its row and to its right. While
 * one is found, elapsed time builds up until the attack animation reaches a set frame, and then a
 * banana projectile unit is spawned. When lives drop below zero, the unit goes idle and leaves
 * bones, and the kill may be counted in Score.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace QuabeNix
{
    class BananaPult : Human
    {
        public BananaPult(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack, int strength)
            : base(pos, vel, name, animWalk, animAttack, strength)
        {
        }

        public override void update(int timer)
        {
            if (!IsIdle)
            {
                // Each update halves the push and applies it. For example, (2,0) moves 1, then
                // 0.5; at (0.5,0) the squared length is 0.25, so it is zeroed.
                if (acceleration.LengthSquared() > 0.4f)
                {
                    acceleration /= 2.0f;
                    Position += acceleration;
                }
                else
                {
                    acceleration = Vector2.Zero;//fixes the acc bug where banana pult sat ontop of idle enemies when moving down
                }
                bool check = false;
                foreach (Dino d in ActorManager.enemies)
                {
                    
                    // A target must be non-idle, within 20 units vertically, to the right and with
                    // X below 1280. The first match in list order wins.
                    if (!d.IsIdle && Math.Abs(d.Position.Y - Position.Y) < 20 && d.Position.X > Position.X && d.Position.X < 1280.0f)
                    {
                        opponent = d;
                        startAttack();
                        check = true;
                        break;
                    }
                }
                if (!check)
                {
                    startWalk();
                }
                attacking = check;
                if (opponent != null && attacking)
                {
                    attackTimer += timer;
                    // attackTimer is reset only when a shot fires, so once past 300 it fires on
                    // the next update that shows frame 12.
                    if (attackTimer > 300)
                    {

                        if (Frame == 12)
                        {
                            attackTimer = 0;
                            // Spawns unit type 23 five units to the right, with a 5×3, 13-frame
                            // banana sheet, carrying this unit's damage.
                            ActorManager.addUnit(23, Position + Vector2.UnitX * 5, new Animation(5, 3, 13, 30, PuyoScreen.t_banana), new Animation(5, 3, 13, 30, PuyoScreen.t_banana), damage);
                            MusicManager.Play("H_gomera");
                        }
                    }
                }
                else
                {
                    startWalk();
                }
                // A unit with lives at zero is still alive; only a negative count kills it.
                if (lives < 0)
                {
                    IsIdle = true;
                    ActorManager.addCarcass(Position, PuyoScreen.aHBones);
                    if (PuyoScreen.PLAY_AS_DINOS) //keep track of the point gain
                    {
                        Score.dinosKilled[type] += 1;
                    }
                }
                if (anim != null)
                {
                    updateAnim(timer);
                }
            }
        }
    }
}
