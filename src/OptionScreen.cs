/*
 * Runs the options menu. The player steps through the rows of TEXT.OPTIONS, adjusts effects and
 * music volume in steps of 10, toggles the inverted axis, or asks to reset progress. HandleInput
 * changes the MusicManager and Score settings directly and sends the music volume to the playing
 * music after every Left or Right press. Update only advances the phase that Draw uses to pulse
 * the selected row. Row 3 opens a ConfirmationScreen, and message performs the reset and save.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace QuabeNix
{
    class OptionScreen : GameScreen
    {
        Texture2D background;
        Texture2D barra;

        /// <summary>
        /// Selected row, kept between 0 and TEXT.OPTIONS.Length - 1 by wrapping in HandleInput.
        /// Rows 0 and 1 adjust the volumes, row 2 the axis and row 3 the reset.
        /// </summary>
        int curItem = 0;

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            background = content.Load<Texture2D>("screens/options/debriefing");
            barra = content.Load<Texture2D>("screens/options/optionsbar");
            base.LoadContent();
        }
        /// <summary>
        /// Pulse phase in radians. It rises by 0.1 per update and returns to 0 once past 2π, about
        /// 63 updates per cycle.
        /// </summary>
        float alpha = 0f;
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            alpha += 0.1f;
            if (alpha > MathHelper.TwoPi)
                alpha = 0;
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex pi;
            // A fresh press or a held repeat both move the selection. Setting alpha back to 0
            // starts the new row's pulse from the same phase.
            if (input.isNewDirectional(DIRECTION.UP, ControllingPlayer, out pi) || input.IsRepeatingDirectional(DIRECTION.UP, ControllingPlayer, out pi))
            {
                alpha = 0f;
                curItem--;
            }
            if (input.isNewDirectional(DIRECTION.DOWN, ControllingPlayer, out pi) || input.IsRepeatingDirectional(DIRECTION.DOWN, ControllingPlayer, out pi))
            {
                alpha = 0f;
                curItem++;
            }
            // Wrap-around: Up on row 0 goes to the last option, and Down on the last option goes
            // to row 0.
            if (curItem < 0)
                curItem = TEXT.OPTIONS.Length - 1;
            if (curItem >= TEXT.OPTIONS.Length)
                curItem = 0;

            if (input.isNewDirectional(DIRECTION.RIGHT, ControllingPlayer, out pi) || input.IsRepeatingDirectional(DIRECTION.RIGHT, ControllingPlayer, out pi))
            {
                switch (curItem)
                {
                    case 0:
                        // Checking <= 90 before adding 10 caps the volume at 100: 90 becomes 100,
                        // and 100 stays.
                        if (MusicManager.sfxVol <= 90)
                            MusicManager.sfxVol += 10;
                        break;
                    case 1:
                        if (MusicManager.musicVol <= 90)
                            MusicManager.musicVol += 10;
                        break;
                    case 2:
                        // Right on the axis row toggles it, just as A does below.
                        Score.invertedAxis = !Score.invertedAxis;
                        break;
                }
                // The music volume is sent again after any Right press, even on rows that did not
                // change it.
                MusicManager.music.SetVariable("Volume", MusicManager.musicVol);
            }
            if (input.isNewDirectional(DIRECTION.LEFT, ControllingPlayer, out pi) || input.IsRepeatingDirectional(DIRECTION.LEFT, ControllingPlayer, out pi))
            {
                switch (curItem)
                {
                    case 0:
                        // The floor is 10, not 0: 20 becomes 10, and 10 stays. The axis row has no
                        // Left action.
                        if (MusicManager.sfxVol > 10)
                            MusicManager.sfxVol -= 10;
                        break;
                    case 1:
                        if (MusicManager.musicVol > 10)
                            MusicManager.musicVol -= 10;
                        break;
                }
                MusicManager.music.SetVariable("Volume", MusicManager.musicVol);
            }
            // Start is also in the A check below, but a press that exits runs no item's action.
            if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out pi) ||
                input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out pi) || 
                input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi))
            {
                MusicManager.Play("Menu_back");
                ExitScreen();
            }
            else if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pi) ||
                input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi))
            {
                // Only rows 2 and 3 act on A; the volume rows change only through Left and Right.
                switch (curItem)
                {
                    case 2:
                        Score.invertedAxis = !Score.invertedAxis;
                        break;
                    case 3:
                        // This screen is passed as both of the first two arguments, together with
                        // the RESET type.
                        ScreenManager.AddScreen(new ConfirmationScreen(this, this, CONFIRMATION_TYPE.RESET), ControllingPlayer);
                        break;

                }
                
            }
        
            base.HandleInput(input);
        }

        /// <summary>
        /// The message value is ignored. Any call resets the game state with Score.resetGame, saves
        /// with Game1.SaveHighScores, and then hands on to the base.
        /// </summary>
        public override void message(int message)
        {
            Score.resetGame();
            Game1.SaveHighScores();
            base.message(message);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            // Draw
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // The background is centered on a fixed 1280x720 layout, not on the viewport size.
            spriteBatch.Draw(background, new Vector2(1280 / 2 - background.Width / 2, 720 / 2 - background.Height / 2), Color.White);
            // Rows are one font line apart, starting one line plus 40 pixels above y 360. The
            // selected row is tinted, and its scale 0.5 + sin(alpha)/20 - 0.025 swings between
            // 0.425 and 0.525.
            for (int i = 0; i < TEXT.OPTIONS.Length; i++)
                Drawing.drawAnchoredText(spriteBatch, ScreenManager.Font, TEXT.OPTIONS[i], new Vector2(544, 360 - ScreenManager.Font.MeasureString("hola").Y - 40 + i * ScreenManager.Font.MeasureString("hola").Y), curItem == i ? new Color(0, 65, 71) : Color.White, 0.5f + (float)(curItem == i ? Math.Sin(alpha) / 20 - 0.025f : 0), 5);
            // Each bar is cropped from its left edge by a source rectangle whose width is the
            // volume divided by 100, times the texture width.
            spriteBatch.Draw(barra, new Vector2(599, 237 - barra.Height / 2), new Rectangle(0, 0, (int)(MusicManager.sfxVol / 100 * barra.Width), barra.Height), Color.White);
            spriteBatch.Draw(barra, new Vector2(599, 313 - barra.Height / 2), new Rectangle(0, 0, (int)(MusicManager.musicVol / 100 * barra.Width), barra.Height), Color.White);
            // The axis state is printed at y 320 plus one font line, next to the axis row, and is
            // tinted when that row is selected.
            Drawing.drawAnchoredText(spriteBatch, ScreenManager.Font, Score.invertedAxis ? "ON" : "OFF", new Vector2(584, 320 - ScreenManager.Font.MeasureString("hola").Y + 2f*ScreenManager.Font.MeasureString("hola").Y), curItem == 2 ? new Color(0, 65, 71) : Color.White, 1, 3);
            // The BACK soft key is drawn only while this screen holds focus.
            if (ScreenManager.focusScreen == this)
                Drawing.drawSoftKey(spriteBatch, "BACK", false);
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
