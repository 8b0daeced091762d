/*
 * Runs a grid placement level: the player spends a fixed set of unit slots on a four-column,
 * five-row field, and the placed units then fight dinos that start in the right-hand columns.
 * LoadContent fills the shared animation caches held as static fields on PuyoScreen and seeds
 * ActorManager.enemies from the per-level tables selected by Level. HandleInput moves a cursor
 * over a six-row grid whose top row picks a slot and whose lower rows place the chosen unit. Once
 * every slot is used, done turns true and Update starts advancing ActorManager. Update ends the
 * level as a win when no dinos remain or as a loss when any dino's X drops below zero, and pushes
 * a RunDebriefingScreen either way.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace QuabeNix
{
    //This is the Virus Guard style level
    class puzzleScreen : GameScreen
    {
        /// <summary>
        /// Row index into unitsToUse, dinosToUse and dinosPlacement, so it must be 0, 1 or 2 for
        /// the tables as given.
        /// </summary>
        int Level;
              
        //An array with the units we can use on each level and whoser textura we need to load
        int[][] unitsToUse = {
                                 new int[] {1,0,14},
                                 new int[] {1,1,14,6},
                                 new int[] {6,4}
                             };

        //An array with the dinos to use for each level and whoser textura we need to load
        int[][] dinosToUse = {
                                 new int[] {0,0,0},
                                 new int[] {4,4,17},
                                 new int[] {3,4}
                             };

        //An array with the same dimensions as the one that holds which dinos to create
        //this one holds where we should add them
        Vector2[][] dinosPlacement = {
                                         new Vector2[] {new Vector2(7,4),new Vector2(4,3),new Vector2(4,1)},
                                         new Vector2[] {new Vector2(5,4),new Vector2(5,2),new Vector2(7,3)},
                                         new Vector2[] {new Vector2(7,4),new Vector2(5,1)}
                                     };

        //Which of the units have we already used
        bool[] usedUnits = new bool[5];

        /// <summary>
        /// Animation tick for the cursor sprites; Update adds one each time more than 30 ms have
        /// built up in frameDelay.
        /// </summary>
        int frame;
        int frameDelay;

        //Background textures
        Texture2D[] background = new Texture2D[3];

        /// <summary>
        /// Receives the player index from each input query; this class never reads it afterwards.
        /// </summary>
        PlayerIndex pi;
        /// <summary>
        /// Slot chosen from the top row, or -1 when nothing is held; while a slot is held, the
        /// cursor draws that unit instead of the spawn marker.
        /// </summary>
        int selectedUnit = -1;

        /// <summary>
        /// Cursor cell. curX runs 0 to 3, so units can go only in the left four of the eight
        /// columns; curY runs 0 to 5, where 5 is the slot row and 0 to 4 are placement rows counted
        /// up from the bottom.
        /// </summary>
        int curX;
        int curY;

        /// <summary>
        /// Turns true once every slot of the level has been placed; until then actors are frozen
        /// and the placement interface is drawn.
        /// </summary>
        bool done = false;

        Texture2D spawnPos;
        Texture2D stone;

        Animation a_spawnPos;

        Texture2D arrow;
        Texture2D tutTex;

        Animation a_arrow;

        /// <summary>
        /// The screen opens with the instruction overlay, and all other input is ignored until A is
        /// pressed.
        /// </summary>
        bool tut = true;
        /// <summary>
        /// Passed on to RunDebriefingScreen; the one-argument constructor leaves it true.
        /// </summary>
        bool calledFromGame = true;

        /// <summary>
        /// Creates a new puzzleScreen from the VirusGuard style game
        /// </summary>
        /// <param name="level">The level we are on</param>
        public puzzleScreen(int level)
        {
            Level = level;
        }

        /// <summary>
        /// fromScreen is handed on to the debriefing screen as calledFromGame.
        /// </summary>
        public puzzleScreen(int level, bool fromScreen)
        {
            Level = level;
            calledFromGame = fromScreen;
        }

        /// <summary>
        /// Loads the content for this style of level
        /// </summary>
        public override void LoadContent()
        {
            // A content manager that is already set is reused; otherwise one rooted at Content is
            // created.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            // The three background layers, which Draw paints from index 2 down to 0.
            for(int i = 0; i < 3; i++)
            {
                background[i] = content.Load<Texture2D>("landlevel/background" + i);
            }

            spawnPos = content.Load<Texture2D>("spawnposition");
            a_spawnPos = new Animation(9, 7, 61, 30, spawnPos);
            arrow = content.Load<Texture2D>("output");
            a_arrow = new Animation(4, 2, 8, 30, arrow);

            stone = content.Load<Texture2D>("puzzlebox");
            tutTex = content.Load<Texture2D>("tutorialingame");

            // Bones, stone and all unit and dino animations live in static fields on PuyoScreen,
            // so each is loaded only while its field is still null and is then shared with later
            // screens.
            if (PuyoScreen.Hbones == null)
            {
                PuyoScreen.Hbones = content.Load<Texture2D>("death2");
                PuyoScreen.aHBones = new Animation(5, 3, 14, 30, PuyoScreen.Hbones);

                PuyoScreen.bones = content.Load<Texture2D>("death");
                PuyoScreen.aBones = new Animation(4, 3, 12, 30, PuyoScreen.bones);
            }

            if (PuyoScreen.t_stone == null)
                PuyoScreen.t_stone = content.Load<Texture2D>("stone");

            //Load the allowed units for this level
            for (int i = 0; i < unitsToUse[Level].Length; i++)
            {
                // The walk animation serves as the loaded flag for a unit id; when it is already
                // set, both sheets for that id are skipped.
                if (PuyoScreen.a_hwalk[unitsToUse[Level][i]] == null)
                {
                    int j = unitsToUse[Level][i];

                    // Ids 11 and 12 take their attack animation from the walk sheet; for j = 11
                    // both loads name H12walk, while j = 14 loads H15attack and H15walk.
                    if (j != 11 && j != 12)
                    {
                        PuyoScreen.t_hattack[j] = content.Load<Texture2D>("H" + (j + 1) + "attack");
                    }
                    else
                    {
                        PuyoScreen.t_hattack[j] = content.Load<Texture2D>("H" + (j + 1) + "walk");
                    }

                    // Each ANIMATION table row holds the four constructor values for that id.
                    PuyoScreen.a_hattack[j] = new Animation(ANIMATION.HUMAN_ATTACK_ANIM[j, 0], ANIMATION.HUMAN_ATTACK_ANIM[j, 1], ANIMATION.HUMAN_ATTACK_ANIM[j, 2], ANIMATION.HUMAN_ATTACK_ANIM[j, 3], PuyoScreen.t_hattack[j]);

                    PuyoScreen.t_hwalk[j] = content.Load<Texture2D>("H" + (j + 1) + "walk");
                    PuyoScreen.a_hwalk[j] = new Animation(ANIMATION.HUMAN_WALK_ANIM[j, 0], ANIMATION.HUMAN_WALK_ANIM[j, 1], ANIMATION.HUMAN_WALK_ANIM[j, 2], ANIMATION.HUMAN_WALK_ANIM[j, 3], PuyoScreen.t_hwalk[j]);
                }
            }

            //Load the allowed dinos for this level
            for (int i = 0; i < dinosToUse[Level].Length; i++)
            {
                int j = dinosToUse[Level][i];

                // For dinos the attack animation, not the walk animation, is the loaded flag.
                if (PuyoScreen.a_dattack[j] == null)
                {
                    if (content == null)
                    {
                        content = new ContentManager(ScreenManager.Game.Services, "Content");
                    }

                    // Dino id 6 reuses its walk sheet, dino7walk, as its attack sheet.
                    if (j != 6)
                    {
                        PuyoScreen.t_dattack[j] = content.Load<Texture2D>("dino" + (j + 1) + "attack");
                    }
                    else
                    {
                        PuyoScreen.t_dattack[j] = content.Load<Texture2D>("dino" + (j + 1) + "walk");
                    }

                    PuyoScreen.a_dattack[j] = new Animation(ANIMATION.DINO_ATTACK_ANIM[j, 0], ANIMATION.DINO_ATTACK_ANIM[j, 1], ANIMATION.DINO_ATTACK_ANIM[j, 2], ANIMATION.DINO_ATTACK_ANIM[j, 3], PuyoScreen.t_dattack[j]);

                    PuyoScreen.t_dwalk[j] = content.Load<Texture2D>("dino" + (j + 1) + "walk");
                    PuyoScreen.a_dwalk[j] = new Animation(ANIMATION.DINO_WALK_ANIM[j, 0], ANIMATION.DINO_WALK_ANIM[j, 1], ANIMATION.DINO_WALK_ANIM[j, 2], ANIMATION.DINO_WALK_ANIM[j, 3], PuyoScreen.t_dwalk[j]);
                }
            }

            //Load the dinos for this level
            for (int i = 0; i < dinosToUse[Level].Length; i++)
            {
                // Each dino starts at its placement cell, converted to pixels the same way
                // HandleInput converts the cursor, with an X velocity equal to its speed stat;
                // level 2's first dino, id 3 at (7,4), starts at (1200, 300).
                ActorManager.enemies.Add(new Dino(new Vector2(80 * (1 + 2 * dinosPlacement[Level][i].X), 660 - dinosPlacement[Level][i].Y * 90), Vector2.UnitX * STATS.DINO_SPEED[dinosToUse[Level][i]], dinosToUse[Level][i], PuyoScreen.a_dwalk[dinosToUse[Level][i]], PuyoScreen.a_dattack[dinosToUse[Level][i]]));
            }

            base.LoadContent();
        }

        public override void HandleInput(InputState input)
        {
            //If we are in the tutorial, just wait for the credit key to be pressed to return to the game
            if (tut)
            {
                // The press that closes the tutorial is handled only here, so it cannot also
                // select a slot in the same frame.
                if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pi))
                    tut = false;
            }
            else
            {
                if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi))
                {
                    // paused is set before the in-game menu is added, and the menu receives this
                    // screen.
                    paused = true;
                    this.ScreenManager.AddScreen(new IGMenuScreen(this), ControllingPlayer);
                }

                //Move the cursor
                if (input.isNewDirectional(DIRECTION.UP, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.DPadUp, ControllingPlayer, out pi))
                {
                    if (curY < 5)
                        curY++;
                }

                if (input.isNewDirectional(DIRECTION.DOWN, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.DPadDown, ControllingPlayer, out pi))
                {

                    if (curY > 0)
                        curY--;
                }

                if (input.isNewDirectional(DIRECTION.LEFT, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.DPadLeft, ControllingPlayer, out pi))
                {
                    if (curX > 0)
                        curX--;
                }

                if (input.isNewDirectional(DIRECTION.RIGHT, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.DPadRight, ControllingPlayer, out pi))
                {
                    // Clamps to column 3, the last placement column.
                    if (curX < 3)
                        curX++;
                    else
                        curX = 3;
                }

                //Select a unit or put one down
                if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pi))
                {
                    //Check if this gridpoints allows units to spawn
                    if (curY == 5 && !usedUnits[curX] && curX < unitsToUse[Level].Length)
                    {
                        // Picking a slot drops the cursor to row 4 so the next A press places the
                        // unit; A on a used slot, or on a column past the level's slot count,
                        // matches neither branch and does nothing.
                        selectedUnit = curX;
                        curY = 4;
                    }
                    else if (selectedUnit != -1 && curY < 5)
                    {
                        // The unit spawns at the cell position 80*(1+2*curX) by 660-90*curY; for
                        // example, cell (2,1) gives (400, 570), the same formula used for dino
                        // placement.
                        ActorManager.addUnit(unitsToUse[Level][selectedUnit], new Vector2(80 * (1 + 2 * curX), 660 - curY * 90), PuyoScreen.a_hwalk[unitsToUse[Level][selectedUnit]], PuyoScreen.a_hattack[unitsToUse[Level][selectedUnit]], 1);

                        usedUnits[selectedUnit] = true;
                        selectedUnit = -1;

                        // done is set first and cleared again by the loop below if any slot of
                        // this level is still unused; with level 2's two slots it stays true after
                        // the second placement.
                        done = true;

                        //We can set the level to to active as long as we still have a free spawn position
                        for (int i = 0; i < unitsToUse[Level].Length; i++)
                        {
                            if (!usedUnits[i])
                            {
                                done = false;
                                break;
                            }
                        }
                    }
                }
            }

            base.HandleInput(input);
        }

        /// <summary>
        /// Updates the screen if the level has started
        /// </summary>
        /// <param name="gameTime">Contains information on the times in the system</param>
        /// <param name="otherScreenHasFocus">Tells whether this screen has the focus or not</param>
        /// <param name="coveredByOtherScreen">Tells whether this screen is covered by another or not</param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // frameDelay gathers elapsed milliseconds; once it passes 30 it resets to zero and
            // frame steps forward, so frame advances at most once per update.
            frameDelay += gameTime.ElapsedGameTime.Milliseconds;

            //Update the animation
            if (frameDelay > 30)
            {
                frameDelay = 0;
                frame++;
            }

            // Actors move only after all slots are placed; before that, the dinos stay where
            // LoadContent put them.
            if (done)
            {
                ActorManager.updateActors(gameTime.ElapsedGameTime.Milliseconds);

                //If we killed all the dinos, go to the next level
                if (ActorManager.countDinos() == 0)
                {
                    // A win exits, clears the actors and pushes the debriefing with the win flag.
                    // Level 0 unlocks mini game index 4 and level 1 unlocks index 5; level 2
                    // instead grants achievement 7 once and queues its screen in unlockedThings
                    // for the debriefing to show.
                    ExitScreen();
                    Game1.SaveHighScores();
                    ActorManager.clearAll();
                    this.ScreenManager.AddScreen(new RunDebriefingScreen(true, calledFromGame), ControllingPlayer);
                    if (Level < 2)
                    {
                        Score.unlockedMiniGames[3+Level+1] = true;
                    }
                    else if (!Score.Achievement[7])
                    {
                        Score.Achievement[7] = true;
                        Game1.screenManager.unlockedThings.Add((GameScreen)(new newAchievementScreen(7)));
                    }

                    Game1.SaveHighScores();
                }

                // A dino whose X drops below zero has crossed the left edge of the field, which
                // ends the level as a loss.
                for (int i = 0; i < ActorManager.enemies.Count(); i++)
                {
                    Dino d = (Dino)ActorManager.enemies[i];
                    if (d.Position.X < 0)
                    {
                        ExitScreen();
                        ActorManager.clearAll();
                        this.ScreenManager.AddScreen(new RunDebriefingScreen(false, calledFromGame), ControllingPlayer);
                    }
                }
            }


            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(new Color(255, 220, 188));

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            //Draw the background (3 layers)
            for (int i = 2; i >= 0; i--)
            {
                // Layers are drawn from index 2 down to 0, so background0 ends up on top.
                spriteBatch.Draw(background[i], Vector2.Zero, Color.White);
            }

            for (int i = 0; i < 8; i++)
            {
                // Eight copies of the puzzlebox texture tile a strip along the top edge behind the
                // slot row.
                spriteBatch.Draw(stone, new Vector2(i * stone.Width, 0f), Color.White);
            }

            //Draw the units
            for (int i = 0; i < unitsToUse[Level].Length; i++)
            {
                // Each slot shows its unit's first walk frame at half scale, anchored
                // bottom-centre at x = 80*(1+2*i) and y = 100, and greyed out once used.
                spriteBatch.Draw(PuyoScreen.a_hwalk[unitsToUse[Level][i]].texture, new Vector2((1 + 2 * i) * 1280 / 16, 100), PuyoScreen.a_hwalk[unitsToUse[Level][i]].getCurrentModuleRect(0), usedUnits[i] ? Color.DarkGray : Color.White, 0f, new Vector2(PuyoScreen.a_hwalk[unitsToUse[Level][i]].getModuleWidth() / 2, PuyoScreen.a_hwalk[unitsToUse[Level][i]].getModuleHeight()), 0.5f, SpriteEffects.None, 0f);
            }

            for (int i = 0; i < 8; i++)
            {
                // Vertical lines every 160 px mark the eight columns from y 255 down to the bottom
                // of the screen.
                Drawing.drawLine(spriteBatch, i * 640 / 4, 255, i * 640 / 4, 720, Color.YellowGreen);
            }

            for (int i = 0; i < 5; i++)
            {
                // Horizontal lines fall halfway between row centres: i = 0 gives 615, and i = 4
                // gives 255, the top edge of row 4.
                Drawing.drawLine(spriteBatch, 0, (int)(660 - (0.5 + i) * 90), 1280, (int)(660 - (0.5 + i) * 90), Color.YellowGreen);
            }

            //Get our actors and draw them
            ActorManager.drawActors.Clear();

            // Only non-idle units, enemies and carcases go into the shared drawActors list, which
            // is rebuilt each frame and ordered with Actor.Compare before drawing.
            foreach (Actor a in ActorManager.units)
            {
                if (!a.IsIdle)
                {
                    ActorManager.drawActors.Add(a);
                }
            }
            foreach (Enemy e in ActorManager.enemies)
            {
                if (!e.IsIdle)
                {
                    ActorManager.drawActors.Add(e);
                }
            }
            foreach (Actor c in ActorManager.carcases)
            {
                if (!c.IsIdle)
                {
                    ActorManager.drawActors.Add(c);
                }
            }

            ActorManager.InsertionSort(ActorManager.drawActors, Actor.Compare);

            //If we are not finished, then draw the rest of the interface
            if (!done)
            {
                //This is the blue circle that indicates where units are placed
                if (selectedUnit == -1)
                {
                    if (curY > 4)
                    {
                        // In the slot row, the arrow sits over the slot at y = 720 - 5.5*90 - 60 =
                        // 165.
                        spriteBatch.Draw(a_arrow.texture, new Vector2((curX + 0.5f) * 1280 / 8f, 720f - (curY + 0.5f) * 90 - 60), a_arrow.getCurrentModuleRect(frame % a_arrow.count), Color.White, 0f, new Vector2(a_arrow.getModuleWidth() / 2, a_arrow.getModuleHeight() / 2), 1f, SpriteEffects.None, 0f);
                    }
                    else
                    {
                        // In placement rows, the spawn marker is centred at 660 - 90*curY, the
                        // same height a placed unit gets.
                        spriteBatch.Draw(a_spawnPos.texture, new Vector2((curX + 0.5f) * 1280 / 8f, 720 - curY * 90 - 60), a_spawnPos.getCurrentModuleRect(frame % a_spawnPos.count), Color.White, 0f, new Vector2(a_spawnPos.getModuleWidth() / 2, a_spawnPos.getModuleHeight() / 2), 1f, SpriteEffects.None, 0f);
                    }
                }
                else//Each time we select a unit the cursor shows that unit, semi-transparent
                {
                    // The held unit is drawn at alpha 100 of 255, anchored at the bottom-centre of
                    // its frame like a placed actor.
                    spriteBatch.Draw(PuyoScreen.a_hwalk[unitsToUse[Level][selectedUnit]].texture, new Vector2((curX + 0.5f )* 1280 / 8, 720 - curY * 90 - 60), PuyoScreen.a_hwalk[unitsToUse[Level][selectedUnit]].getCurrentModuleRect(0), new Color(255, 255, 255, 100), 0f, new Vector2(PuyoScreen.a_hwalk[unitsToUse[Level][selectedUnit]].getModuleWidth() / 2, PuyoScreen.a_hwalk[unitsToUse[Level][selectedUnit]].getModuleHeight()), 1f, SpriteEffects.None, 0f);
                }
            }
            

            //Draw the active actors and the hp bars
            foreach (Actor a in ActorManager.drawActors)
            {
                // Actors are drawn after the cursor, so they cover it; each sprite is anchored at
                // the bottom-centre of its frame.
                spriteBatch.Draw(a.Anim.texture, a.Position, a.Anim.getCurrentModuleRect(a.Frame), a.color, 0f, new Vector2(a.Anim.getModuleWidth() / 2, a.Anim.getModuleHeight()), 1f, SpriteEffects.None, 0f);

                // Actors of type 19 get no life bar.
                if (a.type != 19)
                {
                    PuyoScreen.drawLifeBar(spriteBatch, a.lives, a.totalLives, a.Position);
                }
            }

            if (tut)
            {
                // The tutorial panel is drawn last so it covers the field; the text is scaled by
                // 0.7 and centred on (740, 360) using its measured size times the same scale.
                spriteBatch.Draw(tutTex, new Vector2(640 - tutTex.Width / 2, 360 - tutTex.Height / 2), Color.White);
                spriteBatch.DrawString(ScreenManager.Font, "Position your units and\ndont let the dinos\nthrough", new Vector2(740, 360) - ScreenManager.Font.MeasureString("Position your units and\ndont let the dinos\nthrough") * 0.7f / 2, Color.Yellow, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

    }
}
