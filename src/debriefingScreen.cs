/*
 * A popup results screen shown after a level, with win or lose music started on construction.
 * LoadContent builds a backdrop of drifting clouds. Draw counts five tallies up toward the Score
 * values, one step per frame, and lays them out as a label column and a value column. On a win,
 * input first skips the count-up, then shows any queued unlock screens, then exits to the next
 * level. On a loss it exits to the menu.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace QuabeNix
{
    class debriefingScreen : GameScreen
    {
        Texture2D background, front;
        bool win;
        /// <summary>
        /// cloud holds the three textures; clouds holds the 25 scrolling instances drawn from them.
        /// </summary>
        Texture2D[] cloud = new Texture2D[3];
        List<Scroller> clouds = new List<Scroller>();
        /// <summary>
        /// Displayed values by index: level score, max cascades, dino deaths, humans spawned and
        /// elapsed seconds.
        /// </summary>
        int[] counter = new int[5];
        public debriefingScreen(bool success)
        {
            IsPopup = true;
            win = success;
            if (win)
            {
                MusicManager.playMusic("win", true);
            }
            else
            { MusicManager.playMusic("lose", true); }
        }
        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            background = content.Load<Texture2D>("screens/debriefing/debriefing");
            front = content.Load<Texture2D>("screens/debriefing/debriefingfront");

            for (int i = 0; i < cloud.Length ; i++)
                cloud[i] = content.Load<Texture2D>("screens/debriefing/cloud" +(i+1));

            // Clouds start at a random x across twice the 1280 width and a random y up to 360,
            // with a random texture. Each moves left with a velocity of one third times
            // NextRandom(4)+1.
            for (int i = 0; i < 25; i++)
                clouds.Add(new Scroller(new Vector2(Game1.NextRandom(2560), Game1.NextRandom(360)), -Vector2.UnitX / 3 * (Game1.NextRandom(4) + 1), new Animation(1,1,1,1, cloud[Game1.NextRandom(cloud.Length)])));
            
            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            foreach (Scroller s in clouds) { s.update(gameTime.ElapsedGameTime.Milliseconds); }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;

            // Counters advance inside Draw, so the count-up speed follows the frame rate. The
            // score rises by 5 while more than 5 short, then by 1, with a tick sound each step: a
            // score of 23 shows 5, 10, 15, 20, 21, 22, 23.
            if (counter[0] < Score.levelScore-5)
            {
                MusicManager.Play("SFX_Numbers");
                counter[0] += 5;
            }
            else if (counter[0] < Score.levelScore) { MusicManager.Play("SFX_Numbers"); counter[0]++; }
            if (counter[1] < Score.maxCascades) counter[1]++;
            if (counter[2] < Score.getTotalDinoDeath()) counter[2]++;
            if (counter[3] < Score.getTotalHumansSpawned()) counter[3] ++;
            // Score.time is divided by 1000, so counter[4] counts whole seconds.
            if (counter[4] < Score.time/1000) counter[4]+= 1;
                

            
            // Layering order: background, clouds, then the front image over them, then the text.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(background, Vector2.Zero, Color.White);
            foreach (Scroller s in clouds) { spriteBatch.Draw(s.Anim.texture, s.Position , Color.White); }
            spriteBatch.Draw(front, Vector2.Zero, Color.White);
            // The title is centered on a 1280-wide screen at y 140. The MeasureString("HOLA").Y *
            // 0 term adds nothing, the same as row 0 of the table below.
            spriteBatch.DrawString(ScreenManager.Font, (win ? "SUCCESS!" : "FAILURE!"), new Vector2(1280 / 2 - ScreenManager.Font.MeasureString(win ? "SUCCESS!" : "FAILURE!").X / 2, 140 + ScreenManager.Font.MeasureString("HOLA").Y * 0), new Color(120, 0, 0), 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0f);



            // Each row draws its label right-aligned to x 760 at 0.8 scale and its value starting
            // at x 770. Rows are spaced by 0.8 times the font's line height.
            spriteBatch.DrawString(ScreenManager.Font, TEXT.DEBRIEFING[0], new Vector2(760 - 0.8f * ScreenManager.Font.MeasureString(TEXT.DEBRIEFING[0]).X, 200+ 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 0), new Color(120, 0, 0), 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(ScreenManager.Font, counter[0] + "", new Vector2(770, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 0), new Color(120, 0, 0), 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);

            spriteBatch.DrawString(ScreenManager.Font, TEXT.DEBRIEFING[1], new Vector2(760 - 0.8f * ScreenManager.Font.MeasureString(TEXT.DEBRIEFING[1]).X, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 1), new Color(120, 0, 0), 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(ScreenManager.Font, counter[1] + "", new Vector2(770, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 1), new Color(120, 0, 0), 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);

            spriteBatch.DrawString(ScreenManager.Font, TEXT.DEBRIEFING[2], new Vector2(760 - 0.8f * ScreenManager.Font.MeasureString(TEXT.DEBRIEFING[2]).X, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 2), new Color(120, 0, 0), 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(ScreenManager.Font, counter[2] + "", new Vector2(770, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 2), new Color(120, 0, 0), 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);

            spriteBatch.DrawString(ScreenManager.Font, TEXT.DEBRIEFING[3], new Vector2(760 - 0.8f * ScreenManager.Font.MeasureString(TEXT.DEBRIEFING[3]).X, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 3), new Color(120, 0, 0), 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(ScreenManager.Font, counter[3] + "", new Vector2(770, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 3), new Color(120, 0, 0), 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);

            spriteBatch.DrawString(ScreenManager.Font, TEXT.DEBRIEFING[4], new Vector2(760 - 0.8f * ScreenManager.Font.MeasureString(TEXT.DEBRIEFING[4]).X, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 4), new Color(120, 0, 0), 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);
            // Seconds render as m:ss with a zero pad; for example, 125 becomes 2:05.
            spriteBatch.DrawString(ScreenManager.Font, (counter[4] / 60) + ":" + ((counter[4] % 60) < 10 ? "0" : "") + (counter[4] % 60), new Vector2(770, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 4), new Color(120, 0, 0), 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);

            Drawing.drawSoftKey(spriteBatch, "OK", true);
       
            spriteBatch.End();
            base.Draw(gameTime);

        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;
            // Back, A or Start all confirm, and playerIndex comes from whichever test matched
            // first.
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out playerIndex) || input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex) || input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out playerIndex))
            {
                if (win)
                {
                    // Only counter[0] decides whether the count-up is still running. If it
                    // differs, every counter jumps to its final value and the press is used up.
                    if (counter[0] != Score.levelScore) { counter[0] = Score.levelScore;
                    counter[1] = Score.maxCascades;
                    counter[2] = Score.getTotalDinoDeath();
                    counter[3] = Score.getTotalHumansSpawned();
                    counter[4] = (int)(Score.time/1000);
                    } else
                    {
                        // Queued unlock screens are all added at once and the list is emptied, so
                        // the following press reaches the exit branch.
                        if (ScreenManager.unlockedThings.Count > 0) { foreach (GameScreen gs in ScreenManager.unlockedThings) ScreenManager.AddScreen(gs, ControllingPlayer); ScreenManager.unlockedThings.Clear(); }
                        else
                        {
                            ExitScreen();
                            Score.nextLevel(playerIndex);
                        }
                    }
                }
                else {ExitScreen(); MusicManager.playMusic("menu", true); }
                
            }
            base.HandleInput(input);
        }
    }
    
}
