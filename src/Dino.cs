/*
 * Implements the basic enemy dinosaur. Its stats come from STATS by type, and update moves any
 * lane change one unit at a time, deals damage to an opponent once per second of built-up time,
 * and leaves a bones carcass on death. startAttack and startWalk switch between the two stored
 * animations, and isCollidingWithDino lets other code test whether this dino is pressed against
 * another dino just to its left.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
    /// <summary>
    /// Dino unit
    /// </summary>
    class Dino : Enemy
    {

        protected Animation a_walk;
        protected Animation a_attack;

        /// <summary>
        /// The Y the dino moves toward while changingLanes is set. Update clears the flag once the
        /// dino is within 1 unit of it.
        /// </summary>
        protected float targetY;
        protected bool changingLanes = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pos">Vector2 position</param>
        /// <param name="vel">Vector2 velocity</param>
        /// <param name="name">Type of dino</param>
        /// <param name="animWalk">Animation for animation while walking</param>
        /// <param name="animAttack">Animation while attacking</param>
        public Dino(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack)
            : base(pos, vel, ref animWalk)
        {
            this.a_walk = animWalk;
            this.a_attack = animAttack;
            // name indexes DINO_LIFE and DINO_ATTACK directly, so it must be a valid index for
            // both tables.
            this.lives = STATS.DINO_LIFE[name];
            this.totalLives = lives;
            this.damage = STATS.DINO_ATTACK[name];

            type = name;
        }
        

        /// <summary>
        /// Empty constructor
        /// </summary>
        public Dino() : base()
        {
        }
        /// <summary>
        /// Change lane
        /// </summary>
        public virtual void changeLane()
        {
            if (!changingLanes)
            {
                this.startWalk();
                if (opponent != null)
                {
                    opponent = null;
                }
                changingLanes = true;
               
                // The target is one lane 90 units away. For example, in the first branch a dino at
                // Y 250 goes to 340 and one at Y 350 goes to 260. The second branch uses 660 as
                // the turning point.
                targetY = this.Position.Y;
                if (Game1.NextRandom(1) == 0)
                {
                    if (this.Position.Y > 300)
                    {
                        targetY -= 90;
                    }
                    else
                    {
                        targetY += 90;
                    }
                }
                else
                {
                    if (this.Position.Y > 660)
                    {
                        targetY -= 90;
                    }
                    else
                    {
                        targetY += 90;
                    }
                }
            }
        }
        /// <summary>
        /// Change animation to attack animation if it is not attacking yet
        /// </summary>
        public virtual void startAttack()
        {
            // Restarts the attack animation from frame 0 only when it switches, so repeated calls
            // while already attacking leave it running.
            if (attacking == false)
            {
                this.Anim = a_attack;
                attacking = true;
                Frame = 0;
            }
        }
        /// <summary>
        /// If dino is colliding
        /// </summary>
        /// <returns></returns>
        public bool isCollidingWithDino()
        {
            // Returns true when another active enemy is within 10 units in Y, lies to the left,
            // and overlaps by half-widths. For example, with the other enemy at X 100 and widths
            // of 40 and 60, this dino collides at X 120 but not at 160 or 90.
            foreach (Actor a in ActorManager.enemies)
            {
                if (a.IsIdle == false)
                {
                    if (a != this)
                    {
                        if (Math.Abs(a.Position.Y - this.Position.Y) < 10)
                        {
                            if (a.Position.X + (a.Anim.getModuleWidth() / 2) +
                                (Anim.getModuleWidth() / 2) > this.Position.X)
                            {
                                if (this.Position.X > a.Position.X)
                                {
                                    
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Change animation to walk if it is attacking
        /// </summary>
        public virtual void startWalk()
        {
            if (attacking)
            {
                this.Anim = a_walk;
                this.attacking = false;
                // The frame is kept when switching back to walking and reset only if it is not
                // a frame of the walk animation.
                if (this.Frame >= this.anim.count)
                    Frame = 0;
            }
        }
        /// <summary>
        /// Update method
        /// </summary>
        /// <param name="timer">Current time</param>
        public override void update(int timer)
        {
            if (IsIdle == false)
            {

                if (changingLanes)
                {
                    // Moves one unit per update, so a 90-unit lane change takes about 90 updates.
                    if (Math.Abs(this.Position.Y - targetY) < 1f)
                    {
                        changingLanes = false;
                    }
                    else if (targetY > this.Position.Y)
                    {
                        Position = new Vector2((float)this.Position.X, this.Position.Y + 1);
                    }
                    else { Position = new Vector2((float)this.Position.X, this.Position.Y - 1); }
                }

                // opponent is assigned elsewhere. Each hit clears it, so a new opponent is needed
                // for the next hit. attackTimer is not reset when there is no opponent, so its
                // time carries over into the next fight.
                if (opponent != null)
                {
                    attackTimer += timer;
                    if (attackTimer > 1000)
                    {
                        attackTimer = 0;
                        this.opponent.lives -= this.damage;
                        opponent = null;
                        if (Game1.NextRandom(100) < 10)
                            MusicManager.Play("dino_roar");
                    }
                }
                else
                {
                    startWalk();
                }

                // This check runs after the attack, so a dino can still land its hit on the update
                // in which it dies. The kill is counted only when the player is not playing as
                // dinos.
                if (lives <= 0)
                {
                    this.IsIdle = true;
                    if (!PuyoScreen.PLAY_AS_DINOS)
                        Score.dinosKilled[type]++;
                    ActorManager.addCarcass(Position, PuyoScreen.aBones);
                }
                if (anim != null)
                {
                    this.updateAnim(timer);
                }
            }
        }

    }
}
