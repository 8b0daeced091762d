using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
                    game.RunOneFrame();
                }
                return Game1.screenManager;
            }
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
            Guide.IsTrialMode = true;
            Game1.demoTimer = 0;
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
