using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace QuabeNix
{
    /// <summary>
    /// The screen manager is a component which manages one or more GameScreen
    /// instances. It maintains a stack of screens, calls their Update and Draw
    /// methods at the appropriate times, and automatically routes input to the
    /// topmost active screen.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        #region Fields

        public static SignedInGamer gamer = null;

        public static GameScreen focusScreen;

        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        InputState input = new InputState();

        SpriteBatch spriteBatch;

        #endregion

        #region Properties

        /// <summary>
        /// A pool shared by all screens. addRumble reuses idle entries before adding new ones.
        /// </summary>
        static List<Rumble> rumbles = new List<Rumble>();

        public List<GameScreen> unlockedThings = new List<GameScreen>();

        /// <summary>
        /// A default SpriteBatch shared by all the screens. This saves
        /// each screen having to bother creating their own local instance.
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        SpriteFont font;

        /// <summary>
        /// A default font shared by all the screens. This saves
        /// each screen having to bother loading their own local copy.
        /// </summary>
        public SpriteFont Font
        {
            get { return font; }
        }

        SpriteFont impactFont;

        /// <summary>
        /// A default font shared by all the screens. This saves
        /// each screen having to bother loading their own local copy.
        /// </summary>
        public SpriteFont ImpactFont
        {
            get { return impactFont; }
            set { impactFont = value; }
        }

        public SpriteFont buttonFont;

        /// <summary>
        /// If true, the manager prints out a list of all the screens
        /// each time it is updated. This can be useful for making sure
        /// everything is being added and removed at the right times.
        /// </summary>
        bool traceEnabled;

        public bool TraceEnabled
        {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }

        #endregion

        #region Render Targets

        public RenderTarget2D renderTarget;
        public Texture2D unprocessedScene;
        public Effect waterEffect;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new screen manager component.
        /// </summary>
        public ScreenManager(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Returns the first screen in stack order, from bottom to top, that has a controlling
        /// player. Returns null when no screen has one.
        /// </summary>
        public PlayerIndex? getControllingPlayer()
        {
            foreach (GameScreen screen in screens)
            {
                if (screen.ControllingPlayer != null)
                    return screen.ControllingPlayer;
            }
            return null;
        }

        bool isInitialized;

        public override void Initialize()
        {
            base.Initialize();
            renderTarget = new RenderTarget2D(
                this.GraphicsDevice,
                this.GraphicsDevice.Viewport.Width,
                this.GraphicsDevice.Viewport.Height, false,
                this.GraphicsDevice.DisplayMode.Format, DepthFormat.None);
            
            // Set before ActorManager.rt is created. Screens added after this point load content
            // immediately in AddScreen.
            isInitialized = true;


            //actormanager
            ActorManager.rt = new RenderTarget2D(
            this.GraphicsDevice,
            this.GraphicsDevice.Viewport.Width,
            this.GraphicsDevice.Viewport.Height, false,
            this.GraphicsDevice.DisplayMode.Format, DepthFormat.None);
        }

        /// <summary>
        /// Load your graphics content.
        /// </summary>
        protected override void LoadContent()
        {
            // Load content belonging to the screen manager.
            ContentManager content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = content.Load<SpriteFont>("font2");
            buttonFont = content.Load<SpriteFont>(@"xboxcontrollerspritefont");
            
            // Tell each of the screens to load their content.
            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
                 
            }
        }

        /// <summary>
        /// Unload your graphics content.
        /// </summary>
        protected override void UnloadContent()
        {
            // Tell each of the screens to unload their content.
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// The pool only grows to the largest number of rumbles active at the same time.
        /// </summary>
        public static void addRumble(PlayerIndex pi, int length, float left, float right)
        {
            foreach (Rumble rumble in rumbles)
            {
                if (rumble.isIdle)
                {
                    rumble.newRumble(pi, length, left, right);
                    return;
                }
            }
            rumbles.Add(new Rumble(pi, length, left, right));
        }


        /// <summary>
        /// Allows each screen to run logic.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Read the keyboard and gamepad.
            input.Update(gameTime);
            foreach (Rumble rumble in rumbles)
                rumble.update(gameTime.ElapsedGameTime.Milliseconds);



            
            // Make a copy of the master screen list, to avoid confusion if
            // the process of updating one screen adds or removes others.
            screensToUpdate.Clear();

            foreach (GameScreen screen in screens)
                screensToUpdate.Add(screen);


            // When the game window is inactive, no screen gets input or updates. Screens are still
            // drawn.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;
            
            // Actors update once per frame, apart from screens, and even while the top screen is
            // paused.
            ActorManager.update(gameTime.ElapsedGameTime.Milliseconds);
            
            // Loop as long as there are screens waiting to be updated.
            while (screensToUpdate.Count > 0)
            {
                // Pop the topmost screen off the waiting list.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                // Update the screen.
                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active ||
                    screen.ScreenState == ScreenState.TransitionOff)
                {
                    // Initialize runs once, and only after the screen reports its loading is done.
                    if (screen.isInitialized == false && screen.doneLoading)
                    {
                        screen.Initialize();
                    }
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);
                        // A paused screen still gets input, so it can react, but it does not
                        // advance. Screens below it get neither.
                        if (!screen.paused)
                            screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
                        
                        // Only the topmost active screen gets input and updates. Every screen
                        // beneath it is skipped.
                        otherScreenHasFocus = true;
                        focusScreen = screen;
                    }
                    // If this is a non-popup, inform any subsequent screens
                    // that they are covered by it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }

            // Print debug trace?
            if (traceEnabled)
                TraceScreens();
        }

        void TraceScreens()
        {
            List<string> screenNames = new List<string>();

            foreach (GameScreen screen in screens )
                screenNames.Add(screen.GetType().Name);

            System.Diagnostics.Trace.WriteLine(string.Join(", ", screenNames.ToArray()));
        }


        /// <summary>
        /// Tells each screen to draw itself.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Screens draw from bottom to top, so later screens paint over earlier ones.
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
                
            }

        }


        #endregion

        #region Public Methods


        /// <summary>
        /// Adds a new screen to the screen manager.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {

            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                // Before Initialize, content is loaded later by LoadContent for every screen in
                // the list.
                screen.LoadContent();
            }

            screens.Add(screen);
        }

        /// <summary>
        /// Removes a screen from the screen manager. You should normally
        /// use GameScreen.ExitScreen instead of calling this directly, so
        /// the screen can gradually transition off rather than just being
        /// instantly removed.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            // If we have a graphics device, tell the screen to unload content.
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            // Also removed from the pending update list, so a screen removed during Update is not
            // updated later in the same frame.
            screensToUpdate.Remove(screen);
        }

        /// <summary>
        /// Expose an array holding all the screens. We return a copy rather
        /// than the real master list, because screens should only ever be added
        /// or removed using the AddScreen and RemoveScreen methods.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }


        /// <summary>
        /// Begin and End with no draws between them, so nothing appears and alpha is unused.
        /// </summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            spriteBatch.Begin();

            spriteBatch.End();
        }

        #endregion
    }


}
