/*
 * Controls the second board's shake with the same countdown and strength as Board. getBoardOffset
 * returns only the random offset, or Vector2.Zero while the countdown is zero or less, rather than
 * an absolute position.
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
    /// Controls the shake of the second board
    /// </summary>
    public static class P2Board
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
        public static Vector2 getBoardOffset()
        {
            if (timer > 0)
            {
                // Each axis is a draw less strength / 2, using integer division, so a strength of
                // 7 subtracts 3.
                return new Vector2(Game1.NextRandom(strength) - strength / 2, Game1.NextRandom(strength) - strength / 2);
            }
            return Vector2.Zero;
        }
        public static void update(int time)
        {
            timer -= time;
        }
    }
}
