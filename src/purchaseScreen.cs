/*
 * A trial-mode purchase prompt that shows a message over a background with exit and buy soft keys.
 * Update closes it as soon as the game is no longer in trial mode. A opens the marketplace for the
 * player who pressed, if that player may buy, and B quits the game. The CanBuyGame extension
 * supplies that purchase check.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace QuabeNix
{
    class purchaseScreen : GameScreen
    {
        GameScreen parent;
        Texture2D buyBackground;

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            buyBackground = content.Load<Texture2D>("trialexpire");
            base.LoadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            float alpha = TransitionAlpha;

            // Draw
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteBatch.Draw(buyBackground, new Vector2(1280 / 2 - buyBackground.Width / 2, 720 / 2 - buyBackground.Height / 2), Color.White);
            Drawing.drawAnchoredText(spriteBatch, ScreenManager.Font, "This is the trial version..\nPlease consider buying the game.\nThe full version includes 60 levels,\n36 units, playing as dinosaurs or\ncavemen, and 12 minigames.\nThanks for your support!", new Vector2(1280 / 2, 360), Color.Yellow, 0.8f, 4);
            Drawing.drawSoftKeys(spriteBatch, "exit","buy");

            spriteBatch.End();

            base.Draw(gameTime);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                this.ExitScreen();
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex pi;
            // pi is set by the press check to the pad that pressed, and that pad is the one
            // checked for purchase rights.
            if (input.IsNewButtonPress(Buttons.A, null, out pi))
            {
                if (pi.CanBuyGame())
                {
                    // The marketplace is requested only while the Guide overlay is not already
                    // showing.
                    if (!Guide.IsVisible)
                        Guide.ShowMarketplace(pi);
                }
                else
                    ActorManager.showMessage("please sign in with a valid \nuser to buy the game", 5000);
            }

            if (input.IsNewButtonPress(Buttons.B, null, out pi))
            {
                // B closes the whole game, not just this screen.
                ScreenManager.Game.Exit();
            }
            base.HandleInput(input);
        }
    }

    /// <summary>
    /// CanBuyGame returns false when no gamer is signed in on that pad; otherwise it returns that
    /// gamer's AllowPurchaseContent privilege.
    /// </summary>
    public static class PlayerIndexExtensions
    {
        public static bool CanBuyGame(this PlayerIndex player)
        {
            SignedInGamer gamer = Gamer.SignedInGamers[player];

            if (gamer == null)
            {
                return false;
            }

            return gamer.Privileges.AllowPurchaseContent;
        }
    }
}
