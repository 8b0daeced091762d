/*
 * TrophyScreen shows one plaque, trophy and name per achievement in a vertical list that scrolls
 * over a rotating background. Draw rebuilds offset every frame, so it ends up one row past the
 * last row. Update then reads that value, one frame late, to decide whether posY may scroll
 * further down. HandleInput sets movingDown or movingUp, and Update moves posY 3 pixels per frame
 * while the flag holds. A exits the screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace QuabeNix
{
    class TrophyScreen : GameScreen
    {

        Texture2D plaque,trophy;
        /// <summary>
        /// Scroll amount added to every row: 0 shows the top of the list, and negative values move
        /// the list up.
        /// </summary>
        int posY = 0;
        bool canGoDown = false;
        /// <summary>
        /// Written only by Draw. After the row loop it holds the y-centre one row past the last
        /// achievement.
        /// </summary>
        int offset = 0;
        bool movingUp = false;
        bool movingDown = false;
        /// <summary>
        /// Background angle, advanced by 0.005 radians each update.
        /// </summary>
        float rot = 0;
        Texture2D fondo;

        #region initialize and LoadContent
        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services,
                        "Content");
            }
            plaque = content.Load<Texture2D>("screens//trophy room//achievementPlaque");
            trophy = content.Load<Texture2D>("screens//trophy room//trophy");

            fondo = content.Load<Texture2D>("screens/race select/back");

             

            base.LoadContent();

        }
        #endregion

        #region Draw
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0,0, viewport.Width,viewport.Height);

            byte fade = TransitionAlpha;
            ScreenManager.GraphicsDevice.Clear(Color.Black);

            // NonPremultiplied blending makes the alpha of 100 used for unearned rows show as
            // partly transparent.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            //Draw our components...
            spriteBatch.Draw(fondo,new Vector2(640,360),new Rectangle(0, 0, fondo.Width, fondo.Height),Color.White, rot,new Vector2(fondo.Width/2,fondo.Height/2),2.7f,SpriteEffects.None,0f);


            // Centre of the first row. For example, a plaque 100 pixels tall gives 54 + 50 = 104.
            offset = 54 + plaque.Height / 2;
            
            for (int i = 0; i < Score.Achievement.Length; i++)
            {

                // Earned achievements draw fully opaque, and unearned ones at alpha 100 of 255.
                // The trophy and name below use the same rule.
                spriteBatch.Draw(plaque, new Vector2(640, offset + posY), new Rectangle(0, 0, plaque.Width, plaque.Height), Score.Achievement[i] ? Color.White : new Color(255, 255, 255, 100), 0, new Vector2(plaque.Width / 2, plaque.Height / 2), 1, SpriteEffects.None, 0);
                spriteBatch.Draw(trophy, new Vector2(320, offset + posY), new Rectangle(0, 0, trophy.Width, trophy.Height), Score.Achievement[i] ? Color.White : new Color(255, 255, 255, 100), 0, new Vector2(trophy.Width / 2, trophy.Height / 2), 1, SpriteEffects.None, 0);
                spriteBatch.DrawString(ScreenManager.Font, TEXT.ACHIEVE_NAMES[i], new Vector2(320+trophy.Width, offset + posY), Score.Achievement[i] ? Color.White : new Color(255, 255, 255, 100), 0, new Vector2(0,ScreenManager.Font.MeasureString("A").Y/2), 1, SpriteEffects.None, 0);
                // Rows are a plaque height plus a 20-pixel gap apart. With 100-pixel plaques,
                // centres fall at 104, 224, 344 and so on.
                offset += plaque.Height + 20;
               
            }

            // offset is still at its starting value only when the loop drew no rows, which means
            // Score.Achievement is empty.
            if (offset == 54 + plaque.Height / 2) { 
                Drawing.drawAnchoredText(spriteBatch, ScreenManager.Font, "No Trophies\nearned yet", new Vector2(640, 360),Color.White, 1f, 4);
            }

            Drawing.drawSoftKey(spriteBatch, "CONTINUE", true);


            spriteBatch.End();


            base.Draw(gameTime);


        }
        #endregion

        #region Update and input
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            
            // Scrolling down is allowed while the list end sits past the 720-pixel screen height.
            // For example, with offset 1000, posY can fall to -280 before 720 is no longer greater
            // than 720.
            canGoDown = offset + posY > 720;
                       
            if (canGoDown && movingDown)
            {
                movingUp = false;
                posY -= 3;
            }

            // posY moves in steps of 3 from 0, so scrolling up stops exactly at 0.
            if (movingUp && (posY < 0)){
                movingDown = false;
                posY += 3;
            }
           
            rot += 0.005f;
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

        }


        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex))
            {
                ExitScreen();
            }


            // Evaluated every frame. When neither branch applies, both flags clear, so scrolling
            // lasts only as long as a branch keeps passing.
            if (canGoDown && input.isDirectional((int)DIRECTION.DOWN,ControllingPlayer,out playerIndex)){
                movingDown = true;
                Console.WriteLine("going down");

            }else if (posY < 0 && input.isDirectional((int)DIRECTION.UP, ControllingPlayer, out playerIndex)){
                movingUp = true;
                Console.WriteLine("going up");

            }else{
                movingUp = false;
                movingDown = false;
                Console.WriteLine("neither up nor down");
            }
        }


        #endregion

    }
}
