/*
 * Shows the results of a shooting level, accuracy and dinos killed, as a popup over scrolling
 * clouds. The constructor records the results, grants achievement 6 at 95 percent accuracy or
 * more, and starts the win or lose music. LoadContent builds the cloud scrollers that Update moves
 * and that Draw layers between a background and a front image. On Start, HandleInput first shows
 * any queued unlock screens; only on a later press, with that queue empty, does it exit and, when
 * calledFromGame is set, advance to the next level.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace QuabeNix
{
    /// <summary>
    /// Screen shown when a shooting level ends
    /// </summary>
    class shootDebriefingScreen : GameScreen
    {
        Texture2D background;
        Texture2D front;
        Texture2D[] cloud = new Texture2D[3];

        GameScreen parent;

        List<Scroller> clouds = new List<Scroller>();

        bool success;
        int accuracy;
        int dinosKilled;
        bool calledFromGame = true;

        public shootDebriefingScreen(GameScreen _parent, bool won, int _accuracy, int _dinosKilled, bool fromGame)
        {
            IsPopup = true;
            parent = _parent;
            success = won;
            accuracy = _accuracy;
            calledFromGame = fromGame;

            // The achievement is granted only once, and its screen is queued in the shared
            // unlockedThings list rather than shown at once.
            if (accuracy >= 95 && !Score.Achievement[6])
            {
                Score.Achievement[6] = true;
                Game1.screenManager.unlockedThings.Add((GameScreen)(new newAchievementScreen(6)));
            }

            dinosKilled = _dinosKilled;

            if (success)
                MusicManager.playMusic("win", true);
            else
                MusicManager.playMusic("lose", true);
        }


        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            foreach (Scroller s in clouds)
            {
                // Clouds advance by the elapsed milliseconds on every update, whether or not the
                // screen has focus.
                s.update(gameTime.ElapsedGameTime.Milliseconds);
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            background = content.Load<Texture2D>("screens/debriefing/debriefing");
            front = content.Load<Texture2D>("screens/debriefing/debriefingfront");

            for (int i = 0; i < cloud.Length; i++)
            {
                cloud[i] = content.Load<Texture2D>("screens/debriefing/cloud" + (i + 1));
            }

            for (int i = 0; i < 25; i++)
            {
                // Each cloud starts at a random point in the top 1280 by 360 area with one of the
                // three cloud textures and drifts left at a speed of NextRandom(4) plus one,
                // divided by three.
                clouds.Add(new Scroller(new Vector2(Game1.NextRandom(1280), Game1.NextRandom(360)), -Vector2.UnitX / 3f * (Game1.NextRandom(4) + 1), new Animation(1, 1, 1, 1, cloud[Game1.NextRandom(cloud.Length)])));
            }

            base.LoadContent();
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            byte fade = TransitionAlpha;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // Clouds are drawn between the background and the front image, so the front covers
            // them.
            spriteBatch.Draw(background, Vector2.Zero, Color.White);

            foreach (Scroller s in clouds)
            {
                spriteBatch.Draw(s.Anim.texture, s.Position, Color.White);
            }

            spriteBatch.Draw(front, Vector2.Zero, Color.White);

            // The stat lines sit at 200 plus one and two heights of a sample string, which gives a
            // fixed line spacing.
            spriteBatch.DrawString(ScreenManager.Font, "ACCURACY: " + accuracy + "%", new Vector2(640 - ScreenManager.Font.MeasureString("ACCURACY: " + accuracy + "%").X / 2, 200 + ScreenManager.Font.MeasureString("HOLA").Y * 1), new Color((byte)0, (byte)65, (byte)71));
            spriteBatch.DrawString(ScreenManager.Font, TEXT.DEBRIEFING[2] + dinosKilled, new Vector2(640 - ScreenManager.Font.MeasureString(TEXT.DEBRIEFING[2] + dinosKilled).X / 2, 200 + ScreenManager.Font.MeasureString("HOLA").Y * 2), new Color((byte)0, (byte)65, (byte)71));
            // Subtracting the measured size places the prompt's bottom-right corner at (1184,
            // 666).
            spriteBatch.DrawString(ScreenManager.Font, "Press Start To\nContinue", new Vector2(1184, 666) - ScreenManager.Font.MeasureString("Press Start To\nContinue"), Color.White);

            spriteBatch.End();

            base.Draw(gameTime);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // Show any unlocked screens first, otherwise leave and go on to the next level
            if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out playerIndex) || input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out playerIndex))
            {
                // All queued unlock screens are pushed and the queue is emptied; the player then
                // needs another Start press, with the queue empty, to leave.
                if (this.ScreenManager.unlockedThings.Count > 0)
                {
                    foreach (GameScreen s in this.ScreenManager.unlockedThings)
                    {
                        this.ScreenManager.AddScreen(s, ControllingPlayer);
                    }
                    this.ScreenManager.unlockedThings.Clear();
                }
                else
                {
                    ExitScreen();
                    if (calledFromGame)
                    {
                        // Score.nextLevel runs only when this screen was reached from the main
                        // game.
                        Score.nextLevel(playerIndex);
                    }
                }

                // Actors are cleared on both branches.
                ActorManager.clearAll();
            }

            base.HandleInput(input);
        }
    }
}
