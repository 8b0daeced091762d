/*
 * Puyo is a falling game piece. Each update adds speed until it reaches a cap, then moves and
 * animates the piece through Actor, until Landed is set. Drawing takes one of two paths. An
 * ordinary colour index tints the piece's own animation frame from COLORLIST, or DINO_COLORLIST
 * when altColors is set. The MULTI, FLASH and BOMB values instead draw PuyoScreen's shared special
 * animations, all stepped by the one PuyoScreen.puyoFrame counter. The two Draw overloads differ
 * only in the screen offset they use.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace QuabeNix
{
    public class Puyo:Actor
    {
        /// <summary>
        /// Once true, update does nothing, so the piece neither falls nor animates.
        /// </summary>
        public bool Landed=false;

        /// <summary>
        /// Values below COLORLIST's count index the tint tables. Higher values are matched against
        /// the COLORS special constants.
        /// </summary>
        public int color_type;
       
        /// <summary>
        /// Selects DINO_COLORLIST instead of COLORLIST when tinting.
        /// </summary>
        bool altColors = false;
       

       
       

        public Puyo(bool isDinos, int col, Animation anim)
            : base()
        {
            altColors = isDinos;
            color_type = col;
            Anim = anim;
            velocity.Y = 0;
        }


        /// <summary>
        /// keepSpeed starts the fall at 10 instead of 0. At 0.5 per update the piece reaches the 20
        /// cap after 20 updates instead of 40.
        /// </summary>
        public Puyo(bool isDinos,int col, Vector2 pos, Animation anim, bool keepSpeed, int fram)
            : base()
        {
            altColors = isDinos;
            this.Frame = fram;
            color_type = col;
            Position = pos;
            Anim = anim;
            if (!keepSpeed)
            {
                this.velocity.Y = 0;

            }else{
                this.velocity.Y = 10;
            }
            
        }

        

        public override void update(int timer)
        {
            if (!this.Landed)
            {

                //have puyos "roll" when they fall
                if (velocity.Y < 20){
                    // Steps of 0.5 from 0 or 10 land exactly on 20, where the check stops further
                    // growth.
                    velocity.Y += .5f;

                }
            
                

                base.update(timer);
                // Movement still happens without an animation; only frame stepping is skipped.
                if (anim != null)
                {

                    updateAnim(timer);
                }
           

            }
            
            
            
        }

        

        public override void Draw(SpriteBatch sb)
        {
            // The bound comes from COLORLIST even when DINO_COLORLIST is indexed, so the dino list
            // needs at least as many entries.
            if (color_type < COLORS.COLORLIST.Count())
            {
                sb.Draw(this.anim.texture, this.Position + Vector2.One*70, new Rectangle?(anim.getCurrentModuleRect(this.Frame)), this.altColors ? COLORS.DINO_COLORLIST[color_type] : COLORS.COLORLIST[color_type]);
            }
            else
            {
                // A value past the list that matches none of the cases draws nothing.
                switch (color_type)
                {

                    case COLORS.MULTI:
                        // The frame comes from PuyoScreen.puyoFrame modulo the animation length
                        // rather than this piece's Frame, so every special piece of a kind shows
                        // the same frame.
                        sb.Draw(PuyoScreen.a_multi.texture, this.Position + Vector2.One * 70, new Rectangle?(PuyoScreen.a_multi.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_multi.count)), Color.White);
                        break;
                    case COLORS.FLASH:
                        sb.Draw(PuyoScreen.a_flash.texture, this.Position + Vector2.One * 70, new Rectangle?(PuyoScreen.a_flash.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_flash.count)), Color.White);
                        break;
                    case COLORS.BOMB:
                        sb.Draw(PuyoScreen.a_bomb.texture, this.Position + Vector2.One * 70, new Rectangle?(PuyoScreen.a_bomb.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_bomb.count)), Color.White);
                        break;
                }
                
            }
        }


        /// <summary>
        /// Same as the overridden Draw, but positioned by the caller's offset instead of the fixed
        /// (70, 70).
        /// </summary>
        public void Draw(SpriteBatch sb, Vector2 puyoOffset)
        {
            if (color_type < COLORS.COLORLIST.Count())
            {
            sb.Draw(this.anim.texture, this.Position+puyoOffset, new Rectangle?(anim.getCurrentModuleRect(this.Frame)), this.altColors ? COLORS.DINO_COLORLIST[color_type] : COLORS.COLORLIST[color_type]);
            }else{
                switch (color_type)
                {

                    case COLORS.MULTI:
                        sb.Draw(PuyoScreen.a_multi.texture, this.Position + puyoOffset, new Rectangle?(PuyoScreen.a_multi.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_multi.count)), Color.White);
                        break;
                    case COLORS.FLASH:
                        sb.Draw(PuyoScreen.a_flash.texture, this.Position + puyoOffset, new Rectangle?(PuyoScreen.a_flash.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_flash.count)), Color.White);
                        break;
                    case COLORS.BOMB:
                        sb.Draw(PuyoScreen.a_bomb.texture, this.Position + puyoOffset, new Rectangle?(PuyoScreen.a_bomb.getCurrentModuleRect(PuyoScreen.puyoFrame % PuyoScreen.a_bomb.count)), Color.White);
                        break;
                }
                
                }
            
        }

    }
}
