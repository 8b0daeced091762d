/*
 * Plays campaign levels through TestGame and checks the rules of the board and the actors. Most
 * cases start a level with Resume and Play. They then either write stones straight into a private
 * board array and call checkForCombos, or push a life total to 0 or below and run one frame to
 * reach a debriefing. Actor cases call ActorManager and single actors directly with fixed
 * millisecond steps. Score, PuyoScreen and ActorManager are used through static members, so each
 * case first sets the globals it reads.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using QuabeNix;
using Xunit;

namespace PuyoDefense.Tests
{
    public class CampaignTests
    {
        /// <summary>
        /// Resumes the given level, with its real level defaulting to 0, and returns that board
        /// after Play.
        /// </summary>
        static PuyoScreen StartLevel(int level, int realLevel = 0)
        {
            return TestGame.Play(TestGame.Resume<PuyoScreen>(level, realLevel));
        }

        /// <summary>
        /// Writes colour into cells [column, 0] to [column, rows - 1] of the named board array. For
        /// example, Fill(level, "playfield", 0, 4, 1) sets four cells of column 0 to colour 1,
        /// starting at row 0, the bottom row; row 11 is the top.
        /// </summary>
        static void Fill(PuyoScreen board, string field, int column, int rows, int colour)
        {
            // The cast gives the live array the screen holds, so the writes land on the board that
            // checkForCombos reads.
            int[,] cells = (int[,])TestGame.Get(board, field);
            for (int j = 0; j < rows; j++)
                cells[column, j] = colour;
        }

        // Egg 2 opens the level; a broken group sends its caveman down the lane the right
        // stick picked; dinos walk in from the right; the dino base at 0 wins.
        [Fact]
        public void HumanLevelSpawnsCavemenAndIsWonOnTheDinoBase()
        {
            PuyoScreen level = StartLevel(0);
            Assert.False(PuyoScreen.PLAY_AS_DINOS);
            // Lanes sit 90 apart, from 300 to 660. One right-stick push of (0, 1) from 660 moves
            // the spawn point up one lane, to 570.
            PuyoScreen.spawnPoint.Y = 660;
            TestGame.Send(level, PlayerIndex.One, Vector2.Zero, new Vector2(0, 1));
            Assert.Equal(570, PuyoScreen.spawnPoint.Y);

            // A column of COLOR_BREAK_POINT[1] stones of colour 1 is enough to break. The break
            // summons a caveman of type 1.
            Fill(level, "playfield", 0, COLORS.COLOR_BREAK_POINT[1], 1);
            Assert.True(level.checkForCombos());
            TestGame.Frames(1);
            // Single also proves that only one caveman turned active. It must stand on lane 570,
            // the lane the stick chose.
            Actor caveman = ActorManager.units.Single(u => !u.IsIdle);
            Assert.Equal(1, caveman.type);
            Assert.Equal(570, caveman.Position.Y);
            // The broken column's bottom cell now reads -1, the value of an emptied cell.
            Assert.Equal(-1, ((int[,])TestGame.Get(level, "playfield"))[0, 0]);

            // Bounded at 600 frames, so a dino that never appears fails at First and does not
            // hang.
            for (int i = 0; i < 600 && !ActorManager.enemies.Any(d => !d.IsIdle); i++)
                TestGame.Frames(1);
            Actor dino = ActorManager.enemies.First(d => !d.IsIdle);
            Assert.True(dino.Position.X > 1280);

            // Zero dino life plus one frame ends the level. Until allows 5 frames for the
            // debriefing, and its private win flag must be true.
            Score.dinoLife = 0;
            TestGame.Frames(1);
            Assert.True((bool)TestGame.Get(TestGame.Until<debriefingScreen>(5), "win"));
        }

        // On a river level a land caveman summoned on a water lane is refused with a message.
        [Fact]
        public void CavemanOnTheWrongTerrainIsRefused()
        {
            // Level 9 loads as level type 5, a river level.
            PuyoScreen level = StartLevel(9);
            Assert.Equal(5, PuyoScreen.currentLevelType);
            // Picks the first caveman type from 0 to 3 whose terrain is not BOTH, so it can stand
            // on only one kind of lane.
            int land = Enumerable.Range(0, 4).First(t => STATS.UNIT_TERRAIN[t] != LANE_TYPE.BOTH);
            // Picks the first lane whose terrain is neither BOTH nor the caveman's own, so the
            // summon there has to be refused.
            PuyoScreen.spawnPoint.Y = new[] { 300, 390, 480, 570, 660 }.First(y => ActorManager.getLaneTerrain(y) != LANE_TYPE.BOTH && ActorManager.getLaneTerrain(y) != STATS.UNIT_TERRAIN[land]);
            Fill(level, "playfield", 0, COLORS.COLOR_BREAK_POINT[land], land);
            Assert.True(level.checkForCombos());
            TestGame.Frames(1);
            // No unit turned active. An active message with the refusal text shows instead.
            Assert.DoesNotContain(ActorManager.units, u => !u.IsIdle);
            Assert.Contains(ActorManager.messages, m => !m.isIdle && m.message == "That caveman does not go there");
        }

        // A stone in the top row, or the player's base under 0, loses the level.
        [Fact]
        public void FullBoardOrFallenBaseLoses()
        {
            PuyoScreen level = StartLevel(0);
            ((int[,])TestGame.Get(level, "playfield"))[2, 11] = 0;
            TestGame.Frames(1);
            Assert.False((bool)TestGame.Get(TestGame.Until<debriefingScreen>(5), "win"));

            // A fresh level is needed for the second way of losing, since the first one already
            // ended its level.
            level = StartLevel(0);
            Score.playerLife = -1;
            TestGame.Frames(1);
            Assert.False((bool)TestGame.Get(TestGame.Until<debriefingScreen>(5), "win"));
        }
    
        // One frame of actors, as ScreenManager.Update and PuyoScreen.Update run them.
        static void Step(int ms)
        {
            // Lets actor cases advance time without drawing or input, at whatever millisecond step
            // each case picks.
            ActorManager.update(ms);
            ActorManager.updateActors(ms);
        }

        // The first egg 2 runs the tutorial; A steps its texts, play moves its action steps;
        // at its end the viewed flag is saved and the real level starts.
        [Fact]
        public void TutorialStepsThroughAndStartsTheLevel()
        {
            mainMenu menu = TestGame.Menu();
            // Opening egg 2 with a centred stick gives the tutorial here. tutorialViewed is
            // already true when it starts.
            inGameTutorialScreen tutorial = TestGame.Play(TestGame.OpenEgg<inGameTutorialScreen>(menu, Vector2.Zero));
            Assert.True(Score.tutorialViewed);
            // At each of the 12 steps, tutorialStep must equal the loop index, so each action
            // below has to advance it exactly once.
            for (int step = 0; step < 12; step++)
            {
                Assert.Equal(step, (int)TestGame.Get(tutorial, "tutorialStep"));
                // Steps 3, 7 and 9 wait on game state and not on A. Score.time is set to 5001, two
                // dinos are added on lane 480 at x 1300, and playerLife is set to 140. Every other
                // step takes A.
                if (step == 3) Score.time = 5001;
                else if (step == 7)
                    for (int dino = 0; dino < 2; dino++)
                        ActorManager.addDino(0, new Vector2(1300, 480), PuyoScreen.a_dwalk[0], PuyoScreen.a_dattack[0], 1);
                else if (step == 9) Score.playerLife = 140;
                else TestGame.Press(tutorial, Buttons.A);
                TestGame.Frames(2);
            }
            TestGame.Frames(1);
            // A newLevelScreen may sit on top of the new level. In that case the screen second
            // from the top, the first one after the top in reversed order, is checked.
            Assert.IsType<PuyoScreen>(TestGame.Top.GetType() == typeof(newLevelScreen) ? TestGame.Manager.GetScreens().Reverse().Skip(1).First() : TestGame.Top);
            Assert.DoesNotContain(tutorial, TestGame.Manager.GetScreens());
            // SavedFile is read as XML text, so the check looks for the saved element itself.
            Assert.Contains("<tutorialViewed>true</tutorialViewed>", TestGame.SavedFile());
        }

        // A won odd level counts up, shows the unlocked caveman, then moves on to
        // the next level and saves; a lost one goes back to the menu where it was.
        [Fact]
        public void DebriefingShowsUnlocksThenGoesToTheNextLevel()
        {
            // Level 1 played as real level 1 is an odd level, and its win unlocks a caveman.
            PuyoScreen level = StartLevel(1, 1);
            Score.levelScore = 500;
            Score.dinoLife = 0;
            TestGame.Frames(1);
            debriefingScreen debriefing = TestGame.Until<debriefingScreen>(5);
            Assert.Equal(5, Score.maxColors);
            // The first A finishes the count, so counter[0] shows the whole 500. The second A
            // brings up the unlock screen.
            TestGame.Press(debriefing, Buttons.A);
            Assert.Equal(500, ((int[])TestGame.Get(debriefing, "counter"))[0]);
            TestGame.Press(debriefing, Buttons.A);
            TestGame.Press(TestGame.Until<newUnitScreen>(5), Buttons.A);
            // 60 frames let the dismissed unlock screen close, so the debriefing is on top again
            // for the A that moves on to level 2.
            TestGame.Frames(60);
            Assert.Same(debriefing, TestGame.Top);
            TestGame.Press(debriefing, Buttons.A);
            Assert.Equal(2, Score.level);
            Assert.Equal(2, Score.normalLevelCounter);
            Assert.IsType<PuyoScreen>(TestGame.Top);
            Assert.Contains("<_level>2</_level>", TestGame.SavedFile());

            // Level 4 is lost by setting player life to -1. A on its debriefing returns to the
            // main menu, and Score.level stays 4.
            level = StartLevel(4);
            Score.playerLife = -1;
            TestGame.Frames(1);
            TestGame.Press(TestGame.Until<debriefingScreen>(5), Buttons.A);
            Assert.IsType<mainMenu>(TestGame.Top);
            Assert.Equal(4, Score.level);
        }

        // Real level 7 unlocks the rainbow stone; a third cascade in a row earns trophy 3.
        [Fact]
        public void GemUnlockAndCascadeTrophyAreQueued()
        {
            // Level 8 played as real level 7.
            PuyoScreen level = StartLevel(8, 7);
            // Columns 0, 1 and 2 are filled and broken one after another, which counts as three
            // cascades in a row.
            for (int cascade = 0; cascade < 3; cascade++)
            {
                Fill(level, "playfield", cascade, COLORS.COLOR_BREAK_POINT[0], 0);
                Assert.True(level.checkForCombos());
            }
            Assert.True(Score.Achievement[3]);
            // The trophy screen is only queued in unlockedThings at this point. The gem unlock and
            // its screen follow after the winning frame.
            Assert.Contains(TestGame.Manager.unlockedThings, s => s is newAchievementScreen);
            Score.dinoLife = 0;
            TestGame.Frames(1);
            Assert.True(Score.unlockedGems[0]);
            Assert.Contains(TestGame.Manager.unlockedThings, s => s is newGemScreen);
        }

        // Past eight types the roster is picked first; Start needs exactly eight.
        [Fact]
        public void UnitSelectStartsTheLevelWithEightPicked()
        {
            mainMenu menu = TestGame.Menu();
            Score.tutorialViewed = true;
            // Level 11 with 10 colours gives more than eight types, so the roster must be picked
            // before the level starts.
            Score.level = 11;
            Score.maxColors = 10;
            unitSelectScreen select = TestGame.OpenEgg<unitSelectScreen>(menu, Vector2.Zero);
            TestGame.Press(select, Buttons.A);
            // With a single pick, Start leaves the select screen on top.
            TestGame.Press(select, Buttons.Start);
            Assert.Same(select, TestGame.Top);
            for (int i = 0; i < 8; i++)
            {
                TestGame.Press(select, Buttons.DPadRight);
                TestGame.Press(select, Buttons.A);
            }
            // Whatever the presses past the eighth pick do, the roster the level receives is
            // exactly types 0 to 7.
            TestGame.Press(select, Buttons.A);
            TestGame.Press(select, Buttons.Start);
            PuyoScreen level = Assert.IsType<PuyoScreen>(TestGame.Top);
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, (System.Collections.Generic.List<int>)TestGame.Get(level, "humansToUse"));

            menu = TestGame.Menu();
            Score.tutorialViewed = true;
            // Level 44 with normalLevelCounter 40 falls in the dino campaign, so the egg opens the
            // dino select and the level plays as dinos.
            Score.level = 44;
            Score.normalLevelCounter = 40;
            Score.maxColors = 9;
            dinoSelectScreen dinoSelect = TestGame.OpenEgg<dinoSelectScreen>(menu, Vector2.Zero);
            // Start is tried after every pick. Only after the eighth pick does the level take over
            // the top, holding types 1 to 8.
            for (int i = 0; i < 8; i++)
            {
                TestGame.Press(dinoSelect, Buttons.DPadLeft);
                TestGame.Press(dinoSelect, Buttons.A);
                TestGame.Press(dinoSelect, Buttons.Start);
            }
            level = Assert.IsType<PuyoScreen>(TestGame.Top);
            Assert.True(PuyoScreen.PLAY_AS_DINOS);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, (System.Collections.Generic.List<int>)TestGame.Get(level, "dinosToUse"));
        }

        // The last human level switches sides, the dino levels drive the right board
        // against cavemen from the left, and the end of the dino campaign raises the difficulty.
        [Fact]
        public void CampaignEndSwitchesSidesAndRaisesDifficulty()
        {
            // Level 33 played as real level 29 is the last human level. Its win brings the
            // congratulation, switches sides, sets trophy 4 and sets maxColors to 4.
            PuyoScreen level = StartLevel(33, 29);
            Score.dinoLife = 0;
            TestGame.Frames(1);
            congratulationScreen congratulation = TestGame.Until<congratulationScreen>(5);
            Assert.True(PuyoScreen.PLAY_AS_DINOS);
            Assert.True(Score.Achievement[4]);
            Assert.Equal(4, Score.maxColors);
            // The first A shows the trophy screen. After that screen is dismissed and 60 frames
            // pass, a second A starts level 34 as the dinos.
            TestGame.Press(congratulation, Buttons.A);
            TestGame.Press(TestGame.Until<newAchievementScreen>(5), Buttons.A);
            TestGame.Frames(60);
            TestGame.Press(congratulation, Buttons.A);
            Assert.Equal(34, Score.level);
            PuyoScreen dinoLevel = TestGame.Play(Assert.IsType<PuyoScreen>(TestGame.Top));
            Assert.True(PuyoScreen.PLAY_AS_DINOS);

            // On dino levels the right stick moves P2spawnPoint by the same 90 per push, from 660
            // to 570.
            PuyoScreen.P2spawnPoint.Y = 660;
            TestGame.Send(dinoLevel, PlayerIndex.One, Vector2.Zero, new Vector2(0, 1));
            Assert.Equal(570, PuyoScreen.P2spawnPoint.Y);
            int score = Score.levelScore;
            // One stone short of DINO_COLOR_BREAK_POINT[1] does not break and leaves levelScore
            // unchanged. A full column of colour 0 does break, and it sends a dino down lane 570.
            Fill(dinoLevel, "P2playfield", 2, COLORS.DINO_COLOR_BREAK_POINT[1] - 1, 1);
            Assert.False(dinoLevel.checkForCombosP2());
            Assert.Equal(score, Score.levelScore);
            Fill(dinoLevel, "P2playfield", 0, COLORS.DINO_COLOR_BREAK_POINT[0], 0);
            Assert.True(dinoLevel.checkForCombosP2());
            TestGame.Frames(1);
            Assert.Contains(ActorManager.enemies, d => !d.IsIdle && d.Position.Y == 570);
            for (int i = 0; i < 600 && !ActorManager.units.Any(u => !u.IsIdle); i++)
                TestGame.Frames(1);
            // Cavemen enter from the left here, so the first active one is still left of x 640.
            Assert.True(ActorManager.units.First(u => !u.IsIdle).Position.X < 640);
            // On dino levels the player wins by bringing the human base below 0. The result shows
            // as a dinoDebriefingScreen with win true.
            Score.playerLife = -1;
            TestGame.Frames(1);
            Assert.True((bool)TestGame.Get(TestGame.Until<dinoDebriefingScreen>(5), "win"));

            // Level 63 played as real level 59 ends the dino campaign. A on the congratulation
            // sets difficulty 1, the human side and level 0.
            level = StartLevel(63, 59);
            Assert.True(PuyoScreen.PLAY_AS_DINOS);
            Score.playerLife = -1;
            TestGame.Frames(1);
            congratulation = TestGame.Until<congratulationScreen>(5);
            TestGame.Press(congratulation, Buttons.A);
            Assert.Equal(1, Score.difficulty);
            Assert.False(PuyoScreen.PLAY_AS_DINOS);
            Assert.Equal(0, Score.level);
            // Presses through however many trophy screens are on top, with 60 frames after each,
            // until the congratulation is reached again.
            while (TestGame.Top is newAchievementScreen)
            {
                TestGame.Press(TestGame.Top, Buttons.A);
                TestGame.Frames(60);
            }
            TestGame.Press(congratulation, Buttons.A);
            Assert.Equal(1, Score.level);
            Assert.IsType<PuyoScreen>(TestGame.Top);
            Assert.False(PuyoScreen.PLAY_AS_DINOS);
        }

        // The pause menu's restart rebuilds the last human level as a human level.
        [Fact]
        public void RestartingTheLastHumanLevelKeepsTheHumanSide()
        {
            PuyoScreen level = StartLevel(33);
            // Two downs from resume select restart. The confirmation's A builds a new board, which
            // stays on the human side even at level 33.
            IGMenuScreen pause = TestGame.Pause(level);
            TestGame.Press(pause, Buttons.DPadDown);
            TestGame.Press(pause, Buttons.DPadDown);
            TestGame.Press(pause, Buttons.A);
            TestGame.Press(TestGame.Until<ConfirmationScreen>(5), Buttons.A);
            PuyoScreen restarted = Assert.IsType<PuyoScreen>(TestGame.Top);
            Assert.NotSame(level, restarted);
            Assert.False(PuyoScreen.PLAY_AS_DINOS);
        }

        // What an animation frame sets off happens once, though each frame lasts two updates:
        // the spit on frame 10, the crest's hit on frame 21, the tail's hit on frame 25, the
        // trap laid on frame 77.
        [Fact]
        public void FrameEventsHappenOncePerFrame()
        {
            PuyoScreen level = StartLevel(0);
            // Dino types 1, 6 and 8 and unit type 8 are loaded so that their animations exist
            // before the actors below use them.
            level.loadDino(1);
            level.loadDino(6);
            level.loadDino(8);
            level.loadUnit(8);
            ActorManager.clearAll();
            ActorManager.addUnit(0, new Vector2(700, 480), PuyoScreen.a_hwalk[0], PuyoScreen.a_hattack[0], 0);
            // One update after addUnit, so the caveman can be taken from units with Single.
            ActorManager.update(16);
            Actor caveman = ActorManager.units.Single();

            ActorManager.addDino(6, new Vector2(900, 480), PuyoScreen.a_dwalk[6], PuyoScreen.a_dattack[6], 1);
            Dino spitter = (Dino)ActorManager.enemies.Last();
            // Runs 16 ms updates until the attack passes frame 10. Each frame lasts two updates,
            // so exactly one projectile may be pending.
            for (int i = 0; i < 200 && !(spitter.Anim == PuyoScreen.a_dattack[6] && spitter.Frame > 10); i++)
                spitter.update(16);
            Assert.Single(ActorManager.enemiesToAdd.OfType<DinoProjectile>());

            ActorManager.addDino(1, new Vector2(900, 480), PuyoScreen.a_dwalk[1], PuyoScreen.a_dattack[1], 1);
            Dino crest = (Dino)ActorManager.enemies.Last();
            crest.opponent = caveman;
            // With the caveman as its opponent, the crest must take exactly one damage off its
            // lives by the time frame 22 is reached, not two.
            crest.startAttack();
            int lives = caveman.lives;
            for (int i = 0; i < 200 && crest.Frame <= 21; i++)
                crest.update(16);
            Assert.Equal(lives - crest.damage, caveman.lives);

            ActorManager.addDino(8, new Vector2(900, 570), PuyoScreen.a_dwalk[8], PuyoScreen.a_dattack[8], 1);
            Dino tail = (Dino)ActorManager.enemies.Last();
            // The tail dino is on lane 570 and the caveman is moved beside it, to x 910 on lane
            // 480. Starting at frame 24, at most 20 updates carry it past frame 25.
            caveman.Position = new Vector2(910, 480);
            tail.Frame = 24;
            lives = caveman.lives;
            for (int i = 0; i < 20 && tail.Frame <= 25; i++)
                tail.update(16);
            Assert.Equal(lives - tail.damage, caveman.lives);

            ActorManager.addUnit(8, new Vector2(700, 300), PuyoScreen.a_hwalk[8], PuyoScreen.a_hattack[8], 0);
            ActorManager.update(16);
            Actor builder = ActorManager.units.Last();
            // Setting walkingTime to 8001 ends the builder's walk, so its action frames run. By
            // frame 78, exactly one unit of type 21 must be pending.
            TestGame.Set(builder, "walkingTime", 8001);
            for (int i = 0; i < 400 && builder.Frame <= 77; i++)
                builder.update(16);
            Assert.Single(ActorManager.unitsToAdd, u => u.type == 21);
        }

        // Every walk sheet holds all its frames, and a dino that stops attacking on a frame past
        // its walk cycle walks again from frame 0.
        [Fact]
        public void DinoWalkFramesStayOnTheirSheet()
        {
            PuyoScreen level = StartLevel(0);
            for (int dino = 0; dino < 18; dino++)
            {
                level.loadDino(dino);
                Animation walk = PuyoScreen.a_dwalk[dino];
                // The last walk frame's rectangle must end within the texture height. The failure
                // message names the dino number.
                Assert.True(walk.getCurrentModuleRect(walk.count - 1).Bottom <= walk.texture.Height, "dino " + dino);
            }
            ActorManager.addDino(0, new Vector2(900, 480), PuyoScreen.a_dwalk[0], PuyoScreen.a_dattack[0], 1);
            Dino walker = (Dino)ActorManager.enemies.Last();
            walker.startAttack();
            // While the dino attacks, its frame is put at the walk sheet's count, one past the
            // last walk frame. startWalk must bring it back to 0.
            walker.Frame = PuyoScreen.a_dwalk[0].count;
            walker.startWalk();
            Assert.Equal(0, walker.Frame);
        }

        // A raft takes one land caveman aboard; a second one beside it walks on.
        [Fact]
        public void RaftTakesOneRider()
        {
            PuyoScreen level = StartLevel(0);
            level.loadUnit(12);
            ActorManager.clearAll();
            // A raft of type 12 and two type 0 cavemen start at the same spot on lane 480.
            ActorManager.addUnit(12, new Vector2(400, 480), PuyoScreen.a_hwalk[12], PuyoScreen.a_hattack[12], 0);
            ActorManager.addUnit(0, new Vector2(400, 480), PuyoScreen.a_hwalk[0], PuyoScreen.a_hattack[0], 0);
            ActorManager.addUnit(0, new Vector2(400, 480), PuyoScreen.a_hwalk[0], PuyoScreen.a_hattack[0], 0);
            ActorManager.update(16);
            Raft raft = ActorManager.units.OfType<Raft>().Single();
            raft.update(16);
            ActorManager.update(16);
            Assert.NotNull(raft.sailor);
            // After the raft's update and a second manager update, one caveman is aboard and only
            // the other is still active.
            Assert.Single(ActorManager.units, u => u.type == 0 && !u.IsIdle);
        }

        // The cook stops after seven seconds of walking and leaves a food pile; the pterodon
        // drops its one rock on the caveman it flies over.
        [Fact]
        public void CookDropsFoodAndPterodonDropsOneRock()
        {
            PuyoScreen level = StartLevel(0);
            level.loadDino(10);
            // The type 2 caveman walks in 40 ms steps, up to 400 steps (16 seconds), until an
            // active type 18 unit appears.
            ActorManager.addUnit(2, PuyoScreen.spawnPoint, PuyoScreen.a_hwalk[2], PuyoScreen.a_hattack[2], 0);
            for (int i = 0; i < 400 && !ActorManager.units.Any(u => !u.IsIdle && u.type == 18); i++)
                Step(40);
            Assert.Contains(ActorManager.units, u => !u.IsIdle && u.type == 18);

            ActorManager.clearAll();
            ActorManager.addUnit(0, new Vector2(400, 480), PuyoScreen.a_hwalk[0], PuyoScreen.a_hattack[0], 0);
            ActorManager.addDino(10, Vector2.Zero, PuyoScreen.a_dwalk[10], PuyoScreen.a_dattack[10], 1);
            Step(16);
            Pterodon pterodon = (Pterodon)ActorManager.enemies.Single(d => !d.IsIdle);
            // Up to 3000 steps while the pterodon's X stays above 0, then one more step. released
            // must be set, and there must be exactly one type 19 enemy.
            for (int i = 0; i < 3000 && pterodon.Position.X > 0; i++)
                Step(16);
            Step(16);
            Assert.True(pterodon.released);
            Assert.Equal(1, ActorManager.enemies.Count(d => d.type == 19));
        }
    }
}
