/*
 * Shows the end-of-level popup with win or lose music, a backdrop and 25 clouds drifting left.
 * Each Draw call steps five counters toward the current Score values and prints them beside the
 * TEXT.DEBRIEFING labels. After a loss, the first press of Back, A or Start exits to menu music.
 * After a win, the first press fills in the counters, and the next press either opens queued
 * unlock screens or exits and advances to the next level.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace QuabeNix
{
    //Dino Debriefing Screen
    class dinoDebriefingScreen : GameScreen
    {
        private Texture2D background;
        private Texture2D front;
        bool win;
        public dinoDebriefingScreen(bool success)
        {
            IsPopup = true;
            win = success;
            if (win)
                MusicManager.playMusic("win", true);
            else MusicManager.playMusic("lose", true);

        }
        /// <summary>
        /// These three textures are loaded as cloud1 to cloud3 and picked at random for each cloud.
        /// </summary>
        Texture2D[] cloud = new Texture2D[3];
        List<Scroller> clouds = new List<Scroller>();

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
            for (int i = 0; i < 25; i++)
            {
                // Clouds start anywhere in a 2560-wide strip in the top 360 pixels. Their leftward
                // speed is a third times (draw + 1), so a draw of 2 gives a speed of 1.
                clouds.Add(new Scroller(new Vector2(Game1.NextRandom(2560), Game1.NextRandom(360)),-Vector2.UnitX/3 *(Game1.NextRandom(4)+1), new Animation(1, 1, 1, 1, cloud[Game1.NextRandom(cloud.Length)])));
            }
            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Clouds move by elapsed milliseconds, but the counters only advance when Draw is
            // called.
            foreach (Scroller c in clouds) c.update(gameTime.ElapsedGameTime.Milliseconds);
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        /// <summary>
        /// The counters hold, in order: score, max cascades, dino deaths, humans spawned and whole
        /// seconds.
        /// </summary>
        int[] counter = new int[5];
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sb = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            byte fade = (byte)(TransitionAlpha);
            // The score counts up by 5 while it is more than 5 behind, then by 1, playing a sound
            // each step. For a score of 12, it goes 0, 5, 10, 11, 12.
            if (counter[0] < Score.levelScore - 5)
            {
                MusicManager.Play("SFX_Numbers");
                counter[0] += 5;
            }
            else if (counter[0] < Score.levelScore)
            {
                MusicManager.Play("SFX_Numbers");
                counter[0]++;
            }
            if (counter[1] < Score.maxCascades) counter[1]++;


            if (counter[2] < Score.getTotalDinoDeath()) counter[2]++;
            if (counter[3] < Score.getTotalHumansSpawned()) counter[3]++;

            // Score.time is truncated to an int and then divided by 1000, so 83500 becomes 83
            // seconds.
            if (counter[4] < (int)Score.time / 1000) counter[4]++;
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            sb.Draw(background, Vector2.Zero, Color.White);
            foreach (Scroller c in clouds)
                sb.Draw(c.Anim.texture, c.Position, Color.White);
            sb.Draw(front, Vector2.Zero, Color.White);
            // The title is centred on x = 640. Rows below sit at y = 200 + 0.8 × line height ×
            // row, with a sample string's height used as the line height.
            sb.DrawString(ScreenManager.Font, win? "SUCCESS!" : "FAILURE!", new Vector2(640 - ScreenManager.Font.MeasureString(win ? "SUCCESS!" : "FAILURE!").X / 2, 140 + ScreenManager.Font.MeasureString("HOLA").Y * 0), new Color((byte)120, (byte)0, (byte)0));
            // Labels are drawn at scale 0.8 and offset by 0.8 of their measured width, so they end
            // at x = 760. The values start at x = 770.
            sb.DrawString(ScreenManager.Font, TEXT.DEBRIEFING[0], new Vector2(760 - 0.8f * ScreenManager.Font.MeasureString(TEXT.DEBRIEFING[0]).X, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 0), new Color((byte)120, (byte)0, (byte)0), 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            sb.DrawString(ScreenManager.Font, "" + counter[0], new Vector2(770, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 0), new Color((byte)120, (byte)0, (byte)0), 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            sb.DrawString(ScreenManager.Font, TEXT.DEBRIEFING[1], new Vector2(760 - 0.8f * ScreenManager.Font.MeasureString(TEXT.DEBRIEFING[1]).X, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 1), new Color((byte)120, (byte)0, (byte)0), 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            sb.DrawString(ScreenManager.Font, "" + counter[1], new Vector2(770, 200+0.8f*ScreenManager.Font.MeasureString("HOLA").Y*1), new Color((byte)120,(byte)0,(byte)0),0,Vector2.Zero,0.8f,SpriteEffects.None,0);
            sb.DrawString(ScreenManager.Font, TEXT.DEBRIEFING[2], new Vector2(760 - 0.8f * ScreenManager.Font.MeasureString(TEXT.DEBRIEFING[2]).X, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 2), new Color((byte)120, (byte)0, (byte)0), 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            sb.DrawString(ScreenManager.Font, "" + counter[2], new Vector2(770, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 2), new Color((byte)120, (byte)0, (byte)0), 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            sb.DrawString(ScreenManager.Font, TEXT.DEBRIEFING[3], new Vector2(760 - 0.8f * ScreenManager.Font.MeasureString(TEXT.DEBRIEFING[3]).X, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 3), new Color((byte)120, (byte)0, (byte)0), 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            sb.DrawString(ScreenManager.Font, "" + counter[3], new Vector2(770, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 3), new Color((byte)120, (byte)0, (byte)0), 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            sb.DrawString(ScreenManager.Font, TEXT.DEBRIEFING[4], new Vector2(760 - 0.8f * ScreenManager.Font.MeasureString(TEXT.DEBRIEFING[4]).X, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 4), new Color((byte)120, (byte)0, (byte)0), 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            // Seconds are shown as m:ss, so 83 becomes 1:23 and 65 becomes 1:05.
            sb.DrawString(ScreenManager.Font, counter[4] / 60 + ":" + (counter[4] % 60 < 10 ? "0" : "") + counter[4] % 60, new Vector2(770, 200 + 0.8f * ScreenManager.Font.MeasureString("HOLA").Y * 4), new Color((byte)120, (byte)0, (byte)0), 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);

            Drawing.drawSoftKey(sb, "OK", true);
            sb.End();
            base.Draw(gameTime);
        }
        public override void HandleInput(InputState input)
        {
            PlayerIndex player;
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out player) || input.IsNewButtonPress(Buttons.A, ControllingPlayer, out player) || input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out player))
            {
                if (win)
                {
                    // Only the score counter is checked. Once it has caught up, a press moves on
                    // even if the other counters are still counting.
                    if (counter[0] != Score.levelScore)
                    {
                        counter[0] = Score.levelScore;
                        counter[1] = Score.maxCascades;
                        counter[2] = Score.getTotalDinoDeath();
                        counter[3] = Score.getTotalHumansSpawned();
                        counter[4] = (int)Score.time / 1000;
                    }
                    else
                    {
                        if (ScreenManager.unlockedThings.Count > 0)
                        {
                            // All queued unlock screens are added together and the list is
                            // cleared, so the next press reaches the exit branch.
                            foreach (GameScreen i in ScreenManager.unlockedThings) ScreenManager.AddScreen(i, ControllingPlayer);
                            ScreenManager.unlockedThings.Clear();
                        }
                        else
                        {
                            ExitScreen();
                            // The player passed on is the one the button check reported.
                            Score.nextLevel(player);
                        }
                    }
                }
                else
                {
                    // After a loss, the screen exits on the first press without filling in the
                    // counters.
                    ExitScreen();
                MusicManager.playMusic("menu", true);
                }
            }
            // The base handler runs on every call, whatever was pressed.
            base.HandleInput(input);
        }


    }
}
