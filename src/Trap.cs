/*
 * Defines a one-shot trap with 30 lives that stays on its first frame until an active dino
 * collides with it. It then latches into attack, takes 30 lives from its opponent on every update
 * while one is set, and expires once its animation reaches frame 9.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
    class Trap : Human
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
        public Trap(Vector2 pos, Vector2 vel, int name, Animation animWalk,
            Animation animAttack, int strength) : 
            base(pos, vel, name, animWalk, animAttack, strength)
        {
            lives = 30;
            totalLives = lives;
        }
        public override void update(int timer)
        {
            if (IsIdle == false)
            {
                bool startattack = false;
                //atacar dinossauros
                foreach (Dino dino in ActorManager.enemies)
                {
                    if (dino.IsIdle==false && ActorManager.collideWithDinos(this, dino))
                    {
                        startAttack();
                        startattack = true;
                        break;
                    }
                }
                // Latches: once attacking is true it is never cleared here, so the trap plays
                // through to the end even if the dino leaves.
                if (!attacking)
                {
                    attacking = startattack;
                }

                //atacar alvo
                if (opponent != null && attacking)
                {
                    opponent.lives -= 30;
                }
                else if (state == 0 && attacking == false)
                {
                    startWalk();
                }
                if (this.lives <= 0)
                {
                    IsIdle = true;
                }

                
                // The animation advances only while attacking, which keeps a trap that has not
                // been triggered on frame 0.
                if(anim != null && attacking)
                {
                    updateAnim(timer);
                }
                // Sets lives to zero so that the next update marks the trap idle. No carcass is
                // added.
                if (Frame == 9)
                {
                    this.lives = 0;
                }
            }
        }


    }
}
