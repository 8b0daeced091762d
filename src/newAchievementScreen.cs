/*
 * A popup announcing a newly earned trophy. It slides in from above, shows a heading plus the
 * trophy's name and description from TEXT by the achievement index, and slides back out when
 * dismissed. Update drives the slide through Yoffset according to ScreenState. HandleInput starts
 * the exit by switching to TransitionOff, and Draw shifts every element by Yoffset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace QuabeNix
{
    class newAchievementScreen:GameScreen
    {
        /// <summary>
        /// Index into TEXT.ACHIEVE_NAMES and TEXT.ACHIEVE_DESCRIP, set by the constructor.
        /// </summary>
        int achievement = -1;
        /// <summary>
        /// Vertical offset of the whole popup; it starts one full 720-pixel screen above its
        /// resting place.
        /// </summary>
        int Yoffset = -720;
        int frame = 0;
        int animTimer = 0;
        Texture2D background;

        public newAchievementScreen(int achieve)
        {
            IsPopup = true;
            achievement = achieve;
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            float alpha = TransitionAlpha;

            animTimer += gameTime.ElapsedGameTime.Milliseconds;
            if (animTimer > 30)
            {
                animTimer = 0;
                frame++;
            }
            
            // Draw
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteBatch.Draw(background, new Vector2(1280 / 2 - background.Width / 2, 720 / 2 - background.Height / 2 + Yoffset), Color.White);
            // The text uses an origin of half its measured size, so each line is centered on x 640
            // at its y. The heading and description are drawn at half scale.
            spriteBatch.DrawString(ScreenManager.Font, "YOU HAVE EARNED A NEW TROPHY!", new Vector2(1280 / 2, 120+Yoffset), new Color(0, 65, 71), 0, ScreenManager.Font.MeasureString("YOU HAVE EARNED A NEW TROPHY!") / 2, 0.5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.Font, TEXT.ACHIEVE_DESCRIP[achievement], new Vector2(1280 / 2, 540 + Yoffset), new Color(0, 65, 71), 0, ScreenManager.Font.MeasureString(TEXT.ACHIEVE_DESCRIP[achievement]) / 2, 0.5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.Font, TEXT.ACHIEVE_NAMES[achievement], new Vector2(1280 / 2, 310 + Yoffset), Color.White, 0, ScreenManager.Font.MeasureString(TEXT.ACHIEVE_NAMES[achievement]) / 2, 1, SpriteEffects.None, 0);

            spriteBatch.End();

            base.Draw(gameTime);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            background = content.Load<Texture2D>("screens/new character/newcharacter");
            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            switch (ScreenState)
            {
                case QuabeNix.ScreenState.TransitionOn:
                    // The offset rises 20 per update. After 36 updates it is 0, which is not yet
                    // above 0, so the 37th update brings it to 20 and the popup rests 20 pixels
                    // lower than its centered place.
                    Yoffset += 20;
                    if(Yoffset > 0)
                        ScreenState = QuabeNix.ScreenState.Active;
                    break;
                case QuabeNix.ScreenState.TransitionOff:
                    // Sliding out from 20 takes 38 updates to get past -720, reaching -740, before
                    // ExitScreen is called.
                    Yoffset -= 20;
                    if (Yoffset < -720)
                        ExitScreen();
                    break;
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex pi;
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pi))
            {
                // The state is set directly instead of calling ExitScreen, so Update runs the
                // slide-out before the screen exits.
                ScreenState = QuabeNix.ScreenState.TransitionOff;
            }
            base.HandleInput(input);
        }
    }
}
