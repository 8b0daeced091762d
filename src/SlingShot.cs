/*
 * A human unit that shoots stones at the first live dinosaur ahead of it in its lane, and walks
 * otherwise. Each shot is a new unit of type 19 added at the shooter's own position.
 */
using System;
using Microsoft.Xna.Framework;

namespace QuabeNix
{
    class SlingShot : Human
    {
        public SlingShot(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack, int strength)
            : base(pos, vel, name, animWalk, animAttack, strength)
        {
        }

        public override void update(int timer)
        {
            if (!IsIdle)
            {
                if (acceleration.LengthSquared() > 0.4f)
                {
                    acceleration /= 2;
                    Position += acceleration;
                }
                else acceleration = Vector2.Zero;

                bool foundEnemy = false;
                foreach (Dino d in ActorManager.enemies)
                {
                    // In lane means within 20 px vertically, to the right of this unit and left of
                    // x 1280. The break keeps the first match in enemies order.
                    if (!d.IsIdle && Math.Abs(d.Position.Y - this.Position.Y) < 20 && d.Position.X > this.Position.X && d.Position.X < 1280)
                    {
                        opponent = d;
                        startAttack();
                        foundEnemy = true;
                        break;
                    }
                }
                if (!foundEnemy) { startWalk(); }

                attacking = foundEnemy;
                if (opponent != null && attacking)
                {
                    attackTimer += timer;
                    // Both conditions must hold, so past 300 ms the timer keeps growing until the
                    // animation reaches frame 22; shots therefore land on that frame.
                    if (attackTimer > 300 && Frame == 22)
                    {
                        attackTimer = 0;
                        ActorManager.addUnit(19, this.Position, new Animation(20, 1, 20, 30, PuyoScreen.t_stone), new Animation(20, 1, 20, 30, PuyoScreen.t_stone), 4);
                        MusicManager.Play("H_gomera");
                    }
                }
                else startWalk();

                // Death needs lives below zero. It then leaves a carcass and, when playing as
                // dinosaurs, counts a kill under this unit's type.
                if (this.lives < 0)
                {
                    IsIdle = true;
                    ActorManager.addCarcass(Position, PuyoScreen.aHBones);
                    if (PuyoScreen.PLAY_AS_DINOS) Score.dinosKilled[type]++;
                }
                if (anim != null) updateAnim(timer);
            }
        }
    }
}
