/*
 * Shows a popup result screen: success or failure, accuracy and saved dinos, over a background
 * with scrolling clouds. The constructor starts the win or lose music as soon as the screen is
 * created. LoadContent builds the cloud list, which Update moves and Draw paints between the back
 * and front layers. Start first pushes any screens queued in ScreenManager.unlockedThings. Only a
 * later press, once the queue is empty, closes this screen and, when it came from a game, advances
 * to the next level.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace QuabeNix
{
    class feedDebriefingScreen : GameScreen
    {
        Texture2D background;
        Texture2D front;
        bool success;
        int accuracy, releasedDinos;
        /// <summary>
        /// When false, closing the screen does not call Score.nextLevel.
        /// </summary>
        bool calledFromGame = true;

        Texture2D[] cloud = new Texture2D[3];
        List<Scroller> clouds = new List<Scroller>();
        
        public feedDebriefingScreen(bool won, int _accuracy, int _releasedDinos,bool fromGame)
        {
            IsPopup = true;
            success = won;
            accuracy = _accuracy;
            releasedDinos = _releasedDinos;
            if(success) MusicManager.playMusic("win", true); else MusicManager.playMusic("lose", true);
            calledFromGame = fromGame;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            foreach (Scroller i in clouds)
            {
                i.update(gameTime.ElapsedGameTime.Milliseconds);
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            background = content.Load<Texture2D>("screens/debriefing/debriefing");
            front = content.Load<Texture2D>("screens/debriefing/debriefingfront");
            for (int i = 0; i < cloud.Length; i++)
            {
                cloud[i] = content.Load<Texture2D>("screens/debriefing/cloud" + (i + 1));
            }
            // Makes 25 clouds, each at a random spot in an area 1280 wide and 360 tall. Each has
            // an X velocity of -(NextRandom(4) + 1) / 3 and a random one of the three cloud
            // textures.
            for (int i = 0; i < 25; i++)
            {
                clouds.Add(new Scroller(new Vector2(Game1.NextRandom(640 * 2), Game1.NextRandom(360)),-Vector2.UnitX / 3 * (Game1.NextRandom(4) + 1),new Animation(1, 1, 1, 1, cloud[Game1.NextRandom(cloud.Length)])));
            }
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

            spriteBatch.Draw(background, Vector2.Zero, Color.White);

            foreach (Scroller i in clouds)
            {
                // Clouds draw only their animation texture at their position, between the
                // background and the front layer, so the front layer covers them.
                spriteBatch.Draw(i.Anim.texture, i.Position, Color.White);
            }

            spriteBatch.Draw(front, Vector2.Zero, Color.White);

            // Each text line is centered on x 640 by subtracting half its measured width, and
            // lines are stacked one font line apart from y 200.
            spriteBatch.DrawString(ScreenManager.Font, success ? "SUCCESS!" : "FAILURE!", new Vector2(640 - ScreenManager.Font.MeasureString(success ? "SUCCESS!" : "FAILURE!").X / 2, 200 + ScreenManager.Font.MeasureString("HOLA").Y * 0), new Color(0, 65, 71));
            spriteBatch.DrawString(ScreenManager.Font, "ACCURACY: " + accuracy + "%", new Vector2(640 - ScreenManager.Font.MeasureString("ACCURACY: " + accuracy + "%").X / 2, 200 + ScreenManager.Font.MeasureString("HOLA").Y * 1), new Color(0, 65, 71));
            spriteBatch.DrawString(ScreenManager.Font, "DINOS SAVED: " + releasedDinos, new Vector2(640 - ScreenManager.Font.MeasureString("DINOS SAVED: " + releasedDinos).X / 2, 200 + ScreenManager.Font.MeasureString("HOLA").Y * 2), new Color(0, 65, 71));

            // Subtracting the measured size puts the bottom-right corner of the text at (1184,
            // 666).
            spriteBatch.DrawString(ScreenManager.Font, "Press Start To\nContinue", new Vector2(1184, 666) - ScreenManager.Font.MeasureString("Press Start To\nContinue"), Color.White);

            spriteBatch.End();

            base.Draw(gameTime);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex pi;
            if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi))
            {
                // All queued unlock screens are pushed at once and the queue is cleared. This
                // screen stays open, so the next Start, with the queue empty, closes it.
                if (ScreenManager.unlockedThings.Count > 0)
                {
                    foreach (GameScreen i in ScreenManager.unlockedThings)
                    {
                        ScreenManager.AddScreen(i, ControllingPlayer);
                    }
                    ScreenManager.unlockedThings.Clear();
                }
                else
                {
                    ExitScreen();
                    if (calledFromGame)
                    {
                        // pi is the player whose Start press was detected.
                        Score.nextLevel(pi);
                        
                    }
                }
            }
            base.HandleInput(input);
        }
    }
}
