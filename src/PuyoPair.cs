/*
 * Models the falling pair of pieces in the puzzle mode: the left piece is at Position and the
 * right piece at Position plus rightOffset. Color values below the COLORLIST count are tinted
 * pieces, using the dino palette for a pair built for the dino side. The MULTI, FLASH and BOMB
 * values draw their own untinted animations. Reset places the pair at the top and gives it new
 * colors. All pieces pick their frame from the shared PuyoScreen.puyoFrame, so they animate in
 * step.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using QuabeNix;

namespace QuabeNix
{
    /// <summary>
    /// Una pareja de piezas de Puyo Puyo.
    /// </summary>
    public class PuyoPair : Actor
    {
        /// <summary>
        /// Chooses the tint palette for colored pieces: DINO_COLORLIST when true, COLORLIST
        /// otherwise.
        /// </summary>
        private Boolean altColors;
        /// <summary>
        /// Piece codes for the two halves; they start at −1 and are given real values by Reset
        /// before the pair is drawn.
        /// </summary>
        public int Left = -1, Right = -1;

        /// <summary>
        /// Position of the right piece relative to the left, 50 px to the right by default; Reset
        /// restores this spacing.
        /// </summary>
        public Vector2 rightOffset = new Vector2(50, 0);

        public PuyoPair(Boolean isDino)
        {
            altColors = isDino;
            // UnitY points down the screen in SpriteBatch coordinates.
            velocity = Vector2.UnitY;
        }
        /// <summary>
        /// Reactivates the pair at (100, 0) with the given codes and the default 50 px spacing, so
        /// a single instance can be reused for each new pair.
        /// </summary>
        public void Reset(int LeftCol, int RightCol)
        {
            rightOffset = new Vector2(50, 0);
            this.Position = new Vector2(100f,0f);
            this.IsIdle = false;
            Left = LeftCol;
            Right = RightCol;
        }
        /// <summary>
        /// Draws both halves shifted by (70, 70) from Position. A code that is not a color and
        /// matches none of the three special cases draws nothing for that half.
        /// </summary>
        public override void Draw(SpriteBatch sb)
        {
            //comprueba si la pieza izquierda es puyo o bomba o multicolor o flash
            if (Left < COLORS.COLORLIST.Count())
                sb.Draw(PuyoScreen.a_ficha.texture, this.Position + Vector2.One * 70, PuyoScreen.a_ficha.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_ficha.count), altColors ? COLORS.DINO_COLORLIST[Left] : COLORS.COLORLIST[Left]);
            else
            {
                switch (Left)
                {
                    case COLORS.MULTI:
                        sb.Draw(PuyoScreen.a_multi.texture, this.Position + Vector2.One * 70, PuyoScreen.a_multi.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_multi.count), Color.White);
                        break;
                    case COLORS.FLASH:
                        sb.Draw(PuyoScreen.a_flash.texture, this.Position + Vector2.One * 70, PuyoScreen.a_flash.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_flash.count), Color.White);
                        break;
                    case COLORS.BOMB:
                        sb.Draw(PuyoScreen.a_bomb.texture, this.Position + Vector2.One * 70, PuyoScreen.a_bomb.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_bomb.count), Color.White);
                        break;
                }
            }
            //dibuja la segunda pieza a la derecha
            if (Right < COLORS.COLORLIST.Count())
                sb.Draw(PuyoScreen.a_ficha.texture, this.Position + this.rightOffset + Vector2.One * 70, PuyoScreen.a_ficha.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_ficha.count), altColors ? COLORS.DINO_COLORLIST[Right] : COLORS.COLORLIST[Right]);
            else
            {
                switch (Right)
                {
                    case COLORS.MULTI:
                        sb.Draw(PuyoScreen.a_multi.texture, this.Position + rightOffset + Vector2.One * 70, PuyoScreen.a_multi.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_multi.count), Color.White);
                        break;
                    case COLORS.FLASH:
                        sb.Draw(PuyoScreen.a_flash.texture, this.Position + rightOffset + Vector2.One * 70, PuyoScreen.a_flash.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_flash.count), Color.White);
                        break;
                    case COLORS.BOMB:
                        sb.Draw(PuyoScreen.a_bomb.texture, this.Position + rightOffset + Vector2.One * 70, PuyoScreen.a_bomb.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_bomb.count), Color.White);
                        break;
                }
            }

        }
        /// <summary>
        /// Same drawing rules as the other overload, but the caller's puyoOffset replaces the fixed
        /// (70, 70) shift, so the pair can be drawn at another place on screen.
        /// </summary>
        public void Draw(SpriteBatch sb, Vector2 puyoOffset)
        {
            //comprueba si la pieza izquierda es puyo o bomba o multicolor o flash
            if (Left < COLORS.COLORLIST.Count())
                sb.Draw(PuyoScreen.a_ficha.texture, this.Position + puyoOffset, PuyoScreen.a_ficha.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_ficha.count), altColors ? COLORS.DINO_COLORLIST[Left] : COLORS.COLORLIST[Left]);
            else
            {
                switch (Left)
                {
                    case COLORS.MULTI:
                        sb.Draw(PuyoScreen.a_multi.texture, this.Position + puyoOffset, PuyoScreen.a_multi.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_multi.count), Color.White);
                        break;
                    case COLORS.FLASH:
                        sb.Draw(PuyoScreen.a_flash.texture, this.Position + puyoOffset, PuyoScreen.a_flash.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_flash.count), Color.White);
                        break;
                    case COLORS.BOMB:
                        sb.Draw(PuyoScreen.a_bomb.texture, this.Position + puyoOffset, PuyoScreen.a_bomb.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_bomb.count), Color.White);
                        break;
                }
            }
            //dibuja la segunda pieza a la derecha
            if (Right < COLORS.COLORLIST.Count())
                sb.Draw(PuyoScreen.a_ficha.texture, this.Position + rightOffset + puyoOffset, PuyoScreen.a_ficha.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_ficha.count), altColors ? COLORS.DINO_COLORLIST[Right] : COLORS.COLORLIST[Right]);
            else
            {
                switch (Right)
                {
                    case COLORS.MULTI:
                        sb.Draw(PuyoScreen.a_multi.texture, this.Position + rightOffset + puyoOffset, PuyoScreen.a_multi.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_multi.count), Color.White);
                        break;
                    case COLORS.FLASH:
                        sb.Draw(PuyoScreen.a_flash.texture, this.Position + rightOffset + puyoOffset, PuyoScreen.a_flash.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_flash.count), Color.White);
                        break;
                    case COLORS.BOMB:
                        sb.Draw(PuyoScreen.a_bomb.texture, this.Position + rightOffset + puyoOffset, PuyoScreen.a_bomb.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_bomb.count), Color.White);
                        break;
                }
            }
        }
        /// <summary>
        /// Movement is left to the base update and happens only while the pair is active, but Frame
        /// advances on every call, idle or not.
        /// </summary>
        public override void update(int timer)
        {
            if (!IsIdle)
                base.update(timer);
            this.Frame += 1;
        }

    }
}
