/*
 * Lets the player pick exactly eight caveman units from a grid of up to eighteen portraits before
 * a match. HandleInput moves a cursor through a three-column grid and toggles picks with A. When
 * eight are picked, Start passes the chosen indices to a new PuyoScreen. The pick flags, pick
 * count and chosen list are static, so they carry over between instances until clear() resets
 * them. Draw shows the portraits with the cursor and picks, the tokens and stats of the unit under
 * the cursor, and a dinosaur grid. Update drives the token animation, the portrait pulse and the
 * background spin.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
namespace QuabeNix
{
    class unitSelectScreen : GameScreen
    {
        /// <summary>
        /// q holds the milliseconds accumulated by Update; Draw passes q/100 to a cosine to pulse
        /// the selected portraits.
        /// </summary>
        private float q = 0;
        /// <summary>
        /// rot is the background rotation in radians, and it grows by 0.005 per update.
        /// </summary>
        private float rot = 0;
        
        /// <summary>
        /// curItem is the cursor's unit index. Portrait index j*3+i sits in column i and row j, so
        /// indices run left to right and then top to bottom.
        /// </summary>
        private int curItem = 0;
        private int frame = 0;
        private Vector2 fichasOffset = new Vector2(100, 100);
        private Vector2 dinoFichasOffset = new Vector2(986, 90);
        /// <summary>
        /// The list handed to PuyoScreen is shared across instances and is cleared and refilled
        /// before each use.
        /// </summary>
        static List<int> humansToUse = new List<int>();
        /// <summary>
        /// There is one flag per possible unit, 18 in all, matching the three-by-six grid.
        /// </summary>
        static bool[] selected = new bool[18];
        Texture2D fichas, fondo, dinoFichas,ficha;
        Animation caras, dinoCaras,a_ficha;
        static int selectedUnits = 0;
        /// <summary>
        /// Without this call, a new instance opens with the previous instance's picks still set.
        /// </summary>
        public static void clear()
        {
            for(int i = 0; i < selected.Length;i++)
            {
                selected[i] = false;
            }
            selectedUnits = 0;
        }
        public unitSelectScreen()
        {
            // With fewer than eight units available there is nothing to choose, so the screen
            // exits at once and starts the match with every available unit.
            if (Score.maxColors < 8)
            {
                ExitScreen();
                humansToUse.Clear();
                // Indices 0 to maxColors-1 are added in order, so with maxColors 5 the match gets
                // units 0 through 4.
                for(int i=0;i<Score.maxColors;i++)
                {
                    humansToUse.Add(i);
                }
                ScreenManager.AddScreen(new PuyoScreen(humansToUse,false),ControllingPlayer);
            }
        }


        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            ficha = content.Load<Texture2D>("ficha");
            a_ficha = new Animation(9, 7, 60, 30, ficha);
            fichas = content.Load<Texture2D>("screens/unit select/fichas");
            caras = new Animation(6, 3, 18, 30, fichas);
            fondo = content.Load<Texture2D>("screens/race select/back");
            dinoFichas = content.Load<Texture2D>("screens/unit select/fichas dinos");
            dinoCaras = new Animation(6, 3, 18,30, dinoFichas);
            base.LoadContent();
        }
        PlayerIndex pi;
        int animTimer = 0;
        public override void HandleInput(InputState input)
        {
            
            if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out pi))
            {
                ExitScreen();
            }

            if (input.IsNewButtonPress(Buttons.DPadDown, ControllingPlayer, out pi) || input.isNewDirectional(DIRECTION.DOWN, ControllingPlayer, out pi)||input.IsRepeatingDirectional(DIRECTION.DOWN,ControllingPlayer,out pi))
            {
                MusicManager.Play("SFX_move_left");
                // Down and up move a whole row of three, while left and right move one slot.
                curItem+=3;
            }
            if (input.IsNewButtonPress(Buttons.DPadUp, ControllingPlayer, out pi) || input.isNewDirectional(DIRECTION.UP, ControllingPlayer, out pi) || input.IsRepeatingDirectional(DIRECTION.UP, ControllingPlayer, out pi))
            {
                MusicManager.Play("SFX_move_right");
                curItem-=3;
            }

            if (input.IsNewButtonPress(Buttons.DPadRight, ControllingPlayer, out pi) || input.isNewDirectional(DIRECTION.RIGHT, ControllingPlayer, out pi)|| input.IsRepeatingDirectional(DIRECTION.RIGHT, ControllingPlayer, out pi))
            {
                curItem++;
                MusicManager.Play("SFX_move_right");
            }
            if (input.IsNewButtonPress(Buttons.DPadLeft, ControllingPlayer, out pi) || input.isNewDirectional(DIRECTION.LEFT, ControllingPlayer, out pi) || input.IsRepeatingDirectional(DIRECTION.LEFT, ControllingPlayer, out pi))
            {
                curItem--;
                MusicManager.Play("SFX_move_left");
            }

            // The cursor wraps by one full count: with maxColors 18, pressing down at 16 gives 19,
            // which becomes 1. Pressing up at 1 gives -2, which becomes 16.
            if (curItem > Score.maxColors - 1)
            {
                curItem -= Score.maxColors;
            }
            if (curItem < 0)
            {
                curItem += Score.maxColors;
            }
            // A toggles the unit under the cursor. A new pick is refused once eight are selected,
            // but a selected unit can still be unselected.
            if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pi)&&curItem<Score.maxColors)
            {
                MusicManager.Play("Menu_change");
                if (selected[curItem])
                {
                    selected[curItem] = false;
                    selectedUnits--;
                }
                else
                {
                    if (selectedUnits < 8)
                    {
                        selected[curItem] = true;
                        selectedUnits++;
                    }
                }
            }
            if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi))
            {
                // Start only continues with exactly eight picks. The list is rebuilt by scanning
                // all 18 flags, so the units reach PuyoScreen in index order, not in the order
                // they were picked.
                if (selectedUnits == 8)
                {
                    humansToUse.Clear();
                    for (int i = 0; i < 18; i++)
                    {
                        if (selected[i])
                        {
                            humansToUse.Add(i);
                        }
                    }
                    ExitScreen();
                    ScreenManager.AddScreen(new PuyoScreen(humansToUse,false),ControllingPlayer);
                }
            }
            base.HandleInput(input);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle titleSafeArea = new Rectangle(0, 0, viewport.Width, viewport.Height);
            float ratio = this.TransitionAlpha;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // The background is centered on the screen, drawn at 2.7 times its size and turned by
            // rot, so it spins slowly as Update raises rot.
            spriteBatch.Draw(fondo, new Vector2(1280/2,720/2),new Rectangle(0,0,fondo.Width,fondo.Height),Color.White,rot, new  Vector2(fondo.Width/2,fondo.Height/2), 2.7f, SpriteEffects.None, 0f);
            spriteBatch.DrawString(ScreenManager.Font, "CHOOSE YOUR TRIBE", new Vector2(1280-620, 54) - ScreenManager.Font.MeasureString("CHOOSE YOUR TRIBE") / 2, Color.Yellow);
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    // Because the index grows with j, the first index at or past maxColors ends
                    // this column and leaves the rest of its slots empty.
                    if (j * 3 + i >= Score.maxColors)
                        break;
                    // Spacing is a sixth of the sheet's width and a third of its height, scaled by
                    // 0.75 like the portraits. The cursor's portrait is white and the others are
                    // gray. A selected portrait's scale swings between about 0.68 and 0.82,
                    // because cos(q/100)/15 adds at most 1/15 either way.
                    spriteBatch.Draw(caras.texture, fichasOffset + new Vector2(i * fichas.Width / 6*0.75f, j * fichas.Height / 3*0.75f), caras.getCurrentModuleRect(j * 3 + i), j * 3 + i == curItem ? Color.White : new Color(150, 150, 150), 0,
                        new Vector2(caras.getModuleWidth() / 2, caras.getModuleHeight() / 2),selected[j*3+i]? (0.75f+(float)Math.Cos(q/100)/15):0.75f, SpriteEffects.None, 0);
                    
                }
            }
            // This is the same centered token row as on the unlock screen, shown for the unit
            // under the cursor. Update keeps frame within the token animation's range, so it needs
            // no modulo here.
            for(int i=0;i<COLORS.COLOR_BREAK_POINT[curItem]+Score.difficulty;i++)
            {
                spriteBatch.Draw(ficha, new Vector2(640-25*(COLORS.COLOR_BREAK_POINT[curItem] + Score.difficulty)+50*i,410), a_ficha.getCurrentModuleRect(frame), COLORS.COLORLIST[curItem]);
            }
            if (curItem < Score.maxColors)
            {
                spriteBatch.DrawString(ScreenManager.Font, TEXT.HUMAN_NAME[curItem], new Vector2(640, 360) - 1.2f * ScreenManager.Font.MeasureString(TEXT.HUMAN_NAME[curItem]) / 2, Color.Yellow, 0, Vector2.Zero,1.2f, SpriteEffects.None, 0);
                spriteBatch.DrawString(ScreenManager.Font, "attack: "+STATS.HUMAN_ATTACK[curItem], new Vector2(640, 540), Color.Yellow, 0, ScreenManager.Font.MeasureString("attack: "+STATS.HUMAN_ATTACK[curItem]) / 2, 0.75f, SpriteEffects.None, 0);
                spriteBatch.DrawString(ScreenManager.Font, "lives: " + STATS.HUMAN_LIFE[curItem], new Vector2(640, 590), Color.Yellow, 0, ScreenManager.Font.MeasureString("lives: " + STATS.HUMAN_LIFE[curItem]) / 2, 0.75f, SpriteEffects.None, 0);
                spriteBatch.DrawString(ScreenManager.Font, "speed: " + STATS.HUMAN_SPEED[curItem], new Vector2(640, 640), Color.Yellow, 0, ScreenManager.Font.MeasureString("speed: " + STATS.HUMAN_SPEED[curItem]) / 2, 0.75f, SpriteEffects.None, 0);
            }
            
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (j * 3 + i >= Score.maxColors)
                        break;
                    // Dinosaur portraits use the same grid layout on the right side. They are
                    // drawn white at a fixed 0.75 scale, so they react neither to the cursor nor
                    // to picks.
                    spriteBatch.Draw(dinoCaras.texture, dinoFichasOffset + new Vector2(i * dinoFichas.Width / 6 * 0.75f, j * dinoFichas.Height / 3 * 0.75f), dinoCaras.getCurrentModuleRect(j * 3 + i), Color.White, 0,
                        new Vector2(dinoCaras.getModuleWidth() / 2, dinoCaras.getModuleHeight() / 2),0.75f, SpriteEffects.None, 0);

                }
            }
            // The count of remaining picks is shown, for example 3 after five selections, and at
            // eight it is replaced by the Start prompt.
            if (selectedUnits < 8)
            {
                spriteBatch.DrawString(ScreenManager.Font, "Units left:", new Vector2(640, 180) - ScreenManager.Font.MeasureString("Units left:") / 2, Color.Yellow);
                spriteBatch.DrawString(ScreenManager.Font, (8 - selectedUnits) + "", new Vector2(640, 230), Color.Red);
            }
            else
            {
                spriteBatch.DrawString(ScreenManager.Font, "Press Start To\nContinue", new Vector2(640, 260) - ScreenManager.Font.MeasureString("Press Start To\nContinue") / 2, Color.Yellow);
            }
            spriteBatch.End();
            base.Draw(gameTime);
        
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            animTimer += gameTime.ElapsedGameTime.Milliseconds;
            if (animTimer > 30)
            {
                frame++;
                animTimer = 0;
            }
            // frame is wrapped here so that Draw can use it directly as the token frame index.
            if (frame >= a_ficha.count)
            {
                frame = 0;
            }

            q += gameTime.ElapsedGameTime.Milliseconds;
            rot += 5 * .001f;
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }
}
