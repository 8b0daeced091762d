/*
 * Actor subclass whose constructor passes the unit X vector as its direction. Its update only
 * defers to Actor.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
    class PowerUp:Actor
    {
        public PowerUp(Vector2 pos, ref Animation anim):base(pos,Vector2.UnitX,anim)
        {
            velocity.Normalize();
        }

        public PowerUp()
        {
        }

        public override void update(int timer)
        {
            base.update(timer);
        }

    }
}
