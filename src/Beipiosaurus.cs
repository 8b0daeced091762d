/*
 * A dinosaur that, while state is 0, re-picks its heading each frame from the units in
 * ActorManager.units, then leaves movement and animation to Dino.update. A unit counts only when
 * it is not idle, its type is outside the listed set and it sits below y 255. With no match the
 * dino moves along +X at DINO_SPEED[13].
 */
using System;
using Microsoft.Xna.Framework;

namespace QuabeNix
{
    class Beipiosaurus : Dino
    {
       
        bool foundTarget;
        Actor target;

        

        public Beipiosaurus(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack)
            : base(pos, vel, name, animWalk, animAttack)
        {


        }
        public override void update(int timer)
        {
            if (state == 0)
            {
                foundTarget = false;
                target = null;


                // There is no break, so when several units match, the last one in the list sets
                // velocity and target.
                foreach (Actor a in ActorManager.units)
                {
                    // checkea si homo en el area

                    if (!a.IsIdle && a.type != 23 && a.type != 11 && a.type != 9 && a.type != 22 && a.type != 20 && a.type != 5 && a.type != 12 && a.type != 1 && a.type != 19 && a.type != 7 && a.type != 21
                      && a.Position.Y > 255)
                    {
                        // checkea si esta dentro del area
                        velocity = Vector2.Normalize(a.Position + Vector2.UnitX * a.Anim.getModuleWidth() / 2 - this.Position) * STATS.DINO_SPEED[13] * -1;
                        // The velocity above is the unit vector toward the unit's horizontal
                        // center, times DINO_SPEED[13], negated.
                        foundTarget = true;
                        target = a;

                    }
                }

                if (!foundTarget) { this.velocity = Vector2.UnitX * STATS.DINO_SPEED[13]; }
               

            }

            // Zero lives already counts here, and idle is set before base.update runs this frame.
            if (this.lives <= 0)
            {
                this.IsIdle = true;
            }
            base.update(timer);
        }
    }
}
