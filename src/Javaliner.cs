/*
 * A human unit that, before its regular fighting, throws one javelin at a dino ahead of it in its
 * lane. Until the throw, update does its own targeting, timing and death handling. After the throw
 * it defers to the base Human update. The overridden startWalk and startAttack do nothing before
 * the throw and switch to the second animation pair afterwards.
 */
using Microsoft.Xna.Framework;

namespace QuabeNix
{
    internal class Javaliner : Human
    {
        private Animation a_attack1;
        private Animation a_walk1;
        private bool launched;
        private bool startedThrowing;

        public Javaliner(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack, Animation animWalk2, Animation animAttack2, int strength)
            : base(pos, vel, name, animWalk, animAttack, strength)
        {
            a_attack1 = animAttack2;
            a_walk1 = animWalk2;
        }

        public override void update(int timer)
        {
            if (!IsIdle)
            {
                // When the throw animation reaches its last frame the throw state clears;
                // startWalk only changes the animation once launched is set.
                if (startedThrowing)
                {
                    if (Frame == a_attack.count - 1)
                    {
                        attacking = true;
                        startWalk();
                        startedThrowing = false;
                    }
                }

                bool flag = false;
                if (!launched)
                {
                    // A target is an active dino within 20 px vertically, to the right of this
                    // unit and with X below 1280.
                    foreach (Dino dino in ActorManager.enemies)
                    {
                        if (!dino.IsIdle && System.Math.Abs(dino.Position.Y - Position.Y) < 20 && dino.Position.X > Position.X && dino.Position.X < 1280)
                        {
                            flag = true;
                            opponent = dino;
                            // startAttackEX is used because the startAttack override ignores calls
                            // until launched.
                            startAttackEX();
                            startedThrowing = true;
                            break;
                        }
                    }

                    attacking = flag;
                    // A throw that has begun keeps running even when later frames find no target.
                    // After more than 300 ms, on frame 18, it spawns a unit of type 20 with
                    // strength 10 and javelin animations, then sets launched.
                    if (startedThrowing)
                    {
                        attackTimer += timer;
                        if (attackTimer > 300)
                        {
                            if (Frame == 18)
                            {
                                attackTimer = 0;
                                launched = true;
                                ActorManager.addUnit(20, Position, new Animation(1, 1, 1, 1, PuyoScreen.t_javelin), new Animation(1, 1, 1, 1, PuyoScreen.t_javelin), 10);
                                MusicManager.Play("H_Javalina");
                            }
                        }
                    }

                    // This death check runs only before the throw; after launched is set the else
                    // branch calls base.update instead.
                    if (lives < 0)
                    {
                        IsIdle = true;
                        if (PuyoScreen.PLAY_AS_DINOS)
                            Score.dinosKilled[type]++;
                        ActorManager.addCarcass(Position, PuyoScreen.aHBones);
                    }
                    if (Anim != null)
                    {
                        updateAnim(timer);
                        return;
                    }
                }
                else
                    base.update(timer);
            }
        }

        public override void startWalk()
        {
            if (launched)
            {
                if (attacking)
                {
                    Anim = a_walk1;
                    attacking = false;
                    Frame = 0;
                }
            }
        }

        public override void startAttack()
        {
            if (launched)
            {
                if (!attacking)
                {
                    Anim = a_attack1;
                    attacking = true;
                    Frame = 0;
                }
            }
        }

        public void startAttackEX()
        {
            if (!attacking)
            {
                Anim = a_attack;
                attacking = true;
                Frame = 0;
            }
        }
    }
}
