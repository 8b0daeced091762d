/*
 * Shows a four-by-three grid of minigame tiles, lets the player move a selection frame over it,
 * and launches the chosen minigame at the chosen level. Input handling and drawing both read the
 * cell index curItem. Its column (curItem % 4) picks the minigame type and its row (curItem / 4)
 * picks the level. Unlock flags in Score.unlockedMiniGames are stored three per type, so both the
 * launch check and the tile loop read flag column * 3 + row.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace QuabeNix
{
    class MiniGameScreen : GameScreen
    {
        Texture2D fondo;
        Texture2D select;

        Texture2D[] ficha = new Texture2D[4];
        /// <summary>
        /// Pixel origins of the grid columns and rows. Their lengths make the grid 4 columns by 3
        /// rows, and most index arithmetic below uses posX.Length as the row width.
        /// </summary>
        int[] posX = new int[] { 140, 370, 595, 825 };
        int[] posY = new int[] { 85, 285, 485 };

        /// <summary>
        /// Selected cell from 0 to 11, counted along rows: cell 6 is column 2, row 1.
        /// </summary>
        int curItem = 0;
        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            fondo = content.Load<Texture2D>("screens/minigamescreen/minigameback");
            ficha[0] = content.Load<Texture2D>("screens/minigamescreen/run");
            ficha[1] = content.Load<Texture2D>("screens/minigamescreen/puzzle");
            ficha[2] = content.Load<Texture2D>("screens/minigamescreen/shoot");
            ficha[3] = content.Load<Texture2D>("screens/minigamescreen/feed");
            select = content.Load<Texture2D>("screens/minigamescreen/select");
           
            base.LoadContent();
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex pi;
            #region direccionales_y_botones
            if (input.isNewDirectional(DIRECTION.LEFT, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.DPadLeft, ControllingPlayer, out pi))
            {
                // Moves left only when not already in column 0, so the selection never wraps to
                // the end of the previous row.
                if (curItem % posX.Length > 0)
                    curItem--;
            }
            if (input.isNewDirectional(DIRECTION.RIGHT, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.DPadRight, ControllingPlayer, out pi))
            {
                // 3 is the last column index; stopping there keeps Right from wrapping onto the
                // next row.
                if (curItem % posX.Length < 3)
                    curItem++;
            }
            if (input.isNewDirectional(DIRECTION.UP, ControllingPlayer, out pi)|| input.IsNewButtonPress(Buttons.DPadUp, ControllingPlayer, out pi))
            {
                // Up subtracts one row width and is allowed only from rows 1 and 2.
                if (curItem >= posX.Length)
                    curItem -= posX.Length;
            }
            if (input.isNewDirectional(DIRECTION.DOWN, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.DPadDown, ControllingPlayer, out pi))
            {
                // 12 - 4 = 8: cells 0 to 7 can move down a row, while cells 8 to 11 are already on
                // the last row.
                if (curItem < posX.Length * posY.Length - posX.Length)
                    curItem += posX.Length;
            }
            #endregion
            if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi))
            {
                // With no unlock array nothing launches. For example, cell 6 is column 2, row 1,
                // so flag 2 * 3 + 1 = 7 is checked and, if set, a ShootScreen opens for level 1.
                if (Score.unlockedMiniGames != null)
                    if (Score.unlockedMiniGames[(curItem % posX.Length) * 3 + curItem / posX.Length])
                    {
                        // The column picks the screen type, the row is passed as the level, and
                        // each screen gets false as its second argument.
                        switch (curItem % posX.Length)
                        {
                            case 0:
                                ScreenManager.AddScreen(new runScreen(curItem / posX.Length, false), ControllingPlayer);
                                break;
                            case 1:
                                ScreenManager.AddScreen(new puzzleScreen(curItem / posX.Length, false), ControllingPlayer);
                                break;
                            case 2:
                                // Actors are cleared only before the shooting minigame is pushed.
                                ActorManager.clearAll();
                                ScreenManager.AddScreen(new ShootScreen(curItem / posX.Length, false), ControllingPlayer);
                                break;
                            case 3:
                                ScreenManager.AddScreen(new feedScreen(curItem / posX.Length, false), ControllingPlayer);
                                break;
                        }
                    }
            }
            if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out pi) ||
                input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out pi))
                ExitScreen();

            base.HandleInput(input);
        }

        public override void Draw(GameTime gameTime)
        {
            // set sprite
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            // begin
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteBatch.Draw(fondo, Vector2.Zero, Color.White);

            // The selection frame is drawn first, 20 pixels up and left of the tile corner, so the
            // tiles drawn after it sit on top of it.
            spriteBatch.Draw(select, new Vector2(posX[curItem % posX.Length] - 20, posY[curItem / posX.Length] - 20), Color.White);
            
            // The outer loop is the column (minigame type) and the inner loop is the row (level),
            // matching the i * 3 + j flag layout. Locked tiles are simply not drawn.
            for (int i = 0; i < ficha.Length; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (Score.unlockedMiniGames!=null && Score.unlockedMiniGames[i * 3 + j])
                    {
                        spriteBatch.Draw(ficha[i], new Vector2(posX[i], posY[j]), Color.White);
                    } 
                }

            }

            spriteBatch.End();


            base.Draw(gameTime);

        }
    }
}
