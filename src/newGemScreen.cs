/*
 * newGemScreen is a popup announcing that a special stone has been unlocked, opened over a
 * PuyoScreen. During TransitionOn, Update slides the whole panel down from above at 20 pixels per
 * update and marks the screen Active once it passes 0. A, Start or Back clears the parent's paused
 * flag and starts TransitionOff, which slides the panel back up until it leaves and exits. Draw
 * steps the stone's animation frame by elapsed time on its own, apart from Update.
 */
#region File Description
#endregion

#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace QuabeNix
{
    class newGemScreen : GameScreen
    {
        Texture2D background;


        /// <summary>
        /// Kept only to clear its paused flag when the popup is dismissed.
        /// </summary>
        PuyoScreen parent;

       
        /// <summary>
        /// Chooses the stone texture in LoadContent (0 to 2) and the name from TEXT.SPECIAL_GEMS.
        /// </summary>
        int gem = -1;
        /// <summary>
        /// Vertical shift added to everything drawn: -720 places the panel a full screen height
        /// above view.
        /// </summary>
        int Yoffset = -720;

        /// <summary>
        /// Grows without limit; Draw wraps it with modulo the animation count.
        /// </summary>
        int frame = 0;
        Texture2D ficha;
       

        Animation a_ficha;

        int animTimer = 0;

        public newGemScreen(PuyoScreen _parent, int Gem)
        {
            
            this.IsPopup = true;
            this.parent = _parent;
            this.gem = Gem;
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0,0, viewport.Width,viewport.Height);

            byte fade = TransitionAlpha;

            // More than 30 ms of accumulated time advances one frame and resets the timer to 0,
            // discarding any surplus past 30.
            this.animTimer += gameTime.ElapsedGameTime.Milliseconds;

            if (this.animTimer > 30)
            {
                this.animTimer = 0;
                this.frame++;
            }
            

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteBatch.Draw(background, new Vector2(640-background.Width/2,360-background.Height/2 + Yoffset), Color.White);


            spriteBatch.DrawString(this.ScreenManager.Font, "YOU HAVE UNLOCKED A NEW STONE!", new Vector2(640,120+Yoffset), new Color(0, 65, 71), 0, this.ScreenManager.Font.MeasureString("YOU HAVE UNLOCKED A NEW STONE!") / 2, .5f, SpriteEffects.None, 0);

            spriteBatch.DrawString(this.ScreenManager.Font, TEXT.SPECIAL_GEMS[gem], new Vector2(640, 540 + Yoffset), new Color(0, 65, 71), 0, this.ScreenManager.Font.MeasureString(TEXT.SPECIAL_GEMS[gem]) / 2, .5f, SpriteEffects.None, 0);


            spriteBatch.Draw(this.a_ficha.texture, new Vector2(640 - this.a_ficha.getModuleWidth() / 2, 360 - this.a_ficha.getModuleHeight() / 2 - 50 + Yoffset), new Rectangle?(this.a_ficha.getCurrentModuleRect(this.frame % this.a_ficha.count)), Color.White, 0f, Vector2.Zero, 2f, SpriteEffects.None, 0f);


            spriteBatch.End();




            base.Draw(gameTime);


        }



        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services,
                        "Content");
            }

            //Cargar los assets que se vayan a utilizar
            switch (this.gem)
            {
                case 0:
                    this.ficha = this.content.Load<Texture2D>( "multi");
                    break;
                case 1:
                    this.ficha = this.content.Load<Texture2D>("flash");
                    break;
                case 2:
                    this.ficha = this.content.Load<Texture2D>("bomb");
                    break;
             
            }

            this.a_ficha = new Animation(9, 7, 60, 30, this.ficha);

            this.background = content.Load<Texture2D>("screens/new character/newcharacter");
          


            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
           
                switch (this.ScreenState)
                {
                    case ScreenState.TransitionOn:
                       

                        // From -720, 36 updates bring Yoffset to exactly 0, which does not pass
                        // the check, so the 37th update ends the slide at 20.
                        Yoffset += 20;
                        if (Yoffset > 0) {
                            this.ScreenState = ScreenState.Active;
                        }
                        
                        break;
                    case ScreenState.TransitionOff:
                        
                        // From 20, Yoffset reaches -740 after 38 updates; only then does it drop
                        // below -720 and exit.
                        Yoffset -= 20;
                        if (Yoffset < -720) {
                            this.ExitScreen();
                        }
                       
                        break;

                }
            
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex pi;

            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pi))
            {
                // The parent is unpaused at the moment of dismissal, before the slide-out
                // finishes.
                parent.paused = false;
                this.ScreenState = ScreenState.TransitionOff;
            }
            base.HandleInput(input);
        }

        


    }
    
}
