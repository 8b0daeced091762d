#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace QuabeNix
{

    /// <summary>
    /// Static helpers for soft-key buttons, anchored text, lines, rectangles and lightning;
    /// drawRect and the line methods need InitTextures to have run first so pixel is set.
    /// </summary>
    public static class Drawing
    {
        static Texture2D pixel;
        static SpriteBatch graphics;

        static Microsoft.Xna.Framework.Content.ContentManager content;

        public static Animation a_rB;
        public static Animation a_gB;
        static Texture2D red_button;
        static Texture2D green_button;

        /// <summary>
        /// Loading Drawing class textures
        /// </summary>
        public static void loadContent()
        {
            // The content manager is created once and kept, so calling loadContent again reuses it
            // and only reloads the two button textures.
            if (content == null)
            {   content = new Microsoft.Xna.Framework.Content.ContentManager(Game1.screenManager.Game.Services, "Content");}
            
            red_button = content.Load<Texture2D>("redbutton");
            green_button = content.Load<Texture2D>("greenbutton");

            // Both button animations use the same numbers, so the soft-key layout can take widths
            // and heights from a_rB for the green button too.
            a_rB = new Animation(6, 3, 14, 30, red_button);
            a_gB = new Animation(6, 3, 14, 30, green_button);
        }

        /// <summary>
        /// Drawing soft keys
        /// </summary>
        /// <param name="B_TEXT"></param>
        /// <param name="A_TEXT"></param>
        public static void drawSoftKeys(SpriteBatch sb, string B_TEXT, string A_TEXT)
        {
            // The origin is the bottom-left of the module, so the button's bottom-left corner sits
            // at (192, 666).
            sb.Draw(a_rB.texture, new Vector2(192.0f, 666.0f), a_rB.getCurrentModuleRect(0), Color.White, 0f, new Vector2(0, a_rB.getModuleHeight()), 1f, SpriteEffects.None, 0);
            // Anchor 6 is bottom-left, so the label starts just right of the red button and shares
            // its baseline at y 666.
            Drawing.drawAnchoredText(sb,Game1.screenManager.Font, B_TEXT, new Vector2(192 + a_rB.getModuleWidth(), 666.0f), Color.White, 1.0f, 6);

            // The origin is the bottom-right of the module, so the green button's bottom-right
            // corner sits at (1088, 666), mirroring the red one.
            sb.Draw(a_gB.texture, new Vector2(1088.0f, 666.0f), a_rB.getCurrentModuleRect(0), Color.White, 0f, new Vector2(a_gB.getModuleWidth(), a_rB.getModuleHeight()), 1f, SpriteEffects.None, 0);
            // Anchor 8 is bottom-right, so the label ends just left of the green button.
            Drawing.drawAnchoredText(sb, Game1.screenManager.Font, A_TEXT, new Vector2(1088 - a_rB.getModuleWidth(), 666.0f), Color.White, 1.0f, 8);
        }
        /// <summary>
        /// Drawing one of the soft key at the time
        /// </summary>
        /// <param name="TEXT">Text intscription</param>
        /// <param name="isGreen">If is green</param>
        public static void drawSoftKey(SpriteBatch sb, string TEXT , bool isGreen)
        {
            // The red key goes on the left and the green key on the right, at the same positions
            // drawSoftKeys uses.
            if (isGreen == false)
            {
                sb.Draw(a_rB.texture, new Vector2(192.0f, 666.0f), a_rB.getCurrentModuleRect(0), Color.White, 0f, new Vector2(0, a_rB.getModuleHeight()), 1f, SpriteEffects.None, 0);
                Drawing.drawAnchoredText(sb, Game1.screenManager.Font, TEXT, new Vector2(192 + a_rB.getModuleWidth(), 666.0f), Color.White, 1.0f, 6);
                return;
            }
            sb.Draw(a_gB.texture, new Vector2(1088.0f, 666.0f), a_rB.getCurrentModuleRect(0), Color.White, 0f, new Vector2(a_gB.getModuleWidth(), a_rB.getModuleHeight()), 1f, SpriteEffects.None, 0);
            Drawing.drawAnchoredText(sb, Game1.screenManager.Font, TEXT, new Vector2(1088 - a_rB.getModuleWidth(), 666.0f), Color.White, 1.0f, 8);
        }
        /// <summary>
        /// Method to draw text in Drawing class
        /// </summary>
        /// <param name="font">Font to use</param>
        /// <param name="text">Text message</param>
        /// <param name="position">Position</param>
        /// <param name="color">Color of text</param>
        /// <param name="scale">Scale</param>
        /// <param name="anchor">Anchor for alignment: 0-2 top, 3-5 middle, 6-8 bottom; within each row left, center, right</param>
        public static void drawAnchoredText(SpriteBatch sb, SpriteFont font, string text, Vector2 position,Color color, float scale, int anchor)
        {
            // Any anchor outside 0 to 8 keeps a zero origin, which draws the text as if it were
            // top-left anchored.
            Vector2 d = Vector2.Zero;

            switch (anchor)
            {
                case 0:
                    d = Vector2.Zero;
                    break;
                case 1:
                    // The origin is in unscaled font units; DrawString scales around it, so the
                    // anchor point holds at any scale.
                    d = new Vector2(font.MeasureString(text).X / 2, 0);
                    break;
                case 2:
                    d = new Vector2(font.MeasureString(text).X , 0);
                    break;
                case 3:
                    d = new Vector2(0, font.MeasureString(text).Y / 2);
                    break;
                case 4:
                    d = new Vector2(font.MeasureString(text).X / 2, font.MeasureString(text).Y / 2);
                    break;
                case 5:
                    d = new Vector2(font.MeasureString(text).X, font.MeasureString(text).Y / 2);
                    break;
                case 6:
                    d = new Vector2(0, font.MeasureString(text).Y);
                    break;
                case 7:
                    d = new Vector2(font.MeasureString(text).X / 2, font.MeasureString(text).Y);
                    break;
                case 8:
                    d = new Vector2(font.MeasureString(text).X , font.MeasureString(text).Y);
                    break;
            }

            // The position is the anchor point; for example anchor 4 with text 100 by 20 sets the
            // origin to (50, 10), centring the text on position.
            sb.DrawString(font, text, position, color, 0.0f, d, scale, SpriteEffects.None, 0.0f);
        }
        /// <summary>
        /// Method that initializes Drawing class
        /// </summary>
        /// <param name="gr">sprite batch</param>
        /// <param name="tex">Texture2D</param>
        public static void InitTextures(SpriteBatch gr, Texture2D tex)
        {
           
            // Every line and rectangle method draws with this texture, so this must run before any
            // of them.
            pixel = tex;
            graphics = gr;
        }

        /// <summary>
        /// Method to draw rectangle
        /// </summary>
        /// <param name="x1">Cordinate x</param>
        /// <param name="y1">Cordinate y</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="color">Color</param>
        /// <param name="filled">Determines if rectangle is filled</param>
        public static void drawRect(SpriteBatch sb, int x1, int y1, int width, int height, Color color, bool filled)
        {
            // A filled rectangle is one stretched pixel; an outline is four separate lines.
            if (filled)
                sb.Draw(pixel, new Rectangle(x1, y1, width, height), color);
            else
            {
                // The four lines are top, right, bottom and left; each is drawn from its start
                // corner.
                Drawing.drawLine(sb, x1, y1, x1 + width, y1, color);
                Drawing.drawLine(sb, x1 + width, y1, x1 + width, y1 + height, color);
                Drawing.drawLine(sb, x1, y1 + height, x1 + width, y1 + height, color);
                Drawing.drawLine(sb, x1, y1, x1, y1 + height, color);
            }
        }

        /// <summary>
        /// Method to draw line
        /// </summary>
        /// <param name="x1">Cordinate x of start point</param>
        /// <param name="y1">Cordinate y of start point</param>
        /// <param name="x2">Cordinate x of end point</param>
        /// <param name="y2">Cordinate y of end point</param>
        /// <param name="color">Color</param>
        public static void drawLine(SpriteBatch sb, int x1, int y1, int x2, int y2, Color color)
        {
            // Atan2 takes the y difference first, giving the angle from the start point to the end
            // point in screen coordinates, where y grows downward.
            float angle = (float)Math.Atan2(y2 - y1, x2 - x1);
            // Length is cut to whole pixels, so a line shorter than one pixel draws with zero
            // length.
            int length = (int)Vector2.Distance(new Vector2(x1, y1), new Vector2(x2, y2));

            // The rectangle width is the length and its height is the texture height; rotating
            // around half that height keeps the line centred on the start point.
            sb.Draw(pixel, new Rectangle(x1, y1, length, pixel.Height), new Rectangle(0, 0, pixel.Width, pixel.Height),
                color, angle, new Vector2(0, pixel.Height / 2), SpriteEffects.None, 0);
        }

        /// <summary>
        /// Method to draw "blink" line
        /// </summary>
        /// <param name="origin">Start point</param>
        /// <param name="dest">End point</param>
        /// <param name="col">Color</param>
        public static void drawLightning(SpriteBatch sb, Vector2 origin, Vector2 dest, Color col)
        {
            //Lightning module
            Vector2 middle = (origin + dest) / 2;
            // The midpoint is pushed 20 to 69 pixels in a random direction, so every frame draws a
            // different bolt.
            middle += Vector2.Transform(new Vector2(20 + Game1.NextRandom(50), 0), Matrix.CreateRotationZ(
                MathHelper.ToRadians(Game1.NextRandom(360))));
            // Any half longer than 300 pixels is split again, so the bolt gets more kinks the
            // longer it is; each split also halves the distance, which ends the recursion.
            if (Vector2.Distance(origin, middle) > 300) drawLightning(sb,origin, middle, col);
            if (Vector2.Distance(middle, dest) > 300) drawLightning(sb,middle, dest, col);
            // A 3-pixel line in the given colour is drawn first and a 1-pixel white core over it,
            // with the white keeping the colour's alpha so the bolt fades as one piece.
            drawLine(sb, origin, middle, 3, col);
            drawLine(sb, origin, middle, 1, new Color(255, 255, 255, (int)col.A));
            drawLine(sb, middle, dest, 3, col);
            drawLine(sb, middle, dest, 1, new Color(255, 255, 255, (int)col.A));

        }
        /// <summary>
        /// Method to draw line 
        /// </summary>
        /// <param name="origin">Start point</param>
        /// <param name="dest">End point</param>
        /// <param name="weight">Width</param>
        /// <param name="color">Color</param>
        public static void drawLine(SpriteBatch sb, Vector2 origin, Vector2 dest, int weight, Color color)
        {
            // Like the integer version, but the rectangle height is the weight, so the line is
            // drawn thicker.
            float angle = (float)Math.Atan2(dest.Y - origin.Y, dest.X - origin.X);
            int length = (int)Vector2.Distance(origin, dest);

            // The origin is half the texture height, not half the weight, so a thick line is
            // centred on the start point only when the texture height is 1.
            sb.Draw(pixel, new Rectangle((int)origin.X, (int)origin.Y, length, weight), new Rectangle(0, 0, pixel.Width, pixel.Height),
                color, angle, new Vector2(0, pixel.Height / 2), SpriteEffects.None, 0);
        }

        /// <summary>
        /// Method to draw line 
        /// </summary>
        /// <param name="origin">Start point</param>
        /// <param name="length">Length</param>
        /// <param name="rotation">Angle</param>
        /// <param name="color">Color</param>
        public static void drawLine(SpriteBatch sb, Vector2 origin, int length, float rotation, Color color)
        {
            // The angle is given directly in radians rather than worked out from two points.
            sb.Draw(pixel, new Rectangle((int)origin.X, (int)origin.Y, length, pixel.Height), new Rectangle(0, 0, pixel.Width, pixel.Height)
            , color, rotation, new Vector2(0, pixel.Height / 2), SpriteEffects.None, 0);
        }

    }
}
