/*
 * Builds screens through the shared TestGame harness and checks that they come up. One case runs
 * the logo frame by frame until the main menu replaces it. The other makes each screen type with
 * the constructor arguments its callers use and adds it for pad one. Board screens also get up to
 * 600 frames to raise doneLoading. The harness is reset after every screen, and Score.maxColors is
 * set again each time, so each screen starts from the same global state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using QuabeNix;
using Xunit;

namespace PuyoDefense.Tests
{
    public class BootTests
    {
        // The logo fades in, holds, fades out and hands over to the main menu.
        [Fact]
        public void LogoGivesWayToMainMenu()
        {
            TestGame.Reset();
            TestGame.Manager.AddScreen(new Logo(), null);
            // After 60 frames the logo must still be on top. Until then allows up to 600 frames
            // for mainMenu to take its place.
            TestGame.Frames(60);
            Assert.IsType<Logo>(TestGame.Top);
            TestGame.Until<mainMenu>(600);
        }

        // Every screen the game adds finds its content, built with the arguments its callers pass.
        [Fact]
        public void EveryScreenLoadsItsContent()
        {
            TestGame.Reset();
            // 18 matches the two 18-entry rosters built from Enumerable.Range(0, 18) below.
            Score.maxColors = 18;
            var screens = new List<Func<GameScreen>>
            {
                () => new Logo(), () => new mainMenu(), () => new HelpScreen(), () => new OptionScreen(),
                () => new TrophyScreen(), () => new MiniGameScreen(), () => new RaceSelectScreen(), () => new purchaseScreen(),
                () => new VSTerrainPick(PlayerIndex.One, PlayerIndex.Two), () => new VsUnitSelectScreen(PlayerIndex.One, PlayerIndex.Two, 4),
                () => new VsDebriefingScreen(true, PlayerIndex.One, PlayerIndex.Two), () => new unitSelectScreen(), () => new dinoSelectScreen(),
                () => new newLevelScreen(), () => new newUnitScreen(5), () => new newDinoScreen(5), () => new newAchievementScreen(3),
                () => new newGemScreen(null, 0), () => new newGemScreen(null, 1), () => new newGemScreen(null, 2),
                () => new debriefingScreen(true), () => new dinoDebriefingScreen(false), () => new congratulationScreen(),
                () => new runScreen(0), () => new runScreen(2, false), () => new RunDebriefingScreen(true, false),
                () => new feedScreen(0), () => new feedDebriefingScreen(true, 100, 1, false),
                () => new ShootScreen(0, true), () => new puzzleScreen(0, true), () => new puzzleScreen(2, false),
                () => new PumpItGameScreen(0),
                () => new IGMenuScreen(new mainMenu()), () => new ConfirmationScreen(new mainMenu(), new mainMenu(), CONFIRMATION_TYPE.CLOSE),
                () => new PuyoScreen(false), () => new PuyoScreen(true), () => new inGameTutorialScreen(),
                () => new PuyoScreen(PlayerIndex.Two, new List<int> { 0, 1, 2, 3 }, new List<int> { 0, 1, 2, 3 }, 5),
            };
            // Every caveman and every dino type in a roster of its own, as the select screens hand on.
            screens.Add(() => new PuyoScreen(Enumerable.Range(0, 18).ToList(), false));
            screens.Add(() => new PuyoScreen(Enumerable.Range(0, 18).ToList(), true));
            foreach (Func<GameScreen> make in screens)
            {
                GameScreen screen = make();
                TestGame.Manager.AddScreen(screen, PlayerIndex.One);
                // Only PuyoScreen is waited on. Any other screen passes once AddScreen returns
                // without throwing.
                if (screen is PuyoScreen)
                    for (int i = 0; i < 600 && !screen.doneLoading; i++)
                        TestGame.Frames(1);
                // The failure message is the screen's type name, so a failure names the board that
                // never finished loading.
                Assert.True(!(screen is PuyoScreen) || screen.doneLoading, screen.GetType().Name);
                TestGame.Reset();
                Score.maxColors = 18;
            }
        }
    }
}
