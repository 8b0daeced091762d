/*
 * Builds a jagged bolt between two points by midpoint displacement, then fades it out. The
 * constructor runs seven subdivision passes into segmentList. Each update afterwards dims every
 * segment and counts the remaining life down by the elapsed milliseconds until isIdle is set.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace QuabeNix
{
    class Lightning
    {
        public List<Segment> segmentList = new List<Segment>();
        public List<Segment> segsToAdd = new List<Segment>();
        public List<Segment> segsToRemove = new List<Segment>();
        public Color color;
        public bool isIdle;
        int life;

        Vector2 midPoint;

        public Lightning(Vector2 start, Vector2 end, int duration, Color col)
        {
            life = duration;
            color = col;
            isIdle = false;
            populateLightningList(7, start, end);

        }


        /// <summary>
        /// Each pass replaces every segment with two halves. They meet at a midpoint pushed
        /// sideways along the segment's normal by a random offset within plus or minus range. range
        /// halves per pass (200, 100, 50, 25, 12, 6, 3), so later kinks are smaller. Without
        /// branches, seven passes yield 128 segments.
        /// </summary>
        void populateLightningList(int iterations, Vector2 start, Vector2 end)
        {
            segmentList.Clear();
            segmentList.Add(new Segment(start, end));

            int range = 200;

            for (int i = 0; i < iterations; i++)
            {
                foreach (Segment s in segmentList)
                {
                    // Changes are staged in segsToRemove and segsToAdd because altering
                    // segmentList inside its own foreach would throw.
                    segsToRemove.Add(s); // children se marcan para remocion
                    midPoint = (s.start + s.end) / 2;
                    midPoint += Vector2.Normalize(new Vector2(-(s.end - s.start).Y, (s.end - s.start).X)) * Game1.NextRandom(-range, range); // se sourcean los nuevos nodos.

                   // The halves use the two-argument constructor, so they restart at alpha 255 and
                   // weight 5 whatever the parent had.
                   segsToAdd.Add(new Segment(s.start, midPoint));
                   segsToAdd.Add(new Segment(midPoint, s.end));

                    if (Game1.NextRandom(100) < 30) // añadir algunas ramas.
                    {
                        // A branch runs from the midpoint along 0.7 of the parent's vector, turned
                        // by a random angle of up to about 10 degrees either way.
                        Vector2 endPoint = Vector2.Transform((s.end - s.start) * 0.7f, Matrix.CreateRotationZ(MathHelper.ToRadians(Game1.NextRandom(-10, 10)))); // Direction for the branch
                        segsToAdd.Add(new Segment(midPoint, midPoint + endPoint, s.alpha-50, 5)); // Branches son mas cortos y mas oscuros.
                    }
                }
                foreach (Segment s in segsToRemove) // removing outdated children
                {
                    segmentList.Remove(s);
                }
                foreach (Segment s in segsToAdd) // añadiendo childs
                {
                    
                    segmentList.Add(s);
                }
                segsToAdd.Clear();
                segsToRemove.Clear();
                range /= 2;
            }
        }
        public void update(int timer)
        {
            foreach (Segment s in segmentList)
            {
                s.update(timer);
            }
            life-= timer;
            if (life < 0) { isIdle = true; }
        }
    }
}
