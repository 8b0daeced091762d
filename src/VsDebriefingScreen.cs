/*
 * Shows the winner of a versus match over a band of drifting clouds. The constructor resolves both
 * display names and starts the win or lose music from the success flag. LoadContent loads the
 * layered textures and builds 25 cloud scrollers, Update advances them, and Draw stacks
 * background, clouds, foreground and the winner text. As a popup it does not mark the screens
 * below it as covered, and Back, A or Start closes it and returns to menu music.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace QuabeNix
{
    class VsDebriefingScreen : GameScreen
    {
        #region Fields

        private Texture2D background;

        private Texture2D front;

        Texture2D[] cloud = new Texture2D[3];

        List<Scroller> clouds = new List<Scroller>();

        /// <summary>
        /// When true the human name is drawn as winner; otherwise the dino name is.
        /// </summary>
        bool win;

        int[] counter = new int[5];

        string humanName;
        string dinoName;
        PlayerIndex Human;
        PlayerIndex Dino;

    #endregion
        public VsDebriefingScreen(bool success, PlayerIndex human, PlayerIndex dino)
        {
            Human = human;
            Dino = dino;
            // Default names use the enum text, so PlayerIndex.One gives "player One".
            humanName = "player " + Human;
            dinoName = "player " + Dino;

            // When the lookup gives null for an index, the default name for that player stays.
            Gamer g1 = Gamer.SignedInGamers[Human];
            Gamer g2 = Gamer.SignedInGamers[dino];

            if (g1 != null)
                humanName = g1.Gamertag;
            if (g2 != null)
                dinoName = g2.Gamertag;

            IsPopup = true;

            win = success;

            if (win)
                MusicManager.playMusic("win", true);
            else
                MusicManager.playMusic("lose", true);
        }

        public override void LoadContent()
        {
            
            if (content == null)
            {
                this.content = new ContentManager(ScreenManager.Game.Services, "Content");
                
            }

            background = content.Load<Texture2D>("screens/debriefing/debriefing");
            front = content.Load<Texture2D>("screens/debriefing/debriefingfront");
            for (int i = 0; i < cloud.Length; i++)
            {
                cloud[i] = content.Load<Texture2D>("screens/debriefing/cloud" + (i + 1));
            }

            for(int i = 0; i < 25; i++)
            {
                // Each cloud starts at an x up to 1280 * 2 and a y up to 360 and moves left at
                // -UnitX / 3 times NextRandom(4) + 1; a result of 2 gives (-1, 0).
                clouds.Add(new Scroller(new Vector2((float)Game1.NextRandom(1280 * 2), (float)Game1.NextRandom(360)), -Vector2.UnitX / 3f * (float)(Game1.NextRandom(4) + 1), 
                                        new Animation(1, 1, 1, 1, cloud[Game1.NextRandom((cloud.Length))])));
            }

            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            foreach (Scroller cloud in clouds)
                cloud.update(gameTime.ElapsedGameTime.Milliseconds);

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            
            spriteBatch.Draw(background, Vector2.Zero, Color.White);

            foreach (Scroller cloud in clouds)
                spriteBatch.Draw(cloud.Anim.texture, cloud.Position, Color.White);

            spriteBatch.Draw(front, Vector2.Zero, Color.White);

            if (win)
            {
                // The origin, half of a measured string, pulls the text up and left of (640, 360).
                spriteBatch.DrawString(ScreenManager.Font, humanName + "\n\n    WINS!!", new Vector2(640, 360), new Color(120, 0, 0), 0, ScreenManager.Font.MeasureString(humanName + "\n WINS!!") / 2, 1.0f, SpriteEffects.None, 0.0f);
            }
            else
            {
                spriteBatch.DrawString(ScreenManager.Font, dinoName + "\n\n     WINS!!", new Vector2(640, 360), new Color(120, 0, 0), 0, ScreenManager.Font.MeasureString(dinoName + "\n WINS!!") / 2, 1.0f, SpriteEffects.None, 0.0f);
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex pi;

            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out pi) ||
                input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pi) ||
                input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi))
            {
                // The menu music is started here because the constructor switched to the win or
                // lose track.
                ExitScreen();
                MusicManager.playMusic("menu", true);
            }

            base.HandleInput(input);
        }
    }
}
