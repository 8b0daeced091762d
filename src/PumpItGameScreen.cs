/*
 * Runs a timed two-column rhythm mini-game. Arrows spawn at random into a left and a right list,
 * fall down the screen, and score when the matching direction is pressed while the arrow is near
 * the target line. HandleInput sends each new directional press to checkForMatch for one column,
 * which marks the matched arrow idle and updates Score.levelScore and the streak. Update moves
 * arrows, scores misses, spawns new arrows and ends the level when levelTime runs out. Arrows are
 * never removed, only flagged idle, and Update, Draw and checkForMatch all skip idle ones.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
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
    class PumpItGameScreen : GameScreen
    {

        #region Fields

        /// <summary>
        /// Milliseconds of play left, counted down in Update only once started is set, so 17000
        /// gives 17 seconds before Score.nextLevel and ExitScreen run.
        /// </summary>
        private int levelTime = 17000;

        /// <summary>
        /// Accumulates elapsed milliseconds before the start; because it begins at 0 and the test
        /// is greater than 0, the first frame with any elapsed time starts the game.
        /// </summary>
        private int beginDelay = 0;

        /// <summary>
        /// Frame index for the fire sprites, also used for the arrow sprites in Draw; it wraps to 0
        /// on reaching a_fire.count.
        /// </summary>
        private int fireAnimFrame;

        private int fireAnimTimer;

        private Effect bloomEffect;

        /// <summary>
        /// Each out parameter in HandleInput assigns this, so it holds the result of the last query
        /// made there; Update passes it to Score.nextLevel when the level ends.
        /// </summary>
        PlayerIndex pi;

        /// <summary>
        /// Arrows for the left column, fed by isNewDirectional presses; hit and missed arrows stay
        /// in the list with isIdle set.
        /// </summary>
        private List<arrow> leftList = new List<arrow>();

        private List<arrow> rightList = new List<arrow>();

        /// <summary>
        /// While false, no time counts down and no arrows move or spawn.
        /// </summary>
        private bool started = false;
        /// <summary>
        /// Consecutive hits shown in Draw; a wrong press or a missed arrow resets it to 0.
        /// </summary>
        private int streak = 0;

        private Texture2D t_arrow;
        private Texture2D background;
        private Texture2D sky;
        private Texture2D fire;

        private Animation a_fire;
        private Animation a_arrow;

        private int timer = 0;
        private int animFrame = 0;

        private Texture2D rainDancer;
        private Animation a_rainDancer;

        /// <summary>
        /// Spawn interval in milliseconds: once timer exceeds it, one spawn round runs and timer
        /// resets to 0.
        /// </summary>
        private int delay = 800;

        //level is the speed of the left-hand arrows
        private int Level;

        /// <summary>
        /// Distance from the arrow being tested to TARGET_LINE; it is overwritten for each active
        /// arrow checkForMatch examines.
        /// </summary>
        private float accuracy;

        /// <summary>
        /// Milliseconds since the last dancer frame change; each change also moves every active
        /// arrow one step.
        /// </summary>
        int animTimer = 0;

        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public PumpItGameScreen(int level)
        {
            IsPopup = false;
            Level = level;
            // Clears actors left from earlier screens; Update clears them again when the level
            // ends.
            ActorManager.clearAll();
        }


        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            
            // A manager is only created when none exists, so a repeated LoadContent call reuses
            // it.
            if (content == null)
            {
                this.content = new ContentManager(ScreenManager.Game.Services, "Content");
                
            }

            background = content.Load<Texture2D>("pumpitgame/background");
            sky = content.Load<Texture2D>("pumpitgame/sky");

            rainDancer = content.Load<Texture2D>("H6attack");
            a_rainDancer = new Animation(8, 6, 46, 33, rainDancer);

            bloomEffect = content.Load<Effect>(@"bloom");

            t_arrow = content.Load<Texture2D>("pumpitgame/arrow");
            fire = content.Load<Texture2D>("pumpitgame/fire");


            
            a_arrow = new Animation(5, 3, 13, 30, t_arrow);
            a_fire = new Animation(5, 3, 13, 30, fire);
            
            
           
            base.LoadContent();

            MusicManager.playMusic("piu", true);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Someone pressed start, so pause the game.
            if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi))
            {
                // While paused is set, ScreenManager skips this screen's Update, freezing
                // levelTime, arrows and spawning, and the menu screen added on top takes input
                // focus.
                MusicManager.music.Pause();
                this.paused = true;
                ScreenManager.AddScreen(new IGMenuScreen(this),this.ControllingPlayer);
            }


            // Each direction is tested on its own, so two new presses in one frame each get a
            // check and each may score or be penalised; these presses test the left list.
            if (input.isNewDirectional(DIRECTION.UP, ControllingPlayer, out pi))
                checkForMatch(true, DIRECTION.UP);
            if (input.isNewDirectional(DIRECTION.DOWN, ControllingPlayer, out pi))
                checkForMatch(true, DIRECTION.DOWN);
            if (input.isNewDirectional(DIRECTION.LEFT, ControllingPlayer, out pi))
                checkForMatch(true, DIRECTION.LEFT);
            if (input.isNewDirectional(DIRECTION.RIGHT, ControllingPlayer, out pi))
                checkForMatch(true, DIRECTION.RIGHT);


            // isNewDirectionalRight presses test the right list.
            if (input.isNewDirectionalRight(DIRECTION.UP, ControllingPlayer, out pi))
                checkForMatch(false, DIRECTION.UP);
            if (input.isNewDirectionalRight(DIRECTION.DOWN, ControllingPlayer, out pi))
                checkForMatch(false, DIRECTION.DOWN);
            if (input.isNewDirectionalRight(DIRECTION.LEFT, ControllingPlayer, out pi))
                checkForMatch(false, DIRECTION.LEFT);
            if (input.isNewDirectionalRight(DIRECTION.RIGHT, ControllingPlayer, out pi))
                checkForMatch(false, DIRECTION.RIGHT);
            

            base.HandleInput(input);
        }

        /// <summary>
        ///     Checks to see if any arrows match the current input from one of the players.
        /// </summary>
        private void checkForMatch(bool isLeftHand, int dir)
        {
            // Stays false when no arrow qualifies, including an empty list or one where every
            // arrow is idle, so the press is penalised below.
            bool hitSomething = false;
            if (isLeftHand)
            {
                // Scans in spawn order and takes the first active arrow within THRESHHOLD of the
                // target whose type equals the pressed direction; the break makes one press
                // consume at most one arrow.
                foreach(arrow a in leftList)
                {
                    if (!a.isIdle)
                    {
                        accuracy = Math.Abs(a.positionY - PUMP_IT_MINI_GAME.TARGET_LINE);

                        if (accuracy < PUMP_IT_MINI_GAME.THRESHHOLD && dir == a.type)
                        {
                            a.isIdle = true;
                            Score.levelScore += PUMP_IT_MINI_GAME.SCORE_CORRECT_MOVE;
                            streak++;
                            
                            // Left-column bursts are banded by accuracy: below 10 green, below 30
                            // yellow, otherwise red; for example accuracy 12 gives yellow.
                            ActorManager.explosion(new Vector2(PUMP_IT_MINI_GAME.LEFT_COLUMN, PUMP_IT_MINI_GAME.TARGET_LINE), -20f *Vector2.UnitY, 100, accuracy < 10 ? Color.Green : accuracy < 30 ? Color.Yellow : Color.Red); 
                            hitSomething = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Same matching rule as the left list; only the burst position and colour differ.
                foreach(arrow a in rightList)
                {
                    if (!a.isIdle)
                    {
                        accuracy = Math.Abs(a.positionY - PUMP_IT_MINI_GAME.TARGET_LINE);

                        if (accuracy < PUMP_IT_MINI_GAME.THRESHHOLD && dir == a.type)
                        {
                            a.isIdle = true;
                            Score.levelScore += PUMP_IT_MINI_GAME.SCORE_CORRECT_MOVE;
                            streak++;

                            // The colour goes linearly from red at a perfect hit toward green as
                            // accuracy grows. For example, accuracy 25 gives (0.5, 0.5, 0).
                            ActorManager.explosion(new Vector2(PUMP_IT_MINI_GAME.RIGHT_COLUMN, PUMP_IT_MINI_GAME.TARGET_LINE), -20f * Vector2.UnitY, 100, new Color(1f - accuracy / 50f, accuracy / 50f, 0) );
                            hitSomething = true;
                            
                            break;
                        }
                    }
                }
            }

            // Any press that consumes no arrow adds SCORE_WRONG_MOVE and resets the streak.
            if (!hitSomething)
            {
                Score.levelScore += PUMP_IT_MINI_GAME.SCORE_WRONG_MOVE;
                streak = 0;
            }
        }

        /// <summary>
        /// Updates the state of the game.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (started)
            {
                // The frame advances once fireAnimTimer reaches a_fire.speed; the timer resets to
                // 0 instead of carrying the excess over.
                fireAnimTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (fireAnimTimer >= a_fire.speed)
                {
                    fireAnimTimer = 0;
                    fireAnimFrame++;
                    if (fireAnimFrame >= a_fire.count)
                        fireAnimFrame = 0;
                }

                // ExitScreen does not return from Update, so the rest of this method still runs in
                // the frame the level ends.
                levelTime -= gameTime.ElapsedGameTime.Milliseconds;
                if (levelTime < 0)
                {
                    ActorManager.clearAll();
                    Score.nextLevel(pi);
                    ExitScreen();
                }

                // Arrows step only when animTimer exceeds a_rainDancer.speed, so how fast they
                // fall per second depends on that speed as well as on the step size.
                animTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (animTimer > a_rainDancer.speed)
                {

                    animFrame++;
                    if (animFrame >= a_rainDancer.count)
                        animFrame = 0;
                    animTimer = 0;

                    foreach (arrow a in leftList)
                    {
                        if (!a.isIdle)
                        {
                            // The left step grows with Level: Level 0 moves 7 per step and Level 2
                            // moves 21.
                            a.positionY += 7 * (Level+1);
                            // An arrow past 410 can no longer be hit; it is flagged idle,
                            // SCORE_MISS is added and the streak resets.
                            if (a.positionY > 410)
                            {
                                a.isIdle = true;

                                Score.levelScore += PUMP_IT_MINI_GAME.SCORE_MISS;
                                streak = 0;
                            }
                            if (a.positionY > 720)
                                a.isIdle = true;
                        }
                    }

                    foreach (arrow a in rightList)
                    {
                        if (!a.isIdle)
                        {
                            // Right arrows fall a fixed 20 per step whatever the Level.
                            a.positionY += 20;
                            if (a.positionY > 410)
                            {
                                a.isIdle = true;

                                Score.levelScore += PUMP_IT_MINI_GAME.SCORE_MISS;
                                streak = 0;
                            }
                            if (a.positionY > 720)
                                a.isIdle = true;
                        }
                    }
                }
                    

                timer += gameTime.ElapsedGameTime.Milliseconds;

                if (timer > delay)
                {
                    timer = 0;
                    // Case 0 adds a left arrow, case 1 adds a right arrow and case 2 adds one to
                    // each; each arrow's type comes from NextRandom(4) and its positionY starts at
                    // 0.
                    switch (Game1.NextRandom(3))
                    {
                        case 0:
                            leftList.Add(new arrow(Game1.NextRandom(4)));
                            break;
                        case 1:
                            rightList.Add(new arrow(Game1.NextRandom(4)));
                            break;
                        case 2:
                            leftList.Add(new arrow(Game1.NextRandom(4)));
                            rightList.Add(new arrow(Game1.NextRandom(4)));
                            break;
                    }
                }
            }
            else
            {
                beginDelay += gameTime.ElapsedGameTime.Milliseconds;
                if (beginDelay > 0)
                    started = true;
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        
        public override void Draw(GameTime gameTime)
        {
            
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            
            // Runs before the back buffer is cleared and outside this screen's batches;
            // ActorManager.tex is drawn at the end under the bloom effect.
            ActorManager.Draw(spriteBatch);


            ScreenManager.GraphicsDevice.Clear(Color.Black);

            // Items in this non-premultiplied batch draw in call order, so sky, background,
            // dancer, text and then arrows each land on top of the ones before.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteBatch.Draw(sky, Vector2.Zero, Color.White);
            spriteBatch.Draw(background, Vector2.Zero, Color.White);
            // The dancer is drawn at (320, 360) around the centre of its current frame and scaled
            // by 2.
            spriteBatch.Draw(a_rainDancer.texture, new Vector2(320, 360), a_rainDancer.getCurrentModuleRect(animFrame), Color.White, 0f, new Vector2(a_rainDancer.getModuleWidth() / 2, a_rainDancer.getModuleHeight() / 2), 2.0f, SpriteEffects.None, 0.0f);
            
            spriteBatch.DrawString(ScreenManager.Font, "" +  Score.levelScore, Vector2.Zero , Color.White);
            spriteBatch.DrawString(ScreenManager.Font, "" + streak, Vector2.UnitX * 300, Color.White);

            foreach(arrow a in leftList)
            {
                // Each arrow turns a quarter turn per type about its centre: type 0 is unrotated,
                // type 1 turns by pi/2 and type 3 by 3pi/2.
                if (!a.isIdle)
                    spriteBatch.Draw(t_arrow, new Vector2(PUMP_IT_MINI_GAME.LEFT_COLUMN, a.positionY), a_arrow.getCurrentModuleRect(fireAnimFrame), Color.White, (float)(Math.PI / 2 * a.type), new Vector2((a_arrow.getModuleWidth() / 2), (a_arrow.getModuleHeight() / 2)), 1f, SpriteEffects.None, 0.0f);
            }

            foreach(arrow a in rightList)
            {
                if (!a.isIdle)
                    spriteBatch.Draw(t_arrow, new Vector2(PUMP_IT_MINI_GAME.RIGHT_COLUMN, a.positionY), a_arrow.getCurrentModuleRect(fireAnimFrame), Color.White, (float)(Math.PI / 2 * a.type), new Vector2((a_arrow.getModuleWidth() / 2), (a_arrow.getModuleHeight() / 2)), 1f, SpriteEffects.None, 0.0f);
            }
            spriteBatch.End();

            // Additive batch for the fire: three sprites one module width apart on y 360 and two
            // on y 260, starting from x 960.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            spriteBatch.Draw(a_fire.texture, new Vector2(960, 360), a_fire.getCurrentModuleRect(fireAnimFrame), Color.White, 0f, new Vector2((a_fire.getModuleWidth() /2), (a_fire.getModuleHeight() /2)), 1f, SpriteEffects.None, 0.0f);
            spriteBatch.Draw(a_fire.texture, new Vector2(960 + a_fire.getModuleWidth(), 360), a_fire.getCurrentModuleRect(fireAnimFrame), Color.White, 0f, new Vector2((a_fire.getModuleWidth() / 2), (a_fire.getModuleHeight() / 2)), 1f, SpriteEffects.None, 0.0f);
            spriteBatch.Draw(a_fire.texture, new Vector2(960 + a_fire.getModuleWidth() * 2, 360), a_fire.getCurrentModuleRect(fireAnimFrame), Color.White, 0f, new Vector2((a_fire.getModuleWidth() / 2), (a_fire.getModuleHeight() / 2)), 1f, SpriteEffects.None, 0.0f);

            spriteBatch.Draw(a_fire.texture, new Vector2(960 + a_fire.getModuleWidth() / 2, 260), a_fire.getCurrentModuleRect(fireAnimFrame), Color.White, 0f, new Vector2((a_fire.getModuleWidth() / 2), (a_fire.getModuleHeight() / 2)), 1f, SpriteEffects.None, 0.0f);
            spriteBatch.Draw(a_fire.texture, new Vector2(960 + a_fire.getModuleWidth(), 260), a_fire.getCurrentModuleRect(fireAnimFrame), Color.White, 0f, new Vector2((a_fire.getModuleWidth() / 2), (a_fire.getModuleHeight() / 2)), 1f, SpriteEffects.None, 0.0f);

            

            // Each pass of the bloom technique draws ActorManager.tex across the screen from the
            // origin.
            foreach (EffectPass pass in bloomEffect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // Parameters are set after pass.Apply. With Deferred sorting, the sprite is only
                // submitted at spriteBatch.End.
                bloomEffect.Parameters["mag"].SetValue(0.002f);
                bloomEffect.Parameters["hirange"].SetValue(true);
                spriteBatch.Draw((Texture2D)ActorManager.tex, Vector2.Zero, Color.White);
            }

            
            
            
            
            spriteBatch.End();


            base.Draw(gameTime);
        }


        #endregion

    }
}
