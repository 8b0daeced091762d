/*
 * Runs the puzzle game as a scripted tutorial, with tutorialStep walking through text panels and
 * play phases. While a panel shows, A advances the step and only the two boards update, with the
 * drop sound paused. On steps 3, 7 and 9 the panel hides and the full game runs until that step's
 * condition in Update is met. Step 12 swaps this screen for a fresh PuyoScreen and resets time,
 * lives and actors.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace QuabeNix
{
    class inGameTutorialScreen : PuyoScreen 
    {
        /// <summary>
        /// animTimer and frame drive the hint animations; leveltime counts Update calls and drives
        /// the prompt's pulse.
        /// </summary>
        private int animTimer;
        private int frame;
        float leveltime;
        Texture2D fondo, LD, LLR, LU, RUD;
        Animation a_LD, a_LLR, a_LU, a_RUD;
        int tutorialStep = 0;

        public inGameTutorialScreen()
            : base(false)
        {

        }
        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            LD = content.Load<Texture2D>("ld");
            LLR = content.Load<Texture2D>("llr");
            LU = content.Load<Texture2D>("lu");
            RUD = content.Load<Texture2D>("rud");

            // Update times every hint animation with a_RUD.speed alone; each constructor here
            // passes 120 as its fourth argument.
            a_LD = new Animation(2, 1, 2, 120, LD);
            a_LLR = new Animation(2, 2, 4, 120, LLR);
            a_LU = new Animation(2, 1, 2, 120, LU);
            a_RUD = new Animation(2, 2, 4, 120, RUD);
            fondo = content.Load<Texture2D>("tutorialingame");
            base.LoadContent();

        }
        /// <summary>
        /// The hidden-panel steps 3, 7 and 9 are the play phases; every other step shows text.
        /// </summary>
        bool textShowing()
        {
            
            if (tutorialStep == 3 || tutorialStep == 7 || tutorialStep == 9) { return false; }

            return true;
        }
        public override void Initialize()
        {
            Score.tutorialViewed = true;
            isInitialized = true;
        }
        public override void HandleInput(InputState input)
        {
           
            
            // While a panel shows, game input is withheld and only A is read.
            if (textShowing())
            {
                PlayerIndex playerIndex;
                if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex))
                {
                    tutorialStep++;
                }
            }
            else
                base.HandleInput(input);

        }
        public override void Draw(GameTime gameTime)
        {

            // The game is drawn first so the panel overlays it.
            base.Draw(gameTime);
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            if (doneLoading)
            {
                drawTutorial(spriteBatch);
            }
            spriteBatch.End();
        }
        public void drawTutorial( SpriteBatch sb)
        {
            if (textShowing())
            {
            
            sb.Draw(fondo, new Vector2(189, 142), Color.White);
            sb.DrawString(ScreenManager.Font, TEXT.TUTORIAL_TEXTS[tutorialStep], new Vector2(468, 299), Color.Yellow, 0.0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0.0f);

             // The prompt's scale swings between 0.45 and 0.55 with cos(leveltime/10). Using half
             // its measured size as the origin centers it on (625, 503).
             sb.DrawString(ScreenManager.Font, "PRESS A TO CONTINUE" , new Vector2(625, 503), Color.Yellow, 0.0f, this.ScreenManager.Font.MeasureString("PRESS A TO CONTINUE")/2, 0.5f + (float)Math.Cos(leveltime/10) / 20, SpriteEffects.None, 0.0f);

            switch (tutorialStep)
            {
                case 2:
                    // frame modulo each animation's count keeps the shared counter within that
                    // animation's frames.
                    sb.Draw(LU, new Vector2(720, 285), a_LU.getCurrentModuleRect(frame % a_LU.count), Color.White, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0f);
                    sb.Draw(LD, new Vector2(565, 355), a_LD.getCurrentModuleRect(frame % a_LD.count), Color.White, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0f);
                    sb.Draw(LLR, new Vector2(820, 425), a_LLR.getCurrentModuleRect(frame % a_LLR.count), Color.White, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0f);
                    break; 
                case 5:
                    sb.Draw(RUD, new Vector2(500, 350), a_RUD.getCurrentModuleRect(frame % a_RUD.count), Color.White, 0.0f, Vector2.Zero, 1f , SpriteEffects.None, 0.0f);

                    break;
            }
            }
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // leveltime advances once per Update, not by elapsed time.
            leveltime++;
            animTimer += gameTime.ElapsedGameTime.Milliseconds;

            // frame advances at most once per Update, and any time past the threshold is dropped.
            if (animTimer > a_RUD.speed)
            {
                frame++;
                animTimer = 0;
            }

            switch (tutorialStep)
            {
                case 3:
                    if (Score.time > 5000)
                        tutorialStep++;
                    break;
                case 7:
                    // The first non-idle enemy moves the tutorial on by one step.
                    foreach (Actor a in ActorManager.enemies)
                        if(!a.IsIdle)
                        {
                            tutorialStep++;
                            break;
                        }
                    break;
                case 9:
                    if (Score.playerLife != 150 || Score.dinoLife != 150)
                        tutorialStep++;
                    break;
                // This step is reached by pressing A on step 11. High scores are saved while
                // Score.time still holds the value set for levels 9 and 10. Time, both lives and
                // all actors are reset only after the new PuyoScreen is queued.
                case 12:
                    this.ExitScreen();
                    if (LevelManager.level[Score.level] == 9 || LevelManager.level[Score.level] == 10)
                        Score.time = 20000 * Score.level;
                    this.ScreenManager.RemoveScreen(this);
                    Game1.SaveHighScores();
                    Game1.screenManager.AddScreen(new PuyoScreen(false), ControllingPlayer);
                    Score.time = 0;
                    Score.playerLife = 150;
                    Score.dinoLife = 150;
                    ActorManager.clearAll();
                    break;

            }

            // While loading or during a play phase the whole base update runs. During a panel only
            // the two boards advance and the rest of the base update is skipped.
            if (!textShowing() || !doneLoading)
            { base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen); }
            else
            {
                Board.update(gameTime.ElapsedGameTime.Milliseconds);
                P2Board.update(gameTime.ElapsedGameTime.Milliseconds);
                if (MusicManager.puyoDrop.IsPlaying) { MusicManager.puyoDrop.Pause(); }
            }
        }
    }
}
