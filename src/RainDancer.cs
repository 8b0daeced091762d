/*
 * A human unit that rests, then calls lightning onto a dinosaur. After 2500 ms without attacking
 * it picks a target. 2000 ms later it deals damage, spawns a cyan bolt from the screen top to the
 * target and drops that target.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
    class RainDancer : Human
    {
        int restTimer = 0;
        public RainDancer(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack, int strength)
            : base(pos, vel, name, animWalk, animAttack, strength)
        {
        }

        public override void update(int timer)
        {
            if (!IsIdle)
            {
                // Leftover push decays by halving each frame and is applied until its squared
                // length falls to 0.4 or less, then cleared.
                if (acceleration.LengthSquared() > 0.4f)
                {
                    acceleration /= 2;
                    Position += acceleration;
                }
                else acceleration = Vector2.Zero;

           
                    

                   if (!attacking) restTimer += timer;
                    if (!attacking && restTimer > 2500)
                    {
                        restTimer = 0;
                         // There is no break: every match changes the sky, plays the chant and
                         // calls startAttack, but only the last match stays as opponent.
                         foreach (Dino d in ActorManager.enemies)
                            {
                                if (!d.IsIdle && d.type != 18 && d.Position.X > 450)
                                {
                                    PuyoScreen.skyState = -1;
                                    MusicManager.Play("H_ucachaka");
                                    opponent = d;
                                    startAttack();
                                }
                            }
                        }

                    
                    if (opponent != null)
                    {
                        attackTimer += timer;
                        if (attackTimer > 2000)
                        {
                            attackTimer = 0;
                            opponent.lives -= damage;
                            // The bolt starts at y 0 straight above this unit and lasts 500 ms.
                            ActorManager.lightning.Add(new Lightning(new Vector2(Position.X, 0), opponent.Position, 500, Color.Cyan));
                            MusicManager.Play("Thunder");
                            opponent = null;
                        }
                    }
                    else startWalk();
                
                // Death needs lives below zero, so a unit at exactly zero keeps acting.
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
