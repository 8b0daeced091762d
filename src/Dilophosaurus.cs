/*
 * A dinosaur that attacks from range. Each update it steps toward its target lane and picks the
 * first non-idle, non-obstacle unit that is close on Y and to its left. While attacking, it adds
 * spit projectiles to the pending enemy list. When its lives run out it goes idle, leaves a
 * carcass and, when PLAY_AS_DINOS is off, adds to the kill count.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace QuabeNix
{
    class Dilophosaurus : Dino
    {

        public Dilophosaurus(Vector2 pos, Vector2 vel, int name,
            Animation animWalk, Animation animAttack)
            : base(pos, vel, name, animWalk, animAttack)
        {
        }

        public override void update(int timer)
        {
            if (IsIdle != true)
            {
                // Lane changes move 1 per update: from Y 97 toward a targetY of 100 it goes to 98,
                // 99 and 100, and the next update stops because the gap is under 1.
                if (changingLanes)
                {
                    if (Math.Abs(Position.Y - targetY)<1)
                    {
                        changingLanes = false;
                    }
                    else if (targetY > Position.Y)
                    {
                        Position = new Vector2(Position.X,Position.Y +1);
                    }
                    else 
                    { 
                        Position = new Vector2(Position.X,Position.Y - 1);
                    }
                }
                bool found = false;
                foreach (Human unit in ActorManager.units)
                {
                    if ( ! unit.IsIdle)
                    if (unit.type != 18 && unit.type != 21)//is not an "obstacle" Unit
                    if (Math.Abs(unit.Position.Y - Position.Y) < 20)
                    if (unit.Position.X < Position.X)
                    {
                        opponent = unit;
                        startAttack();
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    startWalk();
                }
                attacking = found;

                // Spitting also needs X below 1280; otherwise, or with no target, the dino walks.
                if (opponent != null && attacking == true && Position.X < 1280)
                {
                    attackTimer = attackTimer + timer;
                    // Spit is released once on attack frame 10, 30 pixels in front, moving left at 5;
                    // the frame lasts until more than anim.speed has passed.
                    if (attackTimer > anim.speed && Frame == 10)
                    {
                        attackTimer = 0;
                        ActorManager.enemiesToAdd.Add(new DinoProjectile(Position - Vector2.UnitX * 30, -Vector2.UnitX * 5, (int) DINO_NAME.SPIT, PuyoScreen.a_spit,PuyoScreen.a_spit));
                        MusicManager.Play("Dino_Spit");
                    }
                }
                else
                {
                    startWalk();
                }
                
                if (lives <= 0)
                {
                    IsIdle = true;
                    // The kill counter rises only when PLAY_AS_DINOS is off, the opposite of
                    // BeastMaster's check.
                    if (!PuyoScreen.PLAY_AS_DINOS)
                    {
                        Score.dinosKilled[type] += 1;
                    }
                    ActorManager.addCarcass(Position, PuyoScreen.aBones);
                }
                if (anim != null)
                {
                    updateAnim(timer);
                }
            }
        }
    }
}
