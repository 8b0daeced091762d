/*
 * Shows the end-of-run popup. The constructor picks win or lose music, LoadContent loads the
 * layered art and seeds 25 drifting cloud scrollers, Update moves them, and Draw paints the
 * background, the clouds, the foreground and the verdict text. Pressing Start first pushes any
 * screens waiting in ScreenManager.unlockedThings and empties that list, leaving this popup up. A
 * later Start with nothing pending closes it and, when the run came from the game, moves Score on
 * to the next level.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace QuabeNix
{
    /// <summary>
    /// A popup screen shown after a run, reporting success or failure.
    /// </summary>
    class RunDebriefingScreen : GameScreen
    {
 
        #region Initialization
        #region debrief
        /// <summary>
        /// Drawn first, so the clouds sit between this layer and front, which is drawn over them.
        /// </summary>
        Texture2D background;
        Texture2D front;
        bool success;
        #endregion
        #region Aah Nubes
        Texture2D[] cloud = new Texture2D[3];
        List<Scroller> clouds = new List<Scroller>();
        #endregion
        /// <summary>
        /// Only when true does leaving this screen call Score.nextLevel; the constructor sets it
        /// from fromGame.
        /// </summary>
        bool runFromGame = true;
        /// <summary>
        /// Constructor.
        /// </summary>
        public RunDebriefingScreen(bool won,bool fromGame)
        {
            runFromGame = fromGame;
            // As a popup, the screen manager keeps the screens below in place instead of
            // transitioning them off.
            this.IsPopup = true;
            success = won;
            if (success)
            {
                // The second argument, true, is passed to both the win and the lose track alike.
                MusicManager.playMusic("win", true);
            }
            else
            {
                MusicManager.playMusic("lose", true);
            }
        }
        public override void  LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
    
            front = content.Load<Texture2D>("screens/debriefing/debriefingfront");
            for (int i = 0; i < cloud.Length; i++)
            {
                cloud[i] = content.Load<Texture2D>("screens/debriefing/cloud" + (i + 1));
            }
            for (int i=0;i<25;i++)
            {
                // Each cloud starts at x from NextRandom(1280) and y from NextRandom(360), in the
                // upper half of a 720-high screen, and moves left at UnitX/3 times (roll+1); for
                // example, a roll of 2 gives a velocity of (-1, 0). Its texture is one of the
                // three cloud images, also picked at random.
                clouds.Add(new Scroller(new Vector2(Game1.NextRandom(1280), Game1.NextRandom(360)),-Vector2.UnitX/3*(Game1.NextRandom(4)+1),new Animation(1,1,1,1,cloud[Game1.NextRandom(cloud.Length)])));
            }
            background = content.Load<Texture2D>("screens/debriefing/debriefing");
 

            
            base.LoadContent();
        }
        #endregion
        #region Draw
        /// <summary>
        /// Draws the debriefing screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0,
                                            viewport.Width,
                                            viewport.Height);

            byte fade = TransitionAlpha;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(background, Vector2.Zero, Color.White);
            foreach (Scroller a in clouds)
            {
                // Each cloud's whole texture is drawn at its top-left position; its Animation
                // frames are not used here.
                spriteBatch.Draw(a.Anim.texture, a.Position, Color.White);
            }
            spriteBatch.Draw(front, Vector2.Zero, Color.White);
            // Centers the verdict on (640, 360): x is shifted by half the chosen word's width, and
            // y by half the height measured on a fixed sample string.
            spriteBatch.DrawString(ScreenManager.Font, success ? "SUCCESS!" : "FAILURE!", new Vector2(640 - ScreenManager.Font.MeasureString(success ? "SUCCESS!" : "FAILURE!").X / 2, 360 - ScreenManager.Font.MeasureString("HOLA").Y / 2), new Color(0, 65, 71));
            // Subtracting the measured size puts the two-line prompt's bottom-right corner at
            // (1184, 666), 96 and 54 pixels in from the screen's right and bottom edges.
            spriteBatch.DrawString(ScreenManager.Font, "Press Start To\nContinue", new Vector2(1280 - 96, 720 - 54) - ScreenManager.Font.MeasureString("Press Start To\nContinue"), Color.White);
            spriteBatch.End();

            base.Draw(gameTime);
        }
        #endregion
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            foreach (Scroller a in clouds)
            {
                // ElapsedGameTime.Milliseconds is only the millisecond part of the elapsed span;
                // it is passed to each scroller every frame.
                a.update(gameTime.ElapsedGameTime.Milliseconds);
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        #region Handle Input
        /// <summary>
        /// Responds to user input, showing pending unlocks or leaving the screen.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex pl;
            if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pl)||input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pl))
            {
                // Pending unlock screens take priority: each one is pushed for the same
                // controlling player and the list is cleared, so the next Start press reaches the
                // else branch and closes this popup.
                if (ScreenManager.unlockedThings.Count > 0)
                {
                    foreach (GameScreen a in ScreenManager.unlockedThings)
                    {
                        ScreenManager.AddScreen(a, ControllingPlayer);
                    }
                    ScreenManager.unlockedThings.Clear();
                }
                else
                {
                    // pl is the player who pressed Start, and that player is passed on to
                    // Score.nextLevel.
                    ExitScreen();
                    if (runFromGame)
                        Score.nextLevel(pl);
                }
            }

            base.HandleInput(input);
        }
        #endregion
    }
}
