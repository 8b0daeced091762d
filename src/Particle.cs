/*
 * Moves and fades one particle. The constructor creates it idle. Type 0 falls with gravity and
 * fades its alpha by 1 per update, and it goes idle once alpha is no longer above speed. Other
 * types sway sideways, fade by 0.5 per update and respawn at a random spot along the top edge.
 * They respawn whenever they fade out or leave the screen, so they loop indefinitely.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace QuabeNix
{
    class Particle : Actor
    {
        public Particle()
        {
            this.IsIdle = true;
            speed = 1;
            size = 1;
        }
        int life;
        public int type;
        float transparency = 255;
        public float q;
        public override void update(int timer)
        {
            // q counts elapsed time from 0 to about 1000 and then resets, so q / 500 covers 0 to 2
            // radians. That gives a sideways velocity between -0.5 and 0.5.
            q += timer;
            if (q > 1000)
                q = 0;
            if (type == 0)
            {
                velocity.Y += 0.04f;
            }
            else
            {
                velocity.X = (float)Math.Sin(q / 500) / 2;
            }
            base.update(timer);
            life += timer;
            if (type == 0)
            {
                // speed acts as the fade floor. With speed 1, the particle idles when alpha
                // reaches 1.
                if (this.color.A > this.speed)
                    this.color.A--;
                else
                {
                    life = 0;
                    this.IsIdle = true;
                }
            }
            else
            {
                // A float holds the fade, so half-steps are possible. Starting from 255, alpha
                // reaches 0 after 510 updates.
                transparency -= 0.5f;
                color.A = (byte)transparency;
                if (color.A == 0){
                    IsIdle = false;
                Position = new Vector2(QuabeNix.Game1.NextRandom(1280), -QuabeNix.Game1.NextRandom(20));
                color.A = 255;
                transparency = 255; 
                }
            }
            if (anim != null)
            {
                updateAnim(timer);
            }
            // There is a 20-pixel margin at each side and the limit is 720 at the bottom. Type 0
            // goes idle, and the other types are reset to the top instead.
            if (Position.X > 1280 + 20 || Position.X < -20 || Position.Y > 720)
            {
                IsIdle = true;
                if (type != 0)
                {
                    IsIdle = false;
                    Position = new Vector2(QuabeNix.Game1.NextRandom(1280), -QuabeNix.Game1.NextRandom(20));
                    color.A = 255;
                    transparency = 255;
                    
                }
            }
        }
    }
}
