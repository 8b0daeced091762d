/*
 * Holds one fixed 64-entry table of integers, shared by the whole program through a public static
 * field.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace QuabeNix
{
    static class LevelManager
    {
        /// <summary>
        /// The initializer must hold exactly 64 values to compile. The field is public and not
        /// readonly, so any caller can read the entries or replace them.
        /// </summary>
        public static int[] level = new int[64] {   4,4,4,4,4,4,12,4,
                                                    4,5,5,5,5,11,3,3,3,3,7,7,14,8,8,
                                                    6,6,6,6,16,6,6,
                                                    2,2,2,2,
                                                    4,4,4,4,4,4,4,4,5,5,5,5,3,3,3,3,7,7,8,8,6,6,6,6,
                                                    6,6,
                                                    2,2,2,2
                                                       };
                

    }
}
