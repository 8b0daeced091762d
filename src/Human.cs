/*
 * Implements the human melee unit. Its stats come from STATS by type plus strength bonuses. On
 * each update it looks for a colliding active dino to enter its attack animation, deals damage to
 * its opponent once per second of built-up time, leaves a bones carcass on death, and lets a
 * leftward pushBack fade out. CoconutOpult and Trap reuse its constructor and animation switching
 * but replace update.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
    /// <summary>
    /// Determines humans or units
    /// </summary>
    class Human : Actor
    {

        protected Animation a_walk;
        protected Animation a_attack;
        public Vector2 pushBack;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="pos">Vector2 position</param>
        /// <param name="vel">Vector2 speed</param>
        /// <param name="name">int type of unit</param>
        /// <param name="animWalk">Animation for animation while walking</param>
        /// <param name="animAttack">Animation while attacking</param>
        /// <param name="strength">Int strength</param>
        public Human(Vector2 pos, Vector2 vel, int name, Animation animWalk,
            Animation animAttack, int strength) : base(pos, vel, animWalk)
        {
            this.a_walk = animWalk;
            this.a_attack = animAttack;
            // Each stat is read only when name falls inside its table; otherwise Actor's default
            // stays (lives 10, damage 1, speed 1). For example, HUMAN_LIFE[name] of 20 with
            // strength 3 gives 26 lives, and totalLives is copied after the bonus is added.
            if (STATS.HUMAN_LIFE.Count() > name)
                this.lives = STATS.HUMAN_LIFE[name] + strength*2;
            this.totalLives = lives;

            if (STATS.HUMAN_ATTACK.Count() > name)
                this.damage = STATS.HUMAN_ATTACK[name] + strength*2;

            if (STATS.HUMAN_SPEED.Count() > name)
                this.speed = STATS.HUMAN_SPEED[name];
            type = name;
            // Integer division: strength 0 to 5 adds nothing, while 6 or more adds at least 1 and
            // the result is capped at 1.5.
            size += strength / 6;
            if (size > 1.5)
                size = 1.5f;
        }
        /// <summary>
        /// Starts attacking animation if human is not attacking
        /// </summary>
        public virtual void startAttack()
        {
            if (attacking == false)
            {
                this.Anim = a_attack;
                attacking = true;
                Frame = 0;
            }
        }
        /// <summary>
        /// Changes to walking animation if human is attacking
        /// </summary>
        public virtual void startWalk()
        {
            // Unlike Dino.startWalk, this always restarts the walk animation at frame 0.
            if (attacking == true)
            {
                this.Anim = a_walk;
                attacking = false;
                Frame = 0;
            }
        }
        /// <summary>
        /// Updates unit, its attacking and animation
        /// </summary>
        /// <param name="timer">timer</param>
        public override void update(int timer)
        {
            if (IsIdle == false)
            {
                bool startattack = false;
                //atacar dinossauros
                foreach (Dino dino in ActorManager.enemies)
                {
                    if (dino.IsIdle == false && ActorManager.collideWithDinos(this, dino))
                    {
                        startAttack();
                        startattack = true;
                        break;
                    }
                }
                if (!startattack)
                {
                    startWalk();
                }
                // Overwrites attacking on each update with whether a dino touches this unit right
                // now.
                attacking = startattack;

                //atacar alvo
                if (opponent != null && attacking == true)
                {
                    attackTimer += timer;
                    if (attackTimer > 1000)
                    {
                        attackTimer = 0;
                        opponent.lives -= damage;
                        if (Game1.NextRandom(100) < 30)
                            MusicManager.Play("H_grunt0");
                    }
                }
                else if (state == 0  && attacking == false)
                {
                    startWalk();
                }

                if (lives <= 0)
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

                // Only a leftward push is applied, and it halves on each update. For example, -8
                // moves the unit by -4, -2, -1, -0.5, -0.25, -0.125 and -0.0625, about 7.94 in
                // all, and is then cleared. Any rightward value is cleared at once.
                if (pushBack.X < -0.1f)
                {
                    this.pushBack /= 2;
                    Position += pushBack;
                }
                else
                {
                    pushBack = Vector2.Zero;
                }
            }
        }
    }
}
