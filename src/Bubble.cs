/*
 * Builds an Actor from position, speed, animation and acceleration, and also stores a size value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
   internal class Bubble : Actor
   {
       float Size = 1;
       public Bubble(Vector2 pos, Vector2 speed, Animation anim, Vector2 accel, float size)
           : base(pos, speed, anim, accel)
       {
           Size = size;
       }

   }
}
