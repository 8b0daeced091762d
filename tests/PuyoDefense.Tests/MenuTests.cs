/*
 * Drives the menus through TestGame as the pads would. Send passes one pad's left stick, right
 * stick and buttons. Press passes a single button. OpenEgg takes an egg's stick direction and
 * returns the screen type asked for. The cases cover picking eggs, versus from side choice to the
 * result, the pause, options, help and trophy screens, trial limits and exit. Guide.IsTrialMode
 * starts as true, and only the cases that need the full game set it to false.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using QuabeNix;
using Xunit;

namespace PuyoDefense.Tests
{
    public class MenuTests
    {
        // The held left stick picks the egg, as mainMenu reads it; A or Start opens it once
        // the egg has cracked.
        [Fact]
        public void HeldStickPicksTheEggAndStartOpensIt()
        {
            mainMenu menu = TestGame.Menu();
            // Each stick vector, held alone, must set curItem to its egg. The centred stick gives
            // egg 2, which is how the campaign cases reach the tutorial and select screens.
            var eggs = new Dictionary<int, Vector2>
            {
                { 2, Vector2.Zero }, { 0, new Vector2(0, -1) }, { 1, new Vector2(1, 0) }, { 3, new Vector2(-1, 0) },
                { 4, new Vector2(-0.7f, 0.7f) }, { 5, new Vector2(0.7f, 0.7f) }, { 6, new Vector2(0, 1) },
            };
            foreach (var egg in eggs)
            {
                TestGame.Send(menu, PlayerIndex.One, egg.Value, Vector2.Zero);
                Assert.Equal(egg.Key, (int)TestGame.Get(menu, "curItem"));
            }
            // Start marks the egg in directionToOpen, but the menu stays on top until the egg
            // cracks. The help screen must follow within 200 frames.
            TestGame.Send(menu, PlayerIndex.One, new Vector2(-1, 0), Vector2.Zero, Buttons.Start);
            Assert.NotEqual(-1, (int)TestGame.Get(menu, "directionToOpen"));
            Assert.Same(menu, TestGame.Top);
            TestGame.Until<HelpScreen>(200);
        }

        // Two pads take a side each, agree on a place unlocked by the campaign, pick their
        // eight, and the two-board match names its winner as "player N".
        [Fact]
        public void VersusRunsFromSideChoiceToTheWinner()
        {
            mainMenu menu = TestGame.Menu();
            // Versus is shut in trial mode. Level 9 with 8 colours sets how much the campaign has
            // unlocked for the place and the picks.
            Guide.IsTrialMode = false;
            Score.level = 9;
            Score.maxColors = 8;
            RaceSelectScreen race = TestGame.OpenEgg<RaceSelectScreen>(menu, new Vector2(0, -1));
            TestGame.Send(race, PlayerIndex.One, new Vector2(1, 0), Vector2.Zero);
            TestGame.Send(race, PlayerIndex.One, Vector2.Zero, Vector2.Zero, Buttons.A);
            // Pad two has not joined yet, so its target is still 0 and it has not decided.
            Assert.Equal(0, (int)TestGame.Get(race, "targetP2"));
            Assert.False((bool)TestGame.Get(race, "p2decided"));
            TestGame.Send(race, PlayerIndex.Two, Vector2.Zero, Vector2.Zero, Buttons.Start);
            TestGame.Send(race, PlayerIndex.One, new Vector2(-1, 0), Vector2.Zero);
            TestGame.Send(race, PlayerIndex.Two, new Vector2(-1, 0), Vector2.Zero);
            // After pad two joins with Start and both pads push left, pad two's target is still 0.
            // Two rights from pad two then set its side before both pads press A.
            Assert.Equal(0, (int)TestGame.Get(race, "targetP2"));
            TestGame.Send(race, PlayerIndex.Two, new Vector2(1, 0), Vector2.Zero);
            TestGame.Send(race, PlayerIndex.Two, new Vector2(1, 0), Vector2.Zero);
            TestGame.Send(race, PlayerIndex.One, Vector2.Zero, Vector2.Zero, Buttons.A);
            TestGame.Send(race, PlayerIndex.Two, Vector2.Zero, Vector2.Zero, Buttons.A);

            VSTerrainPick place = Assert.IsType<VSTerrainPick>(TestGame.Top);
            TestGame.Send(place, PlayerIndex.Two, new Vector2(1, 0), Vector2.Zero);
            TestGame.Send(place, PlayerIndex.Two, new Vector2(1, 0), Vector2.Zero);
            // Two rights from pad two give place 1. The match then reports it as level type 5.
            Assert.Equal(1, (int)TestGame.Get(place, "curItem"));
            TestGame.Send(place, PlayerIndex.One, Vector2.Zero, Vector2.Zero, Buttons.A);
            TestGame.Send(place, PlayerIndex.Two, Vector2.Zero, Vector2.Zero, Buttons.A);

            VsUnitSelectScreen select = Assert.IsType<VsUnitSelectScreen>(TestGame.Top);
            TestGame.Frames(2);
            // Each pad picks eight with A followed by DPadRight, and then both pads press Start.
            foreach (PlayerIndex pad in new[] { PlayerIndex.One, PlayerIndex.Two })
                for (int i = 0; i < 8; i++)
                {
                    TestGame.Send(select, pad, Vector2.Zero, Vector2.Zero, Buttons.A);
                    TestGame.Send(select, pad, Vector2.Zero, Vector2.Zero, Buttons.DPadRight);
                }
            TestGame.Send(select, PlayerIndex.One, Vector2.Zero, Vector2.Zero, Buttons.Start);
            TestGame.Send(select, PlayerIndex.Two, Vector2.Zero, Vector2.Zero, Buttons.Start);

            PuyoScreen match = TestGame.Play(Assert.IsType<PuyoScreen>(TestGame.Top));
            Assert.True(PuyoScreen.VS);
            Assert.Equal(5, PuyoScreen.currentLevelType);
            int[,] dinoBoard = (int[,])TestGame.Get(match, "P2playfield");
            // A stone in the top row of the right board ends the match. The result reads win true,
            // with humanName "player One".
            dinoBoard[3, 11] = 0;
            TestGame.Frames(1);
            VsDebriefingScreen result = TestGame.Until<VsDebriefingScreen>(5);
            Assert.True((bool)TestGame.Get(result, "win"));
            Assert.Equal("player One", (string)TestGame.Get(result, "humanName"));
            TestGame.Press(result, Buttons.A);
            // A on the result returns to the very menu this case started from.
            Assert.Same(menu, TestGame.Top);
        }

        // Start pauses; resume, options and end game do what they say.
        [Fact]
        public void PauseMenuResumesOpensOptionsAndEndsTheGame()
        {
            PuyoScreen level = TestGame.Play(TestGame.Resume<PuyoScreen>(0));
            IGMenuScreen pause = TestGame.Pause(level);
            // The first pause item resumes. Until allows 100 frames for the level to be on top
            // again.
            TestGame.Press(pause, Buttons.A);
            TestGame.Until<PuyoScreen>(100);

            pause = TestGame.Pause(level);
            TestGame.Press(pause, Buttons.DPadDown);
            TestGame.Press(pause, Buttons.A);
            TestGame.Press(Assert.IsType<OptionScreen>(TestGame.Top), Buttons.B);
            Assert.Same(pause, TestGame.Top);
            // B from options leaves the cursor on item 1. Two downs reach item 3, end game, whose
            // confirmation B cancels and A accepts.
            TestGame.Press(pause, Buttons.DPadDown);
            TestGame.Press(pause, Buttons.DPadDown);
            TestGame.Press(pause, Buttons.A);
            ConfirmationScreen sure = Assert.IsType<ConfirmationScreen>(TestGame.Top);
            TestGame.Press(sure, Buttons.B);
            Assert.Same(pause, TestGame.Top);
            TestGame.Press(pause, Buttons.A);
            TestGame.Press(TestGame.Top, Buttons.A);
            Assert.IsType<mainMenu>(TestGame.Top);
            Assert.DoesNotContain(level, TestGame.Manager.GetScreens());
        }

        // Volumes move by 10 within 10..100, the axis toggles, RESET DATA clears progress
        // and saves once confirmed.
        [Fact]
        public void OptionsChangeVolumesAxisAndResetProgress()
        {
            mainMenu menu = TestGame.Menu();
            OptionScreen options = TestGame.OpenEgg<OptionScreen>(menu, new Vector2(-0.7f, 0.7f));
            MusicManager.sfxVol = 90;
            // Two rights from 90 stop at 100, and two lefts from 20 stop at 10, so the volume
            // stays within 10 to 100.
            TestGame.Send(options, PlayerIndex.One, new Vector2(1, 0), Vector2.Zero);
            TestGame.Send(options, PlayerIndex.One, new Vector2(1, 0), Vector2.Zero);
            Assert.Equal(100, MusicManager.sfxVol);
            MusicManager.sfxVol = 20;
            TestGame.Send(options, PlayerIndex.One, new Vector2(-1, 0), Vector2.Zero);
            TestGame.Send(options, PlayerIndex.One, new Vector2(-1, 0), Vector2.Zero);
            Assert.Equal(10, MusicManager.sfxVol);
            MusicManager.sfxVol = 100;

            // Two downs reach item 2, the axis, and A turns invertedAxis on.
            TestGame.Send(options, PlayerIndex.One, new Vector2(0, -1), Vector2.Zero);
            TestGame.Send(options, PlayerIndex.One, new Vector2(0, -1), Vector2.Zero);
            TestGame.Press(options, Buttons.A);
            Assert.True(Score.invertedAxis);

            Score.level = 12;
            Score.Achievement[3] = true;
            // A third down reaches item 3, RESET DATA. Once confirmed, the level and trophy 3 are
            // cleared, the axis setting is kept and a save with level 0 is written.
            TestGame.Send(options, PlayerIndex.One, new Vector2(0, -1), Vector2.Zero);
            TestGame.Press(options, Buttons.A);
            TestGame.Press(Assert.IsType<ConfirmationScreen>(TestGame.Top), Buttons.A);
            Assert.Equal(0, Score.level);
            Assert.False(Score.Achievement[3]);
            Assert.True(Score.invertedAxis);
            Assert.Contains("<_level>0</_level>", TestGame.SavedFile());

            // Start only leaves: it neither toggles the axis nor asks to reset.
            Assert.Same(menu, TestGame.Top);
            // Options is reopened for items 2 and 3 and left with Start. The axis stays on and the
            // menu comes back on top without a confirmation.
            for (int item = 2; item < 4; item++)
            {
                options = TestGame.OpenEgg<OptionScreen>(menu, new Vector2(-0.7f, 0.7f));
                for (int down = 0; down < item; down++)
                    TestGame.Send(options, PlayerIndex.One, new Vector2(0, -1), Vector2.Zero);
                Assert.Equal(item, (int)TestGame.Get(options, "curItem"));
                TestGame.Press(options, Buttons.Start);
                Assert.True(Score.invertedAxis);
                Assert.Same(menu, TestGame.Top);
            }
        }

        // The special-stones page shows only once gem 0 is unlocked; the pages browse the
        // unlocked types, and past the human campaign the locked dinos too.
        [Fact]
        public void HelpMenuPagesAndBrowsing()
        {
            mainMenu menu = TestGame.Menu();
            HelpScreen help = TestGame.OpenEgg<HelpScreen>(menu, new Vector2(-1, 0));
            for (int i = 0; i < 4; i++)
                TestGame.Press(help, Buttons.DPadDown);
            // Four downs stop at item 2 while gem 0 is locked. After the unlock, one more down
            // reaches item 3.
            Assert.Equal(2, (int)TestGame.Get(help, "curItem"));
            Score.unlockedGems[0] = true;
            TestGame.Press(help, Buttons.DPadDown);
            Assert.Equal(3, (int)TestGame.Get(help, "curItem"));

            TestGame.Press(help, Buttons.DPadUp);
            TestGame.Press(help, Buttons.A);
            Assert.Equal(4, (int)TestGame.Get(help, "helpState"));
            // With N equal to maxColors, N rights bring curItem back to 0 while only unlocked
            // types are browsed. Once trophy 4 is set, the same N rights end at N instead.
            for (int i = 0; i < Score.maxColors; i++)
                TestGame.Send(help, PlayerIndex.One, new Vector2(1, 0), Vector2.Zero);
            Assert.Equal(0, (int)TestGame.Get(help, "curItem"));
            Score.Achievement[4] = true;
            for (int i = 0; i < Score.maxColors; i++)
                TestGame.Send(help, PlayerIndex.One, new Vector2(1, 0), Vector2.Zero);
            Assert.Equal(Score.maxColors, (int)TestGame.Get(help, "curItem"));
            TestGame.Frames(2);
            TestGame.Press(help, Buttons.B);
            TestGame.Press(help, Buttons.B);
            Assert.Same(menu, TestGame.Top);
        }

        // Only A leaves the trophy room.
        [Fact]
        public void TrophyRoomIsLeftWithA()
        {
            mainMenu menu = TestGame.Menu();
            Score.Achievement[3] = true;
            TrophyScreen trophies = TestGame.OpenEgg<TrophyScreen>(menu, new Vector2(0.7f, 0.7f));
            TestGame.Frames(2);
            // B and Back both leave the trophy room on top. Only A returns to the menu.
            TestGame.Press(trophies, Buttons.B);
            TestGame.Press(trophies, Buttons.Back);
            Assert.Same(trophies, TestGame.Top);
            TestGame.Press(trophies, Buttons.A);
            Assert.Same(menu, TestGame.Top);
        }

        // Unpaid, versus and the mini-games stay shut; after six minutes the purchase screen
        // comes once; with nobody signed in A asks to sign in and B quits.
        [Fact]
        public void TrialKeepsFullGameShutAndTheBuyScreenQuits()
        {
            mainMenu menu = TestGame.Menu();
            // These two eggs lead to versus and the mini-games. Each press is made after 40
            // frames, and 60 frames later the menu is still on top.
            foreach (Vector2 egg in new[] { new Vector2(0, -1), new Vector2(1, 0) })
            {
                TestGame.Frames(40);
                TestGame.Send(menu, PlayerIndex.One, egg, Vector2.Zero, Buttons.A);
                Assert.Contains(ActorManager.messages, m => !m.isIdle && m.message == "Only available in full version");
                TestGame.Frames(60);
                Assert.Same(menu, TestGame.Top);
            }

            // 360000 ms is the six minutes. Clearing purchaseScreenShown lets the purchase screen
            // come up within 5 frames, and 5 more frames must not add a second one.
            Game1.demoTimer = 360000;
            Game1.purchaseScreenShown = false;
            TestGame.Frames(1);
            purchaseScreen buy = TestGame.Until<purchaseScreen>(5);
            TestGame.Frames(5);
            Assert.Single(TestGame.Manager.GetScreens().OfType<purchaseScreen>());
            // Nobody is signed in, since SignedInGamers answers null for every pad. A therefore
            // only shows the sign-in message, and only B requests exit.
            TestGame.Press(buy, Buttons.A);
            Assert.Contains(ActorManager.messages, m => !m.isIdle && m.message.StartsWith("please sign in"));
            Assert.False(TestGame.ExitRequested());
            TestGame.Press(buy, Buttons.B);
            Assert.True(TestGame.ExitRequested());
        }

        // The exit egg asks first; B stays, A closes the last screen and exits the game.
        [Fact]
        public void ExitEggAsksBeforeQuitting()
        {
            mainMenu menu = TestGame.Menu();
            // Full version so that egg (0, 1) opens the exit confirmation. B returns to the menu,
            // while A empties the screen list and requests exit.
            Guide.IsTrialMode = false;
            ConfirmationScreen sure = TestGame.OpenEgg<ConfirmationScreen>(menu, new Vector2(0, 1));
            TestGame.Press(sure, Buttons.B);
            Assert.Same(menu, TestGame.Top);
            sure = TestGame.OpenEgg<ConfirmationScreen>(menu, new Vector2(0, 1));
            TestGame.Press(sure, Buttons.A);
            Assert.Empty(TestGame.Manager.GetScreens());
            Assert.True(TestGame.ExitRequested());
        }
    }
}
