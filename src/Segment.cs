/*
 * One straight piece of a lightning bolt, with a brightness and a line weight. Each update dims it
 * by 10 until alpha is 10 or less; from 255 it stops at 5 after 25 calls.
 */
using Microsoft.Xna.Framework;

namespace QuabeNix
{
    class Segment
    {

        public Vector2 start;
        public Vector2 end;
        public int alpha; // brillo de la linea.
        public int weight = 5;


        public Segment(Vector2 a, Vector2 b)
        {
            start = a;
            end = b;
            alpha = 255;
        }
        public Segment(Vector2 a, Vector2 b, int brightness, int w)
        {
            start = a;
            end = b;
            alpha = brightness;
            weight = w;
        }
        public void update(int timer)
        {
            if (alpha > 10) { alpha -= 10; }
        }
    }
}
