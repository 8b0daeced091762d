/*
 * Runs a two-player selection screen where a human-side controller and a dino-side controller each
 * move a cursor over a grid of Score.maxColors portraits and toggle portraits on and off. The
 * selection flags, counters and index lists are static, so they outlive any one instance:
 * HandleInput changes them, Draw renders from them, and Update only advances animation values.
 * Once both sides hold a full set and each has pressed Start, the chosen indices are copied into
 * the static lists and a PuyoScreen is added with them. With fewer than eight colors, Initialize
 * skips the choice and passes every index to both sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace QuabeNix
{
    class VsUnitSelectScreen : GameScreen
    {
        #region variables
        /// <summary>
        /// Static, so each hand-off clears and refills these same list objects rather than
        /// allocating new ones, and PuyoScreen is given references to them.
        /// </summary>
        private static List<int> humansToUse = new List<int>();
        private static List<int> dinosToUse = new List<int>();
        private Vector2 fichasOffset = new Vector2(100, 100);
        private Vector2 dinoFichasOffset = new Vector2(986, 90);
        /// <summary>
        /// One flag per possible portrait index, 18 slots to match the 3-by-6 grid Draw lays out;
        /// the cursor only reaches indices below Score.maxColors, and the list-building loops scan
        /// all 18.
        /// </summary>
        private static bool[] humanSelected = new bool[18];
        private static bool[] dinoSelected = new bool[18];
        /// <summary>
        /// q gathers elapsed milliseconds in Update and drives the pulsing scale of selected
        /// portraits; rot gathers a fixed step per update and rotates the background.
        /// </summary>
        private float q;
        private float rot;
        /// <summary>
        /// Cursor indices counted three per row, matching index = filas * 3 + cols in Draw.
        /// </summary>
        int curHuman = 0;
        int frame = 0;
        int curDino = 0;
        /// <summary>
        /// Count of true entries in humanSelected and dinoSelected, kept in step by the A toggles
        /// and compared against Math.Min(8, Score.maxColors) before Start is accepted.
        /// </summary>
        private static int selectedUnits = 0;
        private static int selectedDinos = 0;
        int Level;
        Texture2D fichas;
        Texture2D fondo;
        Texture2D dinoFichas;
        Texture2D ficha;
        Animation caras;
        Animation dinoCaras;
        Animation a_ficha;
        /// <summary>
        /// Set when a side presses Start with full selections; the switch to PuyoScreen needs both,
        /// and B or X clears its own side's flag before it can exit.
        /// </summary>
        bool humanDecided = false;
        bool dinoDecided = false;
        /// <summary>
        /// Resets the human-side flags and counter; because these are static, the reset also
        /// applies to any later VsUnitSelectScreen.
        /// </summary>
        public static void clear()
        {
            for (int i = 0; i < humanSelected.Length; i++)
            {
                humanSelected[i] = false;
            }
            selectedUnits = 0;
        }
        #endregion
        #region initialization
        /// <summary>
        /// Stores which controller drives each side; HandleInput reads them separately, and Dino is
        /// the one passed on to PuyoScreen.
        /// </summary>
        public VsUnitSelectScreen(PlayerIndex human, PlayerIndex dino, int level)
        {
            Level = level;
            this.Human = human;
            this.Dino = dino;
        }
        public override void Initialize()
        {
            // With fewer than eight colors every index goes to both sides; for example maxColors 5
            // gives both lists {0, 1, 2, 3, 4}, and the screen exits straight after adding
            // PuyoScreen.
            if (Score.maxColors < 8)
            {
                humansToUse.Clear();
                dinosToUse.Clear();
                for (int i = 0; i < Score.maxColors; i++)
                {
                    humansToUse.Add(i);
                    dinosToUse.Add(i);
                }
                this.ScreenManager.AddScreen(new PuyoScreen(this.Dino, humansToUse, dinosToUse, Level), ControllingPlayer);
                this.ExitScreen();
            }
            base.Initialize();
        }
        public override void LoadContent()
        {
            // Creates the ContentManager only when absent, so a screen that loads again reuses the
            // existing one.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            ficha = content.Load<Texture2D>("ficha");
            a_ficha = new Animation(9, 7, 60, 30, ficha);
            fichas = content.Load<Texture2D>("screens/unit select/fichas");
            caras = new Animation(6, 3, 18, 30, fichas);
            fondo = content.Load<Texture2D>("screens/race select/back");
            dinoFichas = content.Load<Texture2D>("screens/unit select/fichas dinos");
            dinoCaras = new Animation(6, 3, 18, 30, dinoFichas);
            doneLoading = true;
            base.LoadContent();
        }
        #endregion
        #region input
        //player that pressed the button
        PlayerIndex pi;
        private PlayerIndex Human;
        private PlayerIndex Dino;
        /// <summary>
        /// Handles the human controller first, then the dino controller, each in the same order:
        /// back, movement, wrap, toggle, confirm. Either side's Start can complete the pair, so the
        /// list building and screen switch appear in both halves.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            //human controls

            if (input.IsNewButtonPress(Buttons.B, Human, out pi) || input.IsNewButtonPress(Buttons.X, Human, out pi))
            {
                // Back first undoes this side's confirmation; only when neither side has confirmed
                // does it leave the screen.
                if (humanDecided)
                {
                    humanDecided = false;
                }
                else if (!dinoDecided)
                    ExitScreen();
            }
            // Down and up step by 3 because the grid is three wide, and IsRepeatingDirectional
            // lets a held direction repeat. Several branches can fire in one call, and their steps
            // add up before the wrap below.
            if (input.IsNewButtonPress(Buttons.DPadDown, Human, out pi) || input.isNewDirectional(DIRECTION.DOWN, Human, out pi) || input.IsRepeatingDirectional(DIRECTION.DOWN, Human, out pi))
            {
                curHuman += 3;
                MusicManager.Play("SFX_move_left");
            }
            if (input.IsNewButtonPress(Buttons.DPadUp, Human, out pi) || input.isNewDirectional(DIRECTION.UP, Human, out pi) || input.IsRepeatingDirectional(DIRECTION.UP, Human, out pi))
            {
                curHuman -= 3;
                MusicManager.Play("SFX_move_right");
            }
            if (input.IsNewButtonPress(Buttons.DPadRight, Human, out pi) || input.isNewDirectional(DIRECTION.RIGHT, Human, out pi) || input.IsRepeatingDirectional(DIRECTION.RIGHT, Human, out pi))
            {
                curHuman += 1;
                MusicManager.Play("SFX_move_right");
            }
            if (input.IsNewButtonPress(Buttons.DPadLeft, Human, out pi) || input.isNewDirectional(DIRECTION.LEFT, Human, out pi) || input.IsRepeatingDirectional(DIRECTION.LEFT, Human, out pi))
            {
                curHuman -= 1;
                MusicManager.Play("SFX_move_left");
            }
            // Wraps by one period of Score.maxColors. With maxColors 12, curHuman 10 plus 3 gives
            // 13, which becomes 1; curHuman 1 minus 3 gives -2, which becomes 10.
            if (curHuman > Score.maxColors - 1)
            {
                curHuman -= Score.maxColors;
            }
            if (curHuman < 0)
            {
                curHuman += Score.maxColors;
            }
            // Pressing A on a chosen portrait unselects it, while a new pick is refused once the
            // count reaches the cap, so toggling alone never pushes selectedUnits past Math.Min(8,
            // Score.maxColors).
            if (input.IsNewButtonPress(Buttons.A, Human, out pi) && curHuman < Score.maxColors)
            {
                MusicManager.Play("Menu_change");
                if (humanSelected[curHuman])
                {
                    humanSelected[curHuman] = false;
                    selectedUnits--;
                }
                else
                {
                    if (selectedUnits < Math.Min(8,Score.maxColors))
                    {
                        humanSelected[curHuman] = true;
                        selectedUnits++;
                    }
                }
            }
            // Start from the human controller counts only when both sides already hold a full set,
            // so neither side can confirm while the other is still choosing.
            if (input.IsNewButtonPress(Buttons.Start, Human, out pi) && selectedUnits == Math.Min(8,Score.maxColors) && selectedDinos == Math.Min(8,Score.maxColors))
            {
                humanDecided = true;
                // True here exactly when the dino side confirmed earlier; otherwise this side
                // waits with humanDecided set.
                if (dinoDecided && humanDecided)
                {
                    humansToUse.Clear();
                    dinosToUse.Clear();
                    // Scanning the flags in index order makes each list ascending whatever the
                    // picking order; choosing 7 and then 2 yields {2, 7}.
                    for (int i = 0; i < 18; i++)
                    {
                        if (humanSelected[i])
                        {
                            humansToUse.Add(i);
                        }
                    }
                    for (int i = 0; i < 18; i++)
                    {
                        if (dinoSelected[i])
                        {
                            dinosToUse.Add(i);
                        }
                    }
                    ExitScreen();
                    this.ScreenManager.AddScreen(new PuyoScreen(this.Dino, humansToUse, dinosToUse, Level), ControllingPlayer);
                }
            }
            ////dino controls
            if (input.IsNewButtonPress(Buttons.B, Dino, out pi) || input.IsNewButtonPress(Buttons.X, Dino, out pi))
            {
                // Mirrors the human back logic: undo the dino confirmation first, otherwise exit
                // only when the human side has not confirmed.
                if (dinoDecided)
                {
                    dinoDecided = false;
                }
                else if (!humanDecided)
                    ExitScreen();
            }
            if (input.IsNewButtonPress(Buttons.DPadDown, Dino, out pi) || input.isNewDirectional(DIRECTION.DOWN, Dino, out pi) || input.IsRepeatingDirectional(DIRECTION.DOWN, Dino, out pi))
            {
                curDino += 3;
                MusicManager.Play("SFX_move_left");
            }
            if (input.IsNewButtonPress(Buttons.DPadUp, Dino, out pi) || input.isNewDirectional(DIRECTION.UP, Dino, out pi) || input.IsRepeatingDirectional(DIRECTION.UP, Dino, out pi))
            {
                curDino -= 3;
                MusicManager.Play("SFX_move_right");
            }
            if (input.IsNewButtonPress(Buttons.DPadRight, Dino, out pi) || input.isNewDirectional(DIRECTION.RIGHT, Dino, out pi) || input.IsRepeatingDirectional(DIRECTION.RIGHT, Dino, out pi))
            {
                curDino += 1;
                MusicManager.Play("SFX_move_right");
            }
            if (input.IsNewButtonPress(Buttons.DPadLeft, Dino, out pi) || input.isNewDirectional(DIRECTION.LEFT, Dino, out pi) || input.IsRepeatingDirectional(DIRECTION.LEFT, Dino, out pi))
            {
                curDino -= 1;
                MusicManager.Play("SFX_move_left");
            }
            if (curDino > Score.maxColors - 1)
            {
                curDino -= Score.maxColors;
            }
            if (curDino < 0)
            {
                curDino += Score.maxColors;
            }
            // Toggles the portrait under the dino cursor and keeps selectedDinos equal to the
            // number of set dino flags.
            if (input.IsNewButtonPress(Buttons.A, Dino, out pi) && curDino < Score.maxColors)
            {
                MusicManager.Play("Menu_change");
                if (dinoSelected[curDino])
                {
                    dinoSelected[curDino] = false;
                    selectedDinos--;
                }
                else
                {
                    if (selectedDinos < 8)
                    {
                        dinoSelected[curDino] = true;
                        selectedDinos++;
                    }
                }
            }
            // Same rule as the human Start branch, so whichever side confirms second triggers the
            // hand-off.
            if (input.IsNewButtonPress(Buttons.Start, Dino, out pi) && selectedUnits == Math.Min(8, Score.maxColors) && selectedDinos == Math.Min(8, Score.maxColors))
            {
                dinoDecided = true;
                if (dinoDecided && humanDecided)
                {
                    humansToUse.Clear();
                    dinosToUse.Clear();
                    for (int i = 0; i < 18; i++)
                    {
                        if (humanSelected[i])
                        {
                            humansToUse.Add(i);
                        }
                    }
                    for (int i = 0; i < 18; i++)
                    {
                        if (dinoSelected[i])
                        {
                            dinosToUse.Add(i);
                        }
                    }
                    ExitScreen();
                    this.ScreenManager.AddScreen(new PuyoScreen(this.Dino, humansToUse, dinosToUse, Level), ControllingPlayer);
                }
            }
            base.HandleInput(input);
        }
        #endregion
        #region draw
        /// <summary>
        /// Draws in one deferred, non-premultiplied batch: background, title, human grid, both stat
        /// panels, dino grid, preview tiles, then each side's remaining count or prompt.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // Drawn around its own center at screen point (640, 360), scaled 2.7 and rotated by
            // rot, so it turns as Update advances rot.
            spriteBatch.Draw(fondo, new Vector2(640, 360), new Rectangle(0, 0, fondo.Width, fondo.Height), Color.White, rot, new Vector2(fondo.Width / 2, fondo.Height / 2), 2.7f, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.Font, "CHOOSE YOUR TRIBE", new Vector2(660, 54) - ScreenManager.Font.MeasureString("CHOOSE YOUR TRIBE") / 2, Color.Yellow);
            // Spacing is a sixth of the sheet width across and a third of its height down, times
            // 0.75 to match the portraits' draw scale.
            for (int cols = 0; cols < 3; cols++)
            {
                for (int filas = 0; filas < 6; filas++)
                {
                    // break ends only this column; since the index grows with filas, the rest of
                    // the column is out of range too. With maxColors 10, column 0 draws 0, 3, 6,
                    // 9, column 1 draws 1, 4, 7 and column 2 draws 2, 5, 8.
                    if (filas*3+cols >= Score.maxColors)
                        break;
                    // The cursor portrait is full white and the rest gray 150; selected ones scale
                    // as 0.75 + cos(q / 100) / 15, swinging between about 0.683 and 0.817 over
                    // roughly 628 ms of q.
                    spriteBatch.Draw(caras.texture, fichasOffset + new Vector2(cols * fichas.Width / 6 * 0.75f, filas * (fichas.Height / 3 * 0.75f)), caras.getCurrentModuleRect(filas * 3 + cols), (filas * 3 + cols == curHuman) ? Color.White : new Color(150, 150, 150), 0, new Vector2(caras.getModuleWidth() / 2, caras.getModuleHeight() / 2), (humanSelected[filas * 3 + cols]) ? (0.75f + (float)Math.Cos(q / 100) / 15) : (0.75f), SpriteEffects.None, 0);
                }
            }
            //////human stats
            if (selectedUnits < 8 && curHuman < Score.maxColors)
            {
                // Each string's origin is half its measured size, so the text centers on x = 515
                // at 0.75 scale.
                spriteBatch.DrawString(ScreenManager.Font, "attack: " + STATS.HUMAN_ATTACK[curHuman], new Vector2(515, 540), Color.Yellow, 0, ScreenManager.Font.MeasureString("attack: " + STATS.HUMAN_ATTACK[curHuman]) / 2, 0.75f, SpriteEffects.None, 0);
                spriteBatch.DrawString(ScreenManager.Font, "lives: " + STATS.HUMAN_LIFE[curHuman], new Vector2(515, 590), Color.Yellow, 0, ScreenManager.Font.MeasureString("lives: " + STATS.HUMAN_LIFE[curHuman]) / 2, 0.75f, SpriteEffects.None, 0);
                spriteBatch.DrawString(ScreenManager.Font, "speed: " + STATS.HUMAN_SPEED[curHuman], new Vector2(515, 640), Color.Yellow, 0, ScreenManager.Font.MeasureString("speed: " + STATS.HUMAN_SPEED[curHuman]) / 2, 0.75f, SpriteEffects.None, 0);
            } 
            /////dino stats
            if (selectedDinos < 8 && curDino < Score.maxColors)
            {
                // Same layout centered on x = 765, indexing the dino stat tables with curDino.
                spriteBatch.DrawString(ScreenManager.Font, "attack: " + STATS.DINO_ATTACK[curDino], new Vector2(765, 540), Color.Yellow, 0, ScreenManager.Font.MeasureString("attack: " + STATS.DINO_ATTACK[curDino]) / 2, 0.75f, SpriteEffects.None, 0);
                spriteBatch.DrawString(ScreenManager.Font, "lives: " + STATS.DINO_LIFE[curDino], new Vector2(765, 590), Color.Yellow, 0, ScreenManager.Font.MeasureString("lives: " + STATS.DINO_LIFE[curDino]) / 2, 0.75f, SpriteEffects.None, 0);
                spriteBatch.DrawString(ScreenManager.Font, "speed: " + STATS.DINO_SPEED[curDino], new Vector2(765, 640), Color.Yellow, 0, ScreenManager.Font.MeasureString("speed: " + STATS.DINO_SPEED[curDino]) / 2, 0.75f, SpriteEffects.None, 0);

            }
            ///dino
            for (int cols = 0; cols < 3; cols++)
            {
                for (int filas = 0; filas < 6; filas++)
                {
                    if (filas * 3 + cols >= Score.maxColors)
                        break;
                    spriteBatch.Draw(dinoCaras.texture, dinoFichasOffset + new Vector2(cols * dinoFichas.Width / 6 * 0.75f, filas * (dinoFichas.Height / 3 * 0.75f)), dinoCaras.getCurrentModuleRect(filas * 3 + cols), (filas * 3 + cols == curDino) ? Color.White : new Color(150, 150, 150), 0, new Vector2(dinoCaras.getModuleWidth() / 2, dinoCaras.getModuleHeight() / 2), (dinoSelected[filas * 3 + cols]) ? (0.75f + (float)Math.Cos(q / 100) / 15) : (0.75f), SpriteEffects.None, 0);
                }
            }
            //minis
            if (selectedUnits < 8)
            {
                // Draws n = COLOR_BREAK_POINT[curHuman] + Score.difficulty tiles 50 pixels apart
                // from x = 515 - 25n; for n = 4 they sit at 415, 465, 515 and 565, tinted with the
                // cursor's color and all on the shared frame.
                for (int i = 0; i < COLORS.COLOR_BREAK_POINT[curHuman] + Score.difficulty; i++)
                {
                    spriteBatch.Draw(ficha, new Vector2(515 - 25 * (COLORS.COLOR_BREAK_POINT[curHuman] + Score.difficulty) + 50 * i, 410), a_ficha.getCurrentModuleRect(frame), COLORS.COLORLIST[curHuman]);
                }
            }
            if (selectedDinos < 8)
            {
                // Same row for the dino cursor around x = 765, using the dino break points and
                // colors.
                for (int i = 0; i < COLORS.DINO_COLOR_BREAK_POINT[curDino] + Score.difficulty; i++)
                {
                    spriteBatch.Draw(ficha, new Vector2(765 - 25 * (COLORS.DINO_COLOR_BREAK_POINT[curDino] + Score.difficulty) + 50 * i, 410), a_ficha.getCurrentModuleRect(frame), COLORS.DINO_COLORLIST[curDino]);
                }
            }
            // Shows 8 minus the count while the side is not full, then the Start prompt until that
            // side confirms, then nothing.
            if (selectedUnits < Math.Min(8, Score.maxColors))
            {
                spriteBatch.DrawString(ScreenManager.Font, "Humans:", new Vector2(540, 180) - ScreenManager.Font.MeasureString("Humans:") / 2, Color.Yellow);
                spriteBatch.DrawString(ScreenManager.Font, "" + (8 - selectedUnits), new Vector2(540, 230), Color.Red);
            }
            else if (!humanDecided)
            {
                spriteBatch.DrawString(ScreenManager.Font, "Start To\nContinue", new Vector2(510, 260) - ScreenManager.Font.MeasureString("Start To\nContinue") / 2, Color.Yellow);
            }

            if (selectedDinos < Math.Min(8, Score.maxColors))
            {
                spriteBatch.DrawString(ScreenManager.Font, "Dinos:", new Vector2(740, 180) - ScreenManager.Font.MeasureString("Dinos:") / 2, Color.Yellow);
                spriteBatch.DrawString(ScreenManager.Font, "" + (8 - selectedDinos), new Vector2(740, 230), Color.Red);
            }
            else if (!dinoDecided)
            {
                spriteBatch.DrawString(ScreenManager.Font, "Start To\nContinue", new Vector2(800, 260) - ScreenManager.Font.MeasureString("Start To\nContinue") / 2, Color.Yellow);
            }
            
            spriteBatch.End();
            base.Draw(gameTime);
        }
        #endregion
        #region update
        int animTimer = 0;
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Steps one frame once more than 30 ms have built up; the timer resets to 0, so any
            // time over 30 ms is dropped rather than carried.
            animTimer += gameTime.ElapsedGameTime.Milliseconds;
            if (animTimer > 30)
            {
                frame++;
                animTimer = 0;
            }
            // Keeps frame within a_ficha.count so the module lookup in Draw stays in range.
            if (frame >= a_ficha.count) frame = 0;
            // q tracks real elapsed time, while rot grows by a fixed 0.005 radians per call, so
            // the background turns faster when updates come more often.
            q += gameTime.ElapsedGameTime.Milliseconds;
            rot += 0.005f;
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        #endregion
    }
}
