/*
 * A human-side missile. It moves on each animation frame step, checks the enemy dinos for a
 * collision, and applies its damage when opponent is set. Ordinary projectiles have 1 life and
 * vanish on their first hit; a boulder has 100 lives and its own speed, and it survives hits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
namespace QuabeNix
{
    class Projectile : Human
    {
        public Projectile(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack, int strength)
            : base(pos, vel, name, animWalk, animAttack, strength)
        {
            // totalLives is taken from the lives chosen here, and damage equals strength for every
            // kind.
            if (type != (int) HUMAN_NAME.BOULDER)
                lives = 1;
            else
            {
                lives = 100;
                speed = STATS.HUMAN_SPEED[11];
            }
            totalLives = lives;
            damage = strength;
        }
        public override void updateAnim(int timer)
        {
            animTimer += timer;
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
                foreach (Dino dino in ActorManager.enemies)
                {
                    // The loop only stops at the first colliding dino; any effect of the hit comes
                    // through opponent below.
                    if (!dino.IsIdle)
                        if (ActorManager.collideWithDinos(this, dino))
                            break;
                }
                if (opponent != null)
                {
                    opponent.lives -= damage;
                    // The hit mark is placed one sprite height above the projectile.
                    PuyoScreen.hitsMarks.Add(new hit(this.Position - Vector2.UnitY * anim.getModuleHeight(), 0, 1));
                    if (type != (int)HUMAN_NAME.BOULDER)
                    {
                        lives = 0;
                        IsIdle = true;
                    }
                    // Clearing opponent means a boulder deals damage again only in an update where
                    // opponent has been set anew.
                    opponent = null;
                }
                
                if (lives <= 0)
                {
                    IsIdle = true;
                }
                updateAnim(timer);
            }
        }
    }
}
