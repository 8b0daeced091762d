/*
 * Shows a splash logo on a white screen that fades in, holds, fades out and then hands control to
 * the main menu. Update runs a three-state machine on transparencyState (0 fade in, 1 hold, 2 fade
 * out) that changes alpha, and Draw uses alpha as the sprite tint's transparency. size also grows
 * by 0.001 on every update, giving a slow zoom from 0.9.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.GamerServices;

namespace QuabeNix
{
    class Logo : GameScreen
    {
        
        Texture2D logo;
        float size = 0.9f;
        byte alpha;
        int transparencyState = 0;
        int timer = 0;


        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            logo = content.Load<Texture2D>("drarono");
            base.LoadContent();
        }
         public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            size += 0.001f;
            switch (transparencyState)
            {
                // alpha is a byte stepped by 5 from 0, so it lands exactly on 255 after 51 updates
                // (5 × 51 = 255) and the equality test can fire; fading out steps back down to
                // exactly 0 the same way.
                case 0: alpha += 5;
                    if (alpha == 255)
                    {
                        transparencyState = 1;
                    }
                    break;
                // The hold adds up real elapsed milliseconds, so it lasts just over 2000 ms
                // whatever the frame rate.
                case 1: timer += gameTime.ElapsedGameTime.Milliseconds;
                    if (timer > 2000)
                    {
                        transparencyState = 2;
                    }
                    break;
                case 2: alpha -= 5;
                    if (alpha == 0)
                    {
                        // Once fully transparent, the screen exits, opens the main menu and loads
                        // high scores, but only when they aren't loaded yet and the game isn't in
                        // trial mode.
                        ExitScreen();
                        ScreenManager.AddScreen(new mainMenu(),null);
                        if (!Game1.highScoresAvailable && !Guide.IsTrialMode)
                        {
                            Game1.LoadHighScores();
                        }
                    }
                    break;

                }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    public override void Draw(GameTime gameTime)
         {
            ScreenManager.GraphicsDevice.Clear(Color.White);
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // The origin is the texture centre and (640, 360) is the centre of the 1280×720
            // screen, so the logo stays centred while size scales it.
            spriteBatch.Draw(logo,new Vector2(640,360) , new Rectangle(0, 0, logo.Width, logo.Height), new Color(255, 255, 255, (int)alpha), 0, new Vector2(logo.Width / 2, logo.Height / 2), size, SpriteEffects.None, 0);
            spriteBatch.End();
            base.Draw(gameTime);
         }
    }
}
