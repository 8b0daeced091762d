/*
 * Shakes the first board and reports where to draw it. startShake sets a countdown and a strength,
 * update subtracts elapsed time from the countdown, and getBoardPos returns the rest position (28,
 * 30), jittered on both axes while the countdown is above zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace QuabeNix
{
    /// <summary>
    /// Determines the board position, takes into account shaking effect
    /// </summary>
    public static class Board
    {
        static int timer;
        static int strength;
        public static void startShake(int dur, int str)
        {
            timer = dur;
            strength = str;
        }
        public static void stopShake()
        {
            timer = 0;
        }
        public static Vector2 getBoardPos()
        {
            if (timer > 0)
            {
                // Each axis adds a Game1.NextRandom(strength) draw less strength / 2, using
                // integer division, so a strength of 5 subtracts 2.
                return new Vector2(28 + Game1.NextRandom(strength) - strength / 2, 30 + Game1.NextRandom(strength) - strength / 2);
            }
            return new Vector2(28, 30);
        }
        public static void update(int time)
        {
            // The countdown may go below zero. getBoardPos treats any value of zero or less as no
            // shake.
            timer -= time;
        }
    }
}
