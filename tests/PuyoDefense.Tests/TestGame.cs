using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using QuabeNix;
using Xunit;

namespace PuyoDefense.Tests
{
    // One real Game1 for the whole run (the game keeps static state), stepped with RunOneFrame;
    // pad states reach a screen through InputState, as ScreenManager hands them on.
    static class TestGame
    {
        static Game1 game;

        // Game.Run's loop hands GL work queued by loading threads (PuyoScreen loads on one) to the
        // main thread after each frame; RunOneFrame does not, so the tests do it.
        static readonly MethodInfo runQueuedWork = typeof(Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

        public static ScreenManager Manager
        {
            get
            {
                if (game == null)
                {
                    Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "puyo-" + Guid.NewGuid().ToString("N")));
                    game = new Game1();
                    // One update of TargetElapsedTime per frame, however slow the frame ran.
                    game.MaxElapsedTime = game.TargetElapsedTime;
                    game.RunOneFrame();
                }
                return Game1.screenManager;
            }
        }

        /// <summary>True once the game has been told to exit; the flag is taken back so the run goes on.</summary>
        public static bool ExitRequested()
        {
            FieldInfo shouldExit = typeof(Game).GetField("_shouldExit", BindingFlags.Instance | BindingFlags.NonPublic);
            bool requested = (bool)shouldExit.GetValue(game);
            shouldExit.SetValue(game, false);
            return requested;
        }

        public static GameScreen Top { get { return Manager.GetScreens().Last(); } }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                game.RunOneFrame();
                runQueuedWork.Invoke(null, null);
            }
        }

        /// <summary>Steps frames until the top screen is a T.</summary>
        public static T Until<T>(int maxFrames = 1500) where T : GameScreen
        {
            for (int i = 0; i < maxFrames && !(Top is T); i++)
                Frames(1);
            Assert.IsType<T>(Top);
            return (T)Top;
        }

        /// <summary>An empty screen stack, fresh progress, the unpaid game.</summary>
        public static void Reset()
        {
            foreach (GameScreen screen in Manager.GetScreens())
                Manager.RemoveScreen(screen);
            Manager.unlockedThings.Clear();
            Score.resetGame();
            ActorManager.clearAll();
            PuyoScreen.PLAY_AS_DINOS = false;
            PuyoScreen.VS = false;
            Score.invertedAxis = false;
            Guide.IsTrialMode = true;
            Game1.demoTimer = 0;
        }

        /// <summary>The main menu as Logo leaves it, loaded and on top.</summary>
        public static mainMenu Menu()
        {
            Reset();
            mainMenu menu = new mainMenu();
            Manager.AddScreen(menu, null);
            Frames(2);
            return menu;
        }

        /// <summary>Holds the left stick on an egg of the main menu, presses A and waits for the crack.</summary>
        public static T OpenEgg<T>(mainMenu menu, Vector2 stick) where T : GameScreen
        {
            Send(menu, PlayerIndex.One, stick, Vector2.Zero, Buttons.A);
            return Until<T>(200);
        }

        /// <summary>Opens egg 2 of the main menu with the campaign saved at this level index.</summary>
        public static T Resume<T>(int level, int realLevel = 0) where T : GameScreen
        {
            mainMenu menu = Menu();
            Score.tutorialViewed = true;
            Score.level = level;
            Score.normalLevelCounter = realLevel;
            return OpenEgg<T>(menu, Vector2.Zero);
        }

        /// <summary>Start on a level opens the pause menu; waits until it takes input.</summary>
        public static IGMenuScreen Pause(GameScreen level)
        {
            Press(level, Buttons.Start);
            IGMenuScreen pause = Until<IGMenuScreen>(5);
            for (int i = 0; i < 200 && pause.ScreenState != ScreenState.Active; i++)
                Frames(1);
            return pause;
        }

        /// <summary>The progress file as the game last saved it.</summary>
        public static string SavedFile()
        {
            using (var container = Game1.device.OpenContainer("Jurassic"))
                return File.ReadAllText(Path.Combine(container.Path, "save.lst"));
        }

        /// <summary>The progress as the game last saved it.</summary>
        public static HighScoreData SavedProgress()
        {
            return (HighScoreData)new XmlSerializer(typeof(HighScoreData)).Deserialize(new StringReader(SavedFile()));
        }

        /// <summary>Waits for a level to load and skips its "Starting Level" count.</summary>
        public static T Play<T>(T level) where T : PuyoScreen
        {
            for (int i = 0; i < 900 && !level.doneLoading; i++)
                Frames(1);
            Frames(1);
            if (Top is newLevelScreen)
                Press(Top, Buttons.A);
            Assert.Same(level, Top);
            return level;
        }

        public static object Get(object target, string field)
        {
            return Find(target.GetType(), field).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            Find(target.GetType(), field).SetValue(target, value);
        }

        static FieldInfo Find(Type type, string field)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null)
                    return info;
            }
            throw new MissingFieldException(field);
        }

        public static void Press(GameScreen screen, params Buttons[] buttons)
        {
            Send(screen, PlayerIndex.One, Vector2.Zero, Vector2.Zero, buttons);
        }

        public static void Send(GameScreen screen, PlayerIndex pad, Vector2 leftStick, Vector2 rightStick, params Buttons[] buttons)
        {
            InputState input = new InputState();
            input.CurrentGamePadStates[(int)pad] = new GamePadState(leftStick, rightStick, 0, 0, buttons);
            screen.HandleInput(input);
        }
    }
}
