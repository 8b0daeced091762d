#region Using Statements
using System;
#endregion

namespace QuabeNix
{
    #region Using Statements
    using Microsoft.Xna.Framework;
    #endregion

    /// <summary>
    /// Base class for all screens which will be used
    /// </summary>
    public abstract class GameScreen
    {
        #region Properties
        /// <summary>
        /// Determines, whether all needed data is loaded
        /// </summary>
        public bool doneLoading;
        /// <summary>
        /// ContentManager
        /// </summary>
        protected Microsoft.Xna.Framework.Content.ContentManager content;
        /// <summary>
        /// Determines, whether the screen is paused
        /// </summary>
        public bool paused;
        TimeSpan transitionOnTime = TimeSpan.Zero;
        TimeSpan transitionOffTime = TimeSpan.Zero;
        /// <summary>
        /// It starts at 1, fully hidden; TransitionAlpha works out to 255 at 0 and 0 at 1.
        /// </summary>
        float transitionPosition = 1;
        bool isPopup = false;
        ScreenState screenState = ScreenState.TransitionOn;
        bool isExiting = false;
        bool otherScreenHasFocus;
        ScreenManager screenManager;
        PlayerIndex? controllingPlayer;
        public bool isInitialized;
        public bool IsPopup
        {
            get { return isPopup; }
            protected set { isPopup = value; }
        }

        public TimeSpan TransitionOnTime
        {
            get { return transitionOnTime; }
            protected set { transitionOnTime = value; }
        }

        public TimeSpan TransitionOffTime
        {
            get { return transitionOffTime; }
            protected set { transitionOffTime = value; }
        }

        public float TransitionPosition
        {
            get { return transitionPosition; }
            protected set { transitionPosition = value; }
        }

        public byte TransitionAlpha
        {
            // For example, a position of 0.25 gives an alpha of 191.
            get { return (byte)(255 - TransitionPosition * 255); }
        }

        public ScreenState ScreenState
        {
            get { return screenState; }
            protected set { screenState = value; }
        }

        public bool IsExiting
        {
            get { return isExiting; }
            protected internal set { isExiting = value; }
        }

        public bool IsActive
        {
            get
            {
                // A screen counts as active during its fade-in as well as when fully shown.
                return !otherScreenHasFocus &&
                       (screenState == ScreenState.TransitionOn ||
                        screenState == ScreenState.Active);
            }
        }

        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            internal set { screenManager = value; }
        }
        /// <summary>
        /// Determines if the player is active on the screen
        /// </summary>
        public PlayerIndex? ControllingPlayer
        {
            get { return controllingPlayer; }
            internal set { controllingPlayer = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public virtual void LoadContent() { }

        /// <summary>
        /// Unload graphics content for the screen.
        /// </summary>
        public virtual void UnloadContent() { }


        /// <summary>
        /// Initilize content that is needed for the screen
        /// </summary>
        public virtual void Initialize()
        {
            this.isInitialized = true;
        }

        /// <summary>
        /// GameScreen updating
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                      bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (isExiting)
            {
                // If the screen is going away to die, it should transition off.
                screenState = ScreenState.TransitionOff;
                if (!UpdateTransition(gameTime, transitionOffTime, 1))
                    screenState = ScreenState.ReadyToLeave;

                if (ScreenState == ScreenState.ReadyToLeave)
                {
                    // When removeScreen is called after the transition is completed, the
                    // Screen is ready to be removed and destroyed.
                    ScreenManager.RemoveScreen(this);
                }

                return;
            }

            // check if the current screen is covered by the next one
            if (coveredByOtherScreen)
            {
                // If the screen is covered by another, it should transition off.
                if (UpdateTransition(gameTime, transitionOffTime, 1))
                {
                    // Still busy transitioning.
                    screenState = ScreenState.TransitionOff;
                }
                else
                {
                    //When the transistion is done, our current screen is hidden.
                    screenState = ScreenState.Hidden;
                }
            }
            
        }

        /// <summary>
        /// Determines how the transitions
        /// between the current state and the next state work.
        /// </summary>
        /// <returns>true, while the transition is still running. Otherwhise false</returns>
        private bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            // How much should we move by?
            float transitionDelta;

            // A zero duration makes the change 1, so the transition ends in a single update.
            if (time == TimeSpan.Zero)
                transitionDelta = 1;
            else
                transitionDelta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds /
                                          time.TotalMilliseconds);

            // Update the transition position.
            transitionPosition += transitionDelta * direction;

            // Did we reach the end of the transition?
            if (((direction < 0) && (transitionPosition <= 0)) ||
                ((direction > 0) && (transitionPosition >= 1)))
            {
                // The position is clamped to the range 0 to 1 so an overshoot does not carry into
                // the next transition.
                transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);
                return false;
            }

            // Otherwise we are still busy transitioning.
            return true;
        }


        /// <summary>
        /// Handling the input
        /// </summary>
        /// <param name="input">Current input</param>
        public virtual void HandleInput(InputState input) { }

        /// <summary>
        /// Passes the event to allow some reactions
        /// </summary>
        /// <param name="message">Message based of the event</param>
        public virtual void message(int message) { }

        public virtual void Draw(GameTime gameTime) { }

        public virtual void ExitScreen()
        {
            // With no fade-out time the screen is removed at once; otherwise it is only marked as
            // exiting and Update handles it.
            if (TransitionOffTime == TimeSpan.Zero)
            {
                // If the screen has a zero transition time, remove it immediately.
                ScreenManager.RemoveScreen(this);
            }
            else
            {
                // Otherwise flag that we are in the process of transitioning out.
                isExiting = true;
            }
        }
        #endregion
    }
}
