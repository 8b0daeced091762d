/*
 * A dinosaur that never attacks: startAttack and startWalk do nothing, and updateAnim moves it by
 * velocity times speed on every frame step. Each update it steps toward its target lane, pushes
 * any unit held in opponent to just left of itself, then clears opponent. Death is handled the
 * same way as for the other dinos: it goes idle, leaves a carcass, and adds to the kill count when
 * PLAY_AS_DINOS is off.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace QuabeNix
{
    class Mastodon : Dino
    {
        public Mastodon(Vector2 pos, Vector2 vel, int name,  Animation animWalk, Animation animAttack)
        : base(pos, vel, name, animWalk, animAttack)
        {
        }
        
        public override void startAttack()
        {
                //never attacking, just running and dying.
        }

        public override void startWalk()
        {
                //no opponent, move on
        }

        public override void updateAnim(int timer)
        {
            animTimer += timer;
            // Movement happens only on frame steps, so the pace depends on anim.speed as well as
            // on velocity and speed.
            if (animTimer > anim.speed)
            {
                animFrame++;
                animTimer = 0;
                Position += velocity * speed;
            }
            if (animFrame == anim.count)
                {
                    animFrame = 0;
                }
        }
        public override void update(int timer)
        {
            if (IsIdle != true)
            {
                if (changingLanes)
                {
                    if (Math.Abs(Position.Y - targetY) < 1)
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

                if (opponent != null)
                {
                    if (opponent.type != 18)
                    {
                        // The unit is placed a third of each sprite's width away, plus 1 more: at
                        // X 500 with module widths 96 and 60 it lands at 500 - 32 - 20 - 1 = 447.
                        // Units of type 18 are left where they are.
                        opponent.Position = new Vector2(Position.X - (anim.getModuleWidth() / 3) - (opponent.Anim.getModuleWidth() / 3)-1, opponent.Position.Y);
                    }
                    // Because opponent is cleared every update, a unit is moved only in updates
                    // where opponent was already set on entry.
                    opponent = null;
                }
                else
                {
                    // startWalk is empty in this class, so this branch changes nothing.
                    startWalk();
                }
                
                if (lives <= 0)
                {
                    IsIdle = true;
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
