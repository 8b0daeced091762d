/*
 * A game screen built for a level number. It loads three background textures, draws them at the
 * origin every frame, and pauses into the in-game menu when Start is pressed; updating is left to
 * GameScreen.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace QuabeNix
{
    /// <summary>
    /// screen del juego del frog... :D
    /// LOS NOMBRES DE LAS VARIABLES VAN A SER EN ESPAÑOL
    /// </summary>
    class FroggerScreen : GameScreen
    {
        private int Level;
        private Actor tipito;
        private List<Dino> dinos = new List<Dino>();
        private Texture2D[] background = new Texture2D[3];//0: trasero, 1: medio, 2: frontal
        private Texture2D[] t_dinos = new Texture2D[4];//0: raptor, 1: t-rex, 2: stygimoloch, 3: parasaur


        public FroggerScreen(int level)
            : base() {
            this.Level = level;
        }

        public override void LoadContent() {

            // The ContentManager is created only if none exists yet and reads from the Content
            // root, so the textures come from landlevel/background0 to background2 there.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            for (int i = 0; i < 3; i++)
                background[i] = content.Load<Texture2D>("landlevel/background" + i);

            base.LoadContent();
        }

        public override void HandleInput(InputState input) {

            PlayerIndex playerIndex;

            // Start sets paused and pushes an IGMenuScreen, which is given this screen, for the
            // same controlling player.
            if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out playerIndex))
            {
                paused = true;
                ScreenManager.AddScreen(new IGMenuScreen(this), ControllingPlayer);
            }

            base.HandleInput(input);
        }

        public override void Draw(GameTime gameTime) {

            SpriteBatch sb = ScreenManager.SpriteBatch;
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // Deferred mode draws in call order, so background[2] goes down first and
            // background[0] is drawn last, covering the others wherever they overlap.
            sb.Draw(background[2], Vector2.Zero, Color.White);
            sb.Draw(background[1], Vector2.Zero, Color.White);
            sb.Draw(background[0], Vector2.Zero, Color.White);

            sb.End();
            base.Draw(gameTime);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }
}
