/*
 * Runs the unit selection step before a puzzle match. The player moves a cursor over a
 * three-column grid of up to eighteen dinosaurs, toggles up to eight of them with A, and starts
 * the match with Start once exactly eight are chosen. HandleInput changes the cursor and the
 * static selection state. Update advances the timers that animate the tokens and pulse the
 * selected portraits, and Draw renders everything from that shared state. Selections are static,
 * so they survive between instances until clear() is called. On Start, the chosen indices are
 * copied in ascending order into a static list that is handed to PuyoScreen.
 */
using System;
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
   /// Lets the player pick the eight dinosaur units used in a match.
   /// </summary>
   class dinoSelectScreen : GameScreen
   {

      /// <summary>
      /// q and rot only grow: q counts elapsed milliseconds for the pulse of selected portraits,
      /// and rot adds 0.005 radians each update to turn the background.
      /// </summary>
      float q = 0, rot = 0;
      /// <summary>
      /// Cursor index into the dinosaur tables, laid out three per row so that index = row * 3 +
      /// column; HandleInput keeps it in 0..maxColors-1.
      /// </summary>
      int curItem = 0;
      private Vector2 fichasOffset = new Vector2(100, 100);
      private Vector2 dinoFichasOffset = new Vector2(986, 90);
      Texture2D fichas, fondo, dinoFichas;
      Texture2D ficha;

      Animation caras, dinoCaras, a_ficha;
      PlayerIndex pi;

      int animTimer = 0, frame = 0;
      /// <summary>
      /// Static list reused as the PuyoScreen argument; it is cleared and refilled right before
      /// each hand-off.
      /// </summary>
      private static List<int> dinosToUse = new List<int>();
      /// <summary>
      /// One flag per possible dinosaur slot; selectedUnits must always equal the number of true
      /// flags, so both are changed together in HandleInput and reset together in clear().
      /// </summary>
      private static bool[] selected = new bool[18];


      static int selectedUnits = 0;


      /// <summary>
      /// Resets the flags and the counter but leaves dinosToUse alone, because it is rebuilt before
      /// every use.
      /// </summary>
      public static void clear()
      {
         for (int i = 0; i < dinoSelectScreen.selected.Length; i++)
         {
            selected[i] = false;
         }

         selectedUnits = 0;
      }
      public dinoSelectScreen()
      {
         // With fewer than eight dinosaurs available, eight can never be picked, so selection is
         // skipped and every index from 0 to maxColors-1 is passed to the match instead.
         if (Score.maxColors < 8)
         {
            ExitScreen();

            dinosToUse.Clear();
            for (int i = 0; i < Score.maxColors; i++)
            {
               dinosToUse.Add(i);
            }
            this.ScreenManager.AddScreen(new PuyoScreen(dinosToUse, true), ControllingPlayer);

         }
      }


      public override void LoadContent()
      {
         if (content == null)
            content = new ContentManager(ScreenManager.Game.Services, "Content");

         ficha = content.Load<Texture2D>("ficha");
         a_ficha = new Animation(9, 7, 60, 30, ficha);

         fichas = content.Load<Texture2D>(@"screens/unit select/fichas");
         caras = new Animation(6, 3, 18, 30, fichas);

         fondo = content.Load<Texture2D>("screens/race select/back");

         dinoFichas = content.Load<Texture2D>(@"screens/unit select/fichas dinos");
         dinoCaras = new Animation(6, 3, 18, 30, dinoFichas);



         base.LoadContent();
      }

      public override void HandleInput(InputState input)
      {
         if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out pi)
            || input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out pi))
         {
            ExitScreen();
         }
         // Up and Down move by 3 (one row), Left and Right by 1; each fires on a new d-pad press,
         // a new stick direction, or a held repeating direction.
         if (input.IsNewButtonPress(Buttons.DPadDown, ControllingPlayer, out pi) ||
               input.isNewDirectional(DIRECTION.DOWN, ControllingPlayer, out pi) ||
               input.IsRepeatingDirectional(DIRECTION.DOWN, ControllingPlayer, out pi))
         {
            MusicManager.Play("SFX_move_left");
            curItem += 3;
         }

         if (input.IsNewButtonPress(Buttons.DPadUp, ControllingPlayer, out pi) ||
            input.isNewDirectional(DIRECTION.UP, ControllingPlayer, out pi) ||
            input.IsRepeatingDirectional(DIRECTION.UP, ControllingPlayer, out pi))
         {
            MusicManager.Play("SFX_move_right");
            curItem -= 3;
         }

         if (input.IsNewButtonPress(Buttons.DPadRight, ControllingPlayer, out pi) ||
               input.isNewDirectional(DIRECTION.RIGHT, ControllingPlayer, out pi) ||
               input.IsRepeatingDirectional(DIRECTION.RIGHT, ControllingPlayer, out pi))
         {
            MusicManager.Play("SFX_move_right");
            curItem += 1;
         }


         if (input.IsNewButtonPress(Buttons.DPadLeft, ControllingPlayer, out pi) ||
               input.isNewDirectional(DIRECTION.LEFT, ControllingPlayer, out pi) ||
               input.IsRepeatingDirectional(DIRECTION.LEFT, ControllingPlayer, out pi))
         {
            MusicManager.Play("SFX_move_left");
            curItem -= 1;
         }



         // Wraps the cursor with a single add or subtract, which is enough while one move (at most
         // 3) is not larger than maxColors. With maxColors 18, Down from 16 gives 19, which wraps
         // to 1 in the same column; Up from 1 gives -2, which wraps to 16.
         if (curItem > Score.maxColors - 1)
         {
            curItem = curItem - Score.maxColors;
         }
         if (curItem < 0)
         {
            curItem = curItem + Score.maxColors;
         }

         // A toggles the dinosaur under the cursor: deselecting always works, but selecting only
         // works while fewer than 8 are chosen, so selectedUnits never exceeds 8.
         if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pi) &&
            curItem < Score.maxColors)
         {
            MusicManager.Play("Menu_change");
            if (selected[curItem] == true)
            {
               selected[curItem] = false;
               selectedUnits--;
            }
            else if (selectedUnits < 8)
            {
               selected[curItem] = true;
               selectedUnits++;
            }

         }


         // Start is ignored until exactly eight are chosen; scanning all 18 flags in order yields
         // ascending indices, not the order in which they were picked.
         if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi)
            && selectedUnits == 8)
         {
            dinosToUse.Clear();

            for (int i = 0; i < 18; i++)
            {
               if (selected[i])
                  dinosToUse.Add(i);
            }

            ExitScreen();
            this.ScreenManager.AddScreen(new PuyoScreen(dinosToUse, true), ControllingPlayer);


         }

         base.HandleInput(input);
      }

      public override void Draw(GameTime gameTime)
      {
         SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
         Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
         Rectangle viewportRect = new Rectangle(0, 0, viewport.Width, viewport.Height);

         byte fade = TransitionAlpha;



         spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);


         // The background is drawn at the screen centre at 2.7x scale, with its origin at the
         // texture centre so rot spins it in place.
         spriteBatch.Draw(fondo, new Vector2(640, 360), new Rectangle?(new Rectangle(0, 0, fondo.Width, fondo.Height)),
            Color.White, rot, new Vector2(fondo.Width / 2, fondo.Height / 2),
            2.7f, SpriteEffects.None, 0);


         spriteBatch.DrawString(ScreenManager.Font, "CHOOSE YOUR TRIBE",
            new Vector2(640, 54) - ScreenManager.Font.MeasureString("CHOOSE YOUR TRIBE") / 2, Color.Yellow);


         // Left grid: i is the column (0-2) and j the row (0-5), and the break ends a column once
         // its index reaches maxColors. Spacing is a sixth of the sheet width and a third of its
         // height, times the same 0.75 scale used to draw each portrait.
         for (int i = 0; i < 3; i++)
         {
            for (int j = 0; j < 6; j++)
            {
               if (j * 3 + i >= Score.maxColors)
                  break;
               spriteBatch.Draw(caras.texture, fichasOffset + new Vector2(i * fichas.Width / 6 * .75f, j * fichas.Height / 3 * .75f),
                  new Rectangle?(caras.getCurrentModuleRect(j * 3 + i)),
                  Color.White, 0, new Vector2(caras.getModuleWidth() / 2, caras.getModuleHeight() / 2),
                  .75f, SpriteEffects.None, 0);
            }
         }

         
         // Draws a row of n animated tokens in the current dinosaur's colour, where n =
         // DINO_COLOR_BREAK_POINT[curItem] + difficulty. Left edges sit 50 px apart starting at
         // 640 - 25n, so the 50n-wide row is centred: n = 4 gives x = 540, 590, 640, 690. The
         // origin is multiplied by 0, so positions are top-left corners.
         for (int i = 0; i < COLORS.DINO_COLOR_BREAK_POINT[curItem]+Score.difficulty; i++)
         {
            spriteBatch.Draw(ficha,
               new Vector2(640-25*(COLORS.DINO_COLOR_BREAK_POINT[curItem]+Score.difficulty)+50*i,410),
                new Rectangle?(a_ficha.getCurrentModuleRect(frame)),
                  COLORS.DINO_COLORLIST[curItem], 0,
                  0* new Vector2(a_ficha.getModuleWidth() / 2, a_ficha.getModuleHeight() / 2),
                  (1f), SpriteEffects.None, 0);
         }
         if (curItem < Score.maxColors)
         {
            // The name is scaled 1.2x, so the offset subtracts half the measured size times 1.2 to
            // centre it. The stat lines below centre through an origin of half the unscaled size
            // instead, which the 0.75 scale also applies to.
            spriteBatch.DrawString(ScreenManager.Font, TEXT.DINO_NAME[curItem],
               new Vector2(640, 360) - 1.2f *ScreenManager.Font.MeasureString(TEXT.DINO_NAME[curItem]) / 2, Color.Yellow,
               0, Vector2.Zero, 1.2f, SpriteEffects.None, 0);

            spriteBatch.DrawString(ScreenManager.Font, "attack: " + STATS.DINO_ATTACK[curItem],
               new Vector2(640, 540),
               Color.Yellow, 0,
               ScreenManager.Font.MeasureString("attack: " + STATS.DINO_ATTACK[curItem]) / 2,
               0.75f, SpriteEffects.None, 0);

            spriteBatch.DrawString(ScreenManager.Font, "lives: " + STATS.DINO_LIFE[curItem],
               new Vector2(640, 590),
               Color.Yellow, 0,
               ScreenManager.Font.MeasureString("lives: " + STATS.DINO_LIFE[curItem]) / 2,
               0.75f, SpriteEffects.None, 0);

            spriteBatch.DrawString(ScreenManager.Font, "speed: " + -1 * STATS.DINO_SPEED[curItem],
               new Vector2(640, 640),
               Color.Yellow, 0,
               ScreenManager.Font.MeasureString("speed: " + STATS.DINO_SPEED[curItem]) / 2,
               0.75f, SpriteEffects.None, 0);
         }


         for (int i = 0; i < 3; i++)
         {
            for (int j = 0; j < 6; j++)
            {
               if (j * 3 + i >= Score.maxColors)
                  break;

               // The right grid uses the same layout, with the cursor portrait drawn white and the
               // others grey. Selected ones pulse between about 0.683 and 0.817 scale (0.75 ±
               // 1/15); because q is in milliseconds, one pulse lasts about 628 ms.
               spriteBatch.Draw(dinoCaras.texture, dinoFichasOffset + new Vector2(i * dinoFichas.Width / 6 * .75f, j * dinoFichas.Height / 3 * .75f),
                  new Rectangle?(dinoCaras.getCurrentModuleRect(j * 3 + i)),
                  j * 3 + i == curItem ? Color.White : new Color(150, 150, 150), 0, new Vector2(dinoCaras.getModuleWidth() / 2, dinoCaras.getModuleHeight() / 2),
                  (selected[j * 3 + i] ? .75f + (float)Math.Cos((double)(q / 100.0f)) / 15 : .75f), SpriteEffects.None, 0);
            }
         }

         // Shows how many picks remain (for example 3 after five selections) until the count
         // reaches 8, then the Start prompt.
         if (selectedUnits < 8)
         {
            spriteBatch.DrawString(ScreenManager.Font, "Units left:", new Vector2(640, 180) - ScreenManager.Font.MeasureString("Units left:") / 2,
               Color.Yellow);
            spriteBatch.DrawString(ScreenManager.Font, "" + (8 - selectedUnits), new Vector2(640, 230), Color.Red);
         }
         else
         {
            spriteBatch.DrawString(ScreenManager.Font, "Press Start To\nContinue",
               new Vector2(640, 260) - ScreenManager.Font.MeasureString("Press Start To\nContinue") / 2,
               Color.Yellow);
         }

         spriteBatch.End();

         base.Draw(gameTime);
      }
      public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
      {
         // The token frame advances once more than 30 ms have built up; resetting the timer to 0
         // drops the excess, so frames change at most once per update, and frame wraps at the
         // token animation's frame count.
         animTimer += gameTime.ElapsedGameTime.Milliseconds;

         if (animTimer > 30)
         {
            frame++;
            animTimer = 0;
         }

         if (frame >= a_ficha.count)
         {
            frame = 0;
         }

         q += gameTime.ElapsedGameTime.Milliseconds;
         rot += (float)(0.005f);

         base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
      }
   }
}
