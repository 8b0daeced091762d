/*
 * A human unit that rides a dinosaur. When it collides with one of six dino kinds and its attack
 * animation reaches frame 31, it hides that dino, takes over its lives and damage, and switches to
 * a ride animation. Each update first decays acceleration, then looks for a target, then either
 * mounts or, while riding, deals damage on a timer. It finishes by calling updateAnim, which takes
 * its speed and frame counts from the mounted dino's animations.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace QuabeNix
{
    class BeastMaster : Human
    {
        public Animation rideAnim;
        public bool riding = false;
        /// <summary>
        /// Type of the mounted dino, used as an index into the PuyoScreen dino animation arrays. It
        /// is read only while riding, and riding is set together with it, so -1 never indexes them.
        /// </summary>
        public int mountedDino = -1;
        public BeastMaster(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack, Animation rideA,
            int strength)
            : base(pos, vel, name, animWalk, animAttack, strength)
        {
            rideAnim = rideA;
        }

        public override void updateAnim(int timer)
        {
            animTimer += timer;
            int delay = anim.speed;
            // While mounted, frame timing follows the mounted dino's attack animation speed, even
            // when walking.
            if (riding)
                delay = PuyoScreen.a_dattack[mountedDino].speed;
            if (animTimer > delay)
            {
                animFrame++;
                animTimer = 0;
                // Movement happens only on frame steps, and not while attacking or when state is
                // nonzero.
                if (!attacking && state == 0)
                    Position += velocity * speed;
            }
            int count = anim.count;
            // Riding stretches the cycle by the mounted sheet's count: with anim.count 8 and a
            // mounted walk count of 4, animFrame wraps after 32 frames.
            if (riding)
                count *= attacking ? PuyoScreen.a_dattack[mountedDino].count : PuyoScreen.a_dwalk[mountedDino].count;
            if (animFrame >= count)
            {
                animFrame = 0;
            }
        }

        public override void update(int timer)
        {
            // Acceleration halves each update until it is small: (2,0) moves the unit 1, then 0.5,
            // and then its squared length of 0.25 is under 0.4, so it is zeroed.
            if (acceleration.LengthSquared() > 0.4f)
            {
                acceleration /= 2;
                Position += acceleration;
            }
            else
                acceleration = Vector2.Zero;
            bool found = false;
            foreach (Dino dino in ActorManager.enemies)
            {
                // Only non-idle dinos of these six kinds start an attack, and the first colliding
                // one ends the search.
                if (!dino.IsIdle)
                    if (dino.type == (int)DINO_NAME.PATASAUTOLOPHUS || dino.type == (int)DINO_NAME.BRONTOSAURUS
                    || dino.type == (int)DINO_NAME.DILOPHOSAURUS || dino.type == (int)DINO_NAME.STYGMOLOCH
                    || dino.type == (int)DINO_NAME.TRICERATOPS
                    || dino.type == (int)DINO_NAME.T_REX)
                        if (ActorManager.collideWithDinos(this, dino))
                        {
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

            if (opponent != null && attacking == true)
            {
                if (!riding)
                {
                    // Mounting waits for attack frame 31: the dino is set idle, its lives and
                    // damage become the rider's, and opponent is cleared, so the riding branch
                    // below runs only once opponent is set again.
                    if (Frame == 31)
                    {
                        Frame = 0;
                        Anim = rideAnim;
                        opponent.IsIdle = true;
                        riding = true;
                        damage = opponent.damage;
                        lives = opponent.lives;
                        mountedDino = opponent.type;
                        opponent = null;
                    }
                }
                else
                {
                    attackTimer = attackTimer + timer;
                    // Each time the accumulated timer passes 1000, damage is dealt once and the
                    // timer restarts.
                    if (attackTimer > 1000)
                    {
                        attackTimer = 0;
                        opponent.lives -= damage;
                    }
                }
            }
            else if (state == 0 && ! attacking)
                startWalk();
                
            if (lives <= 0)
            {
                IsIdle = true;
                ActorManager.addCarcass(Position, PuyoScreen.aHBones);
                if (PuyoScreen.PLAY_AS_DINOS)
                {
                    // The kill counter rises only when PLAY_AS_DINOS is set, indexed by this
                    // unit's type.
                    Score.dinosKilled[type] += 1;
                }
            }
            if (anim != null)
            {
                updateAnim(timer);
            }
        }
        /// <summary>
        /// While riding, both overrides do nothing, so the calls made from update never reach the
        /// Human versions.
        /// </summary>
        public override void startAttack()
        {
            if (!riding)
                base.startAttack();
        }
        public override void startWalk()
        {
            if (!riding)
                base.startWalk();
        }
    }
}
