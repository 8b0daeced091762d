/*
 * Pop-up victory screen shown when a campaign is finished. Clouds drift over a debriefing backdrop
 * and random explosions rise behind a foreground layer. The last human unit loops its attack
 * animation under a centred message, joined past level 50 by the last dino. Update advances the
 * cloud scrollers, a shared animation frame counter and an explosion countdown, and Draw reads
 * these along with ActorManager's particles. HandleInput waits for Back, A or Start. If the dino
 * campaign was won, it raises the difficulty and grants trophies. It shows any queued unlock
 * screens first, and moves on to the next level only on a later press.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;




namespace QuabeNix
{
    class congratulationScreen : GameScreen
    {
         /// <summary>
         /// Three cloud textures, loaded as cloud1 to cloud3; each scroller below picks one at
         /// random.
         /// </summary>
         Texture2D[] cloud = new Texture2D[3];
         List<Scroller> clouds = new List<Scroller>();
         int animframe = 0;
         int animTimer = 0;
         Texture2D human;
         Texture2D dino;
         Animation a_human;
         Animation a_dino;
         Texture2D background;
         Texture2D front;
         /// <summary>
         /// Counts down in milliseconds. The first explosion comes after 2000 ms, and each later
         /// one comes 1000 ms after the one before.
         /// </summary>
         int explosiontimer = 2000;
         int[] counter = new int[5];
         bool win;

        public congratulationScreen()
        {
           IsPopup = true;
           MusicManager.playMusic("win", true);
        }


        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            
            background = content.Load<Texture2D>("screens/debriefing/debriefing");
            front = content.Load<Texture2D>("screens/debriefing/debriefingfront");
            for (int i = 0; i < cloud.Length; i++)
            {
                cloud[i] = content.Load<Texture2D>("screens/debriefing/cloud"+(i+1));
            }
            for (int i = 0; i < 25;i++ )
			{
                // 25 clouds start at a random x up to 2560, which is two screen widths, so some
                // begin off screen to the right, and at a random y in the top 360 pixels. Each
                // drifts left at a random multiple of one third.
                clouds.Add(new Scroller(new Vector2(Game1.NextRandom(2560), Game1.NextRandom(360)), -Vector2.UnitX/3f*(Game1.NextRandom(4)+1), new Animation(1,1,1,1, cloud[Game1.NextRandom(cloud.Length)])));
			}
            human = content.Load<Texture2D>("H18attack");
            // Row 17 is the last of the 18 unit types, matching the H18attack and dino18attack
            // textures.
            a_human = new Animation(ANIMATION.HUMAN_ATTACK_ANIM[17, 0], ANIMATION.HUMAN_ATTACK_ANIM[17, 1], ANIMATION.HUMAN_ATTACK_ANIM[17, 2], ANIMATION.HUMAN_ATTACK_ANIM[17, 3], human);
            dino = content.Load<Texture2D>("dino18attack");
            a_dino = new Animation(ANIMATION.DINO_ATTACK_ANIM[17, 0], ANIMATION.DINO_ATTACK_ANIM[17, 1], ANIMATION.DINO_ATTACK_ANIM[17, 2], ANIMATION.DINO_ATTACK_ANIM[17, 3], dino);

            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            foreach (Scroller cloud in clouds)
            {
                cloud.update(gameTime.ElapsedGameTime.Milliseconds);
            }

            explosiontimer -= gameTime.ElapsedGameTime.Milliseconds;
            animTimer += gameTime.ElapsedGameTime.Milliseconds;
            // The frame advances once more than 30 ms has built up. Resetting to 0 drops the
            // excess, so with 16 ms updates the count goes 16, then 32, which is above 30, and the
            // frame steps every second update.
            if (animTimer > 30)
            {
                animTimer = 0;
                animframe +=1 ;
            }
            if (explosiontimer < 0)
            {
                explosiontimer = 1000;
                // Spawns an explosion at a random point across the screen width in the upper half,
                // with an upward velocity, since negative y points up on screen.
                ActorManager.explosion(new Vector2(Game1.NextRandom(1280), Game1.NextRandom(360)), new Vector2(0,-100), 100, 5);
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0,
                                                    viewport.Width,
                                                    viewport.Height);

            byte fade = TransitionAlpha;
            // Three batches set the layering: backdrop and clouds first, additive particles next,
            // then the front image, text and units, which cover the explosions.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(background, Vector2.Zero, Color.White);
            foreach (Scroller cloud in clouds)
            {
                spriteBatch.Draw(cloud.Anim.texture, cloud.Position, Color.White);
            }
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            foreach(Particle p in ActorManager.particles)
            {
                if (!p.IsIdle)
                {
                    spriteBatch.Draw(Game1.particle, p.Position, new Rectangle(0, 0, Game1.particle.Width, Game1.particle.Height), p.color, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
                }
            }
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(front, Vector2.Zero, Color.White);
            // The x position centres the text: 640 minus half its measured width, and the width is
            // scaled by 1.5 to match the drawn scale.
            spriteBatch.DrawString(ScreenManager.Font, "SUCCESS!", new Vector2(640 - ScreenManager.Font.MeasureString("SUCCESS!").X*1.5f / 2, 140+ScreenManager.Font.MeasureString("HOLA").Y*0), new Color(120, 0, 0), 0, Vector2.Zero, 1.5f, SpriteEffects.None, 0);
            // Below level 50 the human campaign message is chosen, otherwise the dino one. The
            // same test is written twice, once for the text and once to measure it.
            spriteBatch.DrawString(ScreenManager.Font, Score.level < 50 ? TEXT.DONE_HUMANS : TEXT.DONE_DINOS, new Vector2(640 - ScreenManager.Font.MeasureString(Score.level < 50 ? TEXT.DONE_HUMANS : TEXT.DONE_DINOS).X / 2, 200 + ScreenManager.Font.MeasureString("HOLA").Y), new Color(120, 0, 0), 0, Vector2.Zero, 1, SpriteEffects.None, 0);
            // animframe modulo the frame count loops the attack animation. The origin is the
            // frame's bottom centre, so at 1.5× scale the unit's feet rest on y = 666.
            spriteBatch.Draw(human, new Vector2(320, 666), a_human.getCurrentModuleRect(animframe%a_human.count), Color.White, 0, new Vector2(a_human.getModuleWidth()/2, a_human.getModuleHeight()), 1.5f, SpriteEffects.None, 0);
            if (Score.level > 50)
            {
                spriteBatch.Draw(dino, new Vector2(960, 666), a_dino.getCurrentModuleRect(animframe % a_dino.count), Color.White, 0, new Vector2(a_dino.getModuleWidth() / 2, a_dino.getModuleHeight()), 1.5f, SpriteEffects.None, 0);
            }
            // The OK soft key is drawn only while the screen manager's focus screen is this
            // screen.
            if(ScreenManager.focusScreen == this)
                Drawing.drawSoftKey(spriteBatch, "OK", true);
            spriteBatch.End();
            base.Draw(gameTime);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex player;
            // The ORs short-circuit, so player is the one whose press matched first.
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out player) || input.IsNewButtonPress(Buttons.A, ControllingPlayer, out player) || input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out player))
            {
                // Winning past level 50 resets play to the start of the human campaign and raises
                // the difficulty. Trophy 12 and trophy 1 are granted once each, guarded by their
                // flags, and trophy 13 only when the difficulty has just become 2. Progress is
                // then saved. Because level is set to 0 here, a later press skips this block.
                if(Score.level >50)
                {
                    Score.level = 0;
                    Score.normalLevelCounter = 0;
                    PuyoScreen.PLAY_AS_DINOS = false;
                    Score.difficulty++;
                    if (!Score.Achievement[12])
                    {
                        Score.Achievement[12] = true;
                        Game1.screenManager.unlockedThings.Add(new newAchievementScreen(12));
                    }
                    if (Score.difficulty == 2 && !Score.Achievement[13])
                    {
                        Score.Achievement[13] = true;
                        Game1.screenManager.unlockedThings.Add(new newAchievementScreen(13));
                    }
                    if (!Score.Achievement[1])
                    {
                        Score.Achievement[1] = true;
                        Game1.screenManager.unlockedThings.Add(new newAchievementScreen(1));
                    }
                    Game1.SaveHighScores();
                }
                // For example, on the first press any queued unlock screens are pushed and the
                // list is cleared, but this screen stays. On the next press the list is empty, so
                // actors are cleared, the level advances for the pressing player, and the screen
                // exits.
                if (ScreenManager.unlockedThings.Count > 0)
                {
                    foreach (GameScreen item in ScreenManager.unlockedThings)
                    {
                        ScreenManager.AddScreen(item,ControllingPlayer);
                    }
                    ScreenManager.unlockedThings.Clear();
                }
                else
                {
                    ActorManager.clearAll();

                    Score.nextLevel(player);
                    ExitScreen();
                }

            }
            base.HandleInput(input);
        }

    }
}
