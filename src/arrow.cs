/*
 * Holds one falling arrow: its direction type, its vertical position (starting at 0) and its idle
 * flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace QuabeNix
{
    class arrow
    {
        public bool isIdle = false;

        public int type;

        public float positionY;

        public arrow(int _type)
        {
            type = _type;
        }
    }
}
