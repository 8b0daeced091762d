/*
 * Holds a menu entry's neighbours as two parallel lists, pairing each direction code with the
 * target index reached by moving that way. The constructors differ only in how many pairs they
 * take, from two to five, and append them in argument order, so posibleDirections[i] always goes
 * with posibleTargets[i].
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix {
    internal class MenuOption
    {
        public List<int> posibleDirections=new List<int>();
        public List<int> posibleTargets = new List<int>();
        /// <summary>
        /// Takes two pairs: (0, 3, 1, 5) gives directions [0, 1] and targets [3, 5].
        /// </summary>
        public MenuOption(int dir1, int target1, int dir2, int target2)
        {
            // Each direction is added just before its target, so the two lists always keep the
            // same length.
            posibleDirections.Add(dir1);
            posibleTargets.Add(target1);
            posibleDirections.Add(dir2);
            posibleTargets.Add(target2);
        }
        public MenuOption(int dir1, int target1, int dir2, int target2, int dir3, int target3)
        {
            posibleDirections.Add(dir1);
            posibleTargets.Add(target1);
            posibleDirections.Add(dir2);
            posibleTargets.Add(target2);
            posibleDirections.Add(dir3);
            posibleTargets.Add(target3);
        }
        public MenuOption(int dir1, int target1, int dir2, int target2, int dir3, int target3, int dir4, int target4)
        {
            posibleDirections.Add(dir1);
            posibleTargets.Add(target1);
            posibleDirections.Add(dir2);
            posibleTargets.Add(target2);
            posibleDirections.Add(dir3);
            posibleTargets.Add(target3);
            posibleDirections.Add(dir4);
            posibleTargets.Add(target4);
        }
        public MenuOption(int dir1, int target1, int dir2, int target2, int dir3, int target3, int dir4, int target4, int dir5, int target5)
        {
            posibleDirections.Add(dir1);
            posibleTargets.Add(target1);
            posibleDirections.Add(dir2);
            posibleTargets.Add(target2);
            posibleDirections.Add(dir3);
            posibleTargets.Add(target3);
            posibleDirections.Add(dir4);
            posibleTargets.Add(target4);
            posibleDirections.Add(dir5);
            posibleTargets.Add(target5);
        }


    }
}
