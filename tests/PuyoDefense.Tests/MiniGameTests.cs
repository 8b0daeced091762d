using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using QuabeNix;
using Xunit;

namespace PuyoDefense.Tests
{
    public class MiniGameTests
    {
        // Tapping A outruns the dino; the win unlocks the next run and is saved; Start on the
        // debriefing goes on with the campaign.
        [Fact]
        public void RunIsWonByTappingAndTheCampaignGoesOn()
        {
            runScreen run = TestGame.Resume<runScreen>(6);
            for (int i = 0; i < 1200 && TestGame.Top == run; i++)
            {
                TestGame.Press(run, Buttons.A);
                TestGame.Frames(1);
            }
            RunDebriefingScreen debriefing = Assert.IsType<RunDebriefingScreen>(TestGame.Top);
            Assert.True((bool)TestGame.Get(debriefing, "success"));
            Assert.True(Score.unlockedMiniGames[1]);
            Assert.True(TestGame.SavedProgress().unlockedMiniGames[1]);
            TestGame.Press(debriefing, Buttons.A);
            Assert.Same(debriefing, TestGame.Top);
            TestGame.Press(debriefing, Buttons.Start);
            Assert.Equal(7, Score.level);
            Assert.IsType<PuyoScreen>(TestGame.Top);
        }

        // Standing still, the dino catches the runner; crossing the line with the dino at
        // the runner's heels is still a win, with one debriefing.
        [Fact]
        public void RunIsLostWhenCaught()
        {
            runScreen run = TestGame.Resume<runScreen>(6);
            Assert.False((bool)TestGame.Get(TestGame.Until<RunDebriefingScreen>(1400), "success"));

            run = TestGame.Resume<runScreen>(6);
            ((Actor)TestGame.Get(run, "Tipito")).Position = new Vector2(1290, 496);
            ((Actor)TestGame.Get(run, "Dino")).Position = new Vector2(1285, 496);
            TestGame.Frames(1);
            Assert.True((bool)TestGame.Get(Assert.IsType<RunDebriefingScreen>(TestGame.Top), "success"));
            Assert.Single(TestGame.Manager.GetScreens().OfType<RunDebriefingScreen>());
        }

        // Food dropped from the parent right over the hatchling feeds it; two catches make
        // it fly off, a win with full accuracy.
        [Fact]
        public void FeedingTheHatchlingWins()
        {
            feedScreen feed = TestGame.Resume<feedScreen>(13);
            Actor parent = (Actor)TestGame.Get(feed, "Tipito");
            Actor hatchling = ((List<Actor>)TestGame.Get(feed, "young")).Single();
            Animation food = (Animation)TestGame.Get(feed, "a_food");
            for (int i = 0; i < 1800 && TestGame.Top == feed; i++)
            {
                if (!(bool)TestGame.Get(feed, "foodReleased") && hatchling.velocity.Y == 0 && WouldCatch(new Actor(parent.Position - 80 * Vector2.UnitY, parent.velocity, food, 1.5f * Vector2.UnitY), hatchling))
                    TestGame.Press(feed, Buttons.A);
                TestGame.Frames(1);
            }
            feedDebriefingScreen debriefing = Assert.IsType<feedDebriefingScreen>(TestGame.Top);
            Assert.True((bool)TestGame.Get(debriefing, "success"));
            Assert.Equal(100, (int)TestGame.Get(debriefing, "accuracy"));
            Assert.True(Score.unlockedMiniGames[10]);
            Assert.True(Score.Achievement[10]);
            Assert.True(TestGame.SavedProgress().unlockedMiniGames[10]);
        }

        /// <summary>Follows a dropped food the way feedScreen.Update moves it, to time the drop.</summary>
        static bool WouldCatch(Actor food, Actor hatchling)
        {
            for (int step = 0; step < 200 && food.Position.Y < 720; step++)
            {
                food.update(16);
                if (Math.Abs(food.Position.X - hatchling.Position.X) < food.Anim.getModuleWidth() / 4 &&
                    Math.Abs(food.Position.Y - hatchling.Position.Y + hatchling.Anim.getModuleHeight() * hatchling.size) < hatchling.Anim.getModuleHeight() / 4)
                    return true;
            }
            return false;
        }

        // After the instructions, each tray unit is taken with A and set down in a dino's
        // row; once all are down the fight runs to its end.
        [Fact]
        public void PuzzleRunsOnceAllUnitsArePlaced()
        {
            puzzleScreen puzzle = TestGame.Resume<puzzleScreen>(27);
            TestGame.Press(puzzle, Buttons.A);
            int[] rows = { 4, 3, 1 };
            for (int unit = 0; unit < 3; unit++)
            {
                TestGame.Set(puzzle, "curY", 5);
                TestGame.Set(puzzle, "curX", unit);
                TestGame.Press(puzzle, Buttons.A);
                while ((int)TestGame.Get(puzzle, "curY") > rows[unit])
                    TestGame.Press(puzzle, Buttons.DPadDown);
                Assert.False((bool)TestGame.Get(puzzle, "done"));
                TestGame.Press(puzzle, Buttons.A);
            }
            Assert.True((bool)TestGame.Get(puzzle, "done"));
            RunDebriefingScreen debriefing = TestGame.Until<RunDebriefingScreen>(3000);
            TestGame.Press(debriefing, Buttons.Start);
            Assert.Equal(28, Score.level);
        }

        // Behind the trial check, the grid starts an unlocked mini-game outside the
        // campaign, and its debriefing returns to the grid.
        [Fact]
        public void ReplayGridStartsUnlockedGamesOutsideTheCampaign()
        {
            mainMenu menu = TestGame.Menu();
            Guide.IsTrialMode = false;
            Score.unlockedMiniGames[0] = true;
            MiniGameScreen grid = TestGame.OpenEgg<MiniGameScreen>(menu, new Vector2(1, 0));
            TestGame.Press(grid, Buttons.DPadDown);
            TestGame.Press(grid, Buttons.A);
            Assert.Same(grid, TestGame.Top);
            TestGame.Press(grid, Buttons.DPadUp);
            TestGame.Press(grid, Buttons.A);
            runScreen run = Assert.IsType<runScreen>(TestGame.Top);
            Assert.False((bool)TestGame.Get(run, "calledFromGame"));
            TestGame.Press(TestGame.Until<RunDebriefingScreen>(1400), Buttons.Start);
            Assert.Same(grid, TestGame.Top);
            Assert.Equal(0, Score.level);
        }
    
        /// <summary>
        /// Steps a screen as ScreenManager does, but with the left stick held: the real pad
        /// would centre it again on every frame.
        /// </summary>
        static void Hold(GameScreen screen, Vector2 stick, Buttons[] buttons, int frames, Func<bool> until)
        {
            GameTime time = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16));
            for (int i = 0; i < frames && TestGame.Top == screen && !until(); i++)
            {
                TestGame.Send(screen, PlayerIndex.One, stick, Vector2.Zero, buttons);
                screen.Update(time, false, false);
                screen.Draw(time);
            }
        }

        // The stick aims (its Y flipped by the inverted-axis option), A fires, the stone that
        // meets a dino's pixels takes its life; the clock running out wins, an escaped dino loses.
        [Fact]
        public void SlingshotHitsDinosAndIsWonOnTheClock()
        {
            ShootScreen shoot = TestGame.Resume<ShootScreen>(20);
            TestGame.Send(shoot, PlayerIndex.One, new Vector2(0, 0.5f), Vector2.Zero);
            Assert.Equal(new Vector2(0, 100), (Vector2)TestGame.Get(shoot, "targetSlingPos"));
            Score.invertedAxis = true;
            TestGame.Send(shoot, PlayerIndex.One, new Vector2(0, 0.5f), Vector2.Zero);
            Assert.Equal(new Vector2(0, -100), (Vector2)TestGame.Get(shoot, "targetSlingPos"));
            Score.invertedAxis = false;

            // A stone lands on screen at about (644 + 200 x, 358 + 200 y) of the held stick.
            Vector2 aim = new Vector2(0.28f, 0.15f);
            Hold(shoot, aim, new Buttons[0], 60, () => false);
            Actor dino = ActorManager.enemies.First(d => !d.IsIdle);
            Hold(shoot, aim, new[] { Buttons.A }, 3000, () => (int)TestGame.Get(shoot, "hits") > 0);
            Assert.Equal(1, (int)TestGame.Get(shoot, "hits"));
            Assert.True(dino.lives < STATS.DINO_LIFE[dino.type]);

            TestGame.Set(shoot, "levelTime", 0);
            Hold(shoot, Vector2.Zero, new Buttons[0], 1, () => false);
            shootDebriefingScreen debriefing = Assert.IsType<shootDebriefingScreen>(TestGame.Top);
            Assert.True((bool)TestGame.Get(debriefing, "success"));
            Assert.True(Score.unlockedMiniGames[7]);
            Assert.True(TestGame.SavedProgress().unlockedMiniGames[7]);
            TestGame.Press(debriefing, Buttons.Start);
            Assert.Equal(21, Score.level);

            // Two dinos escaping at once, or one as the clock runs out, end the run only once.
            shoot = TestGame.Resume<ShootScreen>(20);
            Hold(shoot, Vector2.Zero, new Buttons[0], 1, () => false);
            TestGame.Set(shoot, "spawnTimer", 2500);
            Hold(shoot, Vector2.Zero, new Buttons[0], 1, () => false);
            foreach (Actor escaped in ActorManager.enemies.Where(d => !d.IsIdle))
                escaped.Position = new Vector2(-1, 435);
            Hold(shoot, Vector2.Zero, new Buttons[0], 1, () => false);
            Assert.False((bool)TestGame.Get(Assert.IsType<shootDebriefingScreen>(TestGame.Top), "success"));
            Assert.Single(TestGame.Manager.GetScreens().OfType<shootDebriefingScreen>());

            shoot = TestGame.Resume<ShootScreen>(20);
            Hold(shoot, Vector2.Zero, new Buttons[0], 1, () => false);
            ActorManager.enemies.First(d => !d.IsIdle).Position = new Vector2(-1, 435);
            TestGame.Set(shoot, "levelTime", 0);
            Hold(shoot, Vector2.Zero, new Buttons[0], 1, () => false);
            Assert.True((bool)TestGame.Get(Assert.IsType<shootDebriefingScreen>(TestGame.Top), "success"));
            Assert.Single(TestGame.Manager.GetScreens().OfType<shootDebriefingScreen>());
        }
    }
}
