/*
 * newLevelScreen shows "Starting Level N in S" over a centred image, counting three seconds down.
 * The screen exits when the countdown drops below zero or when Start, Back, A or B is pressed,
 * whichever comes first.
 */
#region File Description
#endregion

#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace QuabeNix
{
    class newLevelScreen : GameScreen
    {
        Texture2D fondo;
        /// <summary>
        /// Milliseconds left before the screen closes by itself.
        /// </summary>
        float levelTime = 3000f;
        public newLevelScreen()
        {
            levelTime = 3000f;
        }

        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            fondo = content.Load<Texture2D>("starting");
            base.LoadContent();
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex pi;

            if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi) ||
                input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out pi) ||
                input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pi) ||
                input.IsNewButtonPress(Buttons.B, ControllingPlayer, out pi))
            {
                ExitScreen();
            }


            base.HandleInput(input);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Counts down by each frame's elapsed milliseconds, so the length does not depend on
            // frame rate.
            levelTime -= gameTime.ElapsedGameTime.Milliseconds;

            if (levelTime<0){
                ExitScreen();
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

           
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);


            // Centres the image on a fixed 1280 by 720 area rather than the viewport.
            spriteBatch.Draw(fondo, new Vector2((1280-fondo.Width)/2,(720-fondo.Height)/2), Color.White);

            // normalLevelCounter is shown plus one, so a value of 0 reads "Starting Level 1".
            Drawing.drawAnchoredText(spriteBatch, ScreenManager.Font, "Starting Level " + (Score.normalLevelCounter + 1), new Vector2(640, 346), Color.Yellow, .7f, 4);
            
            Drawing.drawAnchoredText(spriteBatch, ScreenManager.Font, "in", new Vector2(640, 385), Color.Yellow, .7f, 4);
            // Truncated seconds plus one give a rounded-up count. For example, 2984 ms shows 3 and
            // 999 ms shows 1.
            Drawing.drawAnchoredText(spriteBatch, ScreenManager.Font, ((int)((levelTime / 1000) + 1)).ToString(), new Vector2(640 + ScreenManager.Font.MeasureString("in").X, 385), Color.White, .7f, 4);


            spriteBatch.End();

            base.Draw(gameTime);


        }


    }

}
