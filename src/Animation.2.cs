/*
 * Describes a sprite sheet cut into a grid of equally sized frames and maps a frame index to its
 * part of the texture. Frames run row by row: the index is split by the column count into a column
 * and a row, and each is multiplied by the frame size. getCurrentModuleRect gives the source
 * rectangle, and getModulePixels reads the same region's pixels into an array.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace QuabeNix
{
    public class Animation
    {
        /// <summary>
        /// Column and row counts of the grid; they are integer divisors in the size getters, so a
        /// zero throws DivideByZeroException.
        /// </summary>
        public int countX;
        public int countY;
        /// <summary>
        /// Total frames, used only for the range check in getCurrentModuleRect.
        /// </summary>
        public int count;
        public int speed;
        public Texture2D texture;

        public Animation(int modX, int modY, int total, int sp, Texture2D tex)
        {
            count = total;
            countX = modX;
            countY = modY;
            speed = sp;
            texture = tex;
        }
        /// <summary>
        /// Integer division truncates: a 500-pixel-wide texture with 3 columns gives 166.
        /// </summary>
        public int getModuleWidth()
        {
            if (texture != null)
            {
                return (texture.Width) / countX;
            }
            return 0;
        }
        public int getModuleHeight()
        {
            if (texture != null)
            {
                return (texture.Height) / countY;
            }
            return 0;
        }
        public Rectangle getCurrentModuleRect(int frame)
        {
            // Out-of-range frames are only logged; the rectangle is still computed.
            if (frame >= count || frame < 0)
            {
                Console.WriteLine("Animation error, frame out of range");
            }

            // For example, with countX 5, frame 7 is column 2, row 1, so x is 2 widths and y is 1
            // height.
            int x = (frame % countX) * getModuleWidth();
            int y = frame / countX * getModuleHeight();
            return new Rectangle(x, y, getModuleWidth(), getModuleHeight());
        }
        public Color[] getModulePixels(int frame)
        {
            int height = getModuleHeight();
            int width = getModuleWidth();
            Color[] pixel = new Color[width * height];

            int x = (frame % countX) * width;
            int y = frame / countX * height;
            // If GetData throws, the exception is discarded and the array keeps its default Color
            // entries.
            try
            {
                texture.GetData<Color>(0,new Rectangle(x, y, width, height),pixel, 0,height * width);
            }
            catch
            {
            }
            
            return pixel;
            
        }
    }
}
