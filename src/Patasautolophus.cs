/*
 * A dinosaur unit whose walking is stepped with its animation: it moves only when a frame
 * advances. On each update it slides toward a target lane one unit at a time, fights while it has
 * an opponent and walks otherwise. When its lives run out it records the kill, leaves a carcass
 * and goes idle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
    class Patasautolophus:Dino
    {
        public Patasautolophus(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack)
            : base(pos, vel, name, animWalk, animAttack)
        {

        }
        /// <summary>
        /// A frame advances once more than anim.speed ms have built up. Movement by velocity *
        /// speed happens only on those ticks, and only while walking (state 0 and not attacking).
        /// </summary>
        public override void updateAnim(int timer)
        {
            {
                animTimer += timer;
                if (animTimer > anim.speed)
                {
                    animFrame++;
                    animTimer = 0;
                    if (!attacking && state == 0)
                        Position += velocity * speed;
                }
                if (animFrame == anim.count)
                    animFrame = 0;
            }
        }

        public override void update(int timer)
        {
            if (!IsIdle)
            {
                if (changingLanes)
                {
                    // Lane changing stops once within 1 unit of targetY; otherwise the unit steps
                    // 1 unit per update toward it.
                    if (Math.Abs(Position.Y - targetY) < 1)
                        changingLanes = false;
                    else if (targetY > Position.Y)
                        Position = new Vector2(Position.X, Position.Y + 1);
                    else
                        Position = new Vector2(Position.X, Position.Y - 1);
                }
                if (opponent!=null)
                {
                    state = 1;
                    attackTimer += timer;
                    // Damage lands on frame 21 of the attack animation once attackTimer passes the
                    // frame time. The opponent is cast to Human to receive a push-back of speed *
                    // velocity * 50, and a roar plays when NextRandom(100) is below 10.
                    if (anim == a_attack && attackTimer > anim.speed && Frame == 21)
                    { 
                        attackTimer = 0;
                        opponent.lives -= damage;
                        ((Human)opponent).pushBack = speed*velocity*50;
                        if (Game1.NextRandom(100) < 10)
                            MusicManager.Play("dino_roar");
                    }
                    // At the last attack frame the opponent is dropped, so the next update goes
                    // back to walking.
                    if (anim == a_attack && Frame == anim.count - 1)
                    {
                        attackTimer = 0;
                        opponent = null;
                    }
                }
                else
                {
                    startWalk();
                    state = 0;
                }
                // Setting IsIdle stops all later updates, so the kill is counted and the carcass
                // added only once.
                if (lives <= 0)
                {
                    IsIdle = true;
                    if (!PuyoScreen.PLAY_AS_DINOS)
                        Score.dinosKilled[type]++;
                    ActorManager.addCarcass(Position, PuyoScreen.aBones);
                }
                if (anim != null)
                    updateAnim(timer);   
            }
        }
        
    }
}
