/*
 * Empty class with only a parameterless constructor and no state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
    class Triceratops
    {
        public Triceratops()
        {
        }
    }
}
