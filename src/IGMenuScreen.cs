/*
 * Runs the pause popup shown over a running game screen. The constructor plays the pause sound,
 * marks the parent paused and stops both board shakes. While the screen slides in, Update grows
 * Yoffset, which reveals the panel. Once the screen is Active, HandleInput moves through
 * IGMENU.ITEMS and acts on the chosen item. Resume or Back starts the slide out. When the slide
 * out ends, Update unpauses the parent, resumes music and exits.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace QuabeNix
{
    //Pause Menu Screen
    class IGMenuScreen : GameScreen
    {
        private Texture2D background;
        private Texture2D bottom;
        int curItem = 0;
        float alpha = 0;
        GameScreen parent;
        /// <summary>
        /// There is one scale per menu item. Item 0 starts at the highlighted size of 0.6 because
        /// curItem starts at 0.
        /// </summary>
        float[] sizes = new float[IGMENU.ITEMS.Length];
        public IGMenuScreen(GameScreen _parent)
        {
            MusicManager.Play("SFX_pause");
            IsPopup = true;
            parent = _parent;
            // The parent stays paused until the closing slide finishes in Update. That is the only
            // place this flag is cleared.
            parent.paused = true;
            sizes[0] = 0.6f;
            // With both countdowns at zero, Board and P2Board report their rest positions while
            // the game is paused.
            Board.stopShake();
            P2Board.stopShake();
            for (int i = 1; i < sizes.Length; i++)
            {
                sizes[i] = 0.5f;
            }

        }
        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            background = content.Load<Texture2D>("pause1");
            bottom = content.Load<Texture2D>("pause2");
            base.LoadContent();
        }
        /// <summary>
        /// Sets how many rows of the background are shown, and where the bottom strip sits. It
        /// starts at 90 and changes by 10 per update while the screen slides.
        /// </summary>
        int Yoffset = 90;
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            alpha += 0.1f;
            // alpha is the sine phase for the pulsing highlight, and it wraps back to 0 after 2π.
            if (alpha > MathHelper.TwoPi) alpha = 0;
            for (int i = 0; i < sizes.Length; i++)
            {
                if (curItem == i)
                {
                    // Scales move 0.01 per update toward 0.6 when selected and 0.5 when not, so a
                    // newly selected item takes about ten updates to grow.
                    if (sizes[i] < 0.6) sizes[i] += 0.01f;
                }
                else
                {
                    if (sizes[i] > 0.5) sizes[i] -= 0.01f;
                }
            }
            switch (ScreenState)
            {
                case ScreenState.TransitionOn:
                    Yoffset +=10;
                        // This unbraced if controls the state change below. For a 400-pixel
                        // background, 90 + 10n + 90 > 400 first holds at n = 23, when Yoffset is
                        // 320.
                        if (Yoffset + 90 > background.Height)
                        
                    ScreenState = ScreenState.Active;
                    break;
                case ScreenState.TransitionOff:
                    Yoffset -= 10;
                    // For a 400-pixel background the limit is 160, so the screen exits once
                    // Yoffset falls below 70.
                    if (Yoffset + 90 < 360 - background.Height / 2)
                    {
                        parent.paused = false;
                        // Any exception from resuming the music is swallowed, so the exit still
                        // happens.
                        try
                        {
                            MusicManager.music.Resume();
                        }
                        catch
                        {
                        }
                        ExitScreen();
                    }   
                    break;
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sb = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            byte fade = (byte)(TransitionAlpha);

            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // The background is centred on (640, 360), but only its top Yoffset rows are drawn.
            // The bottom strip is drawn at that cut edge, so the panel appears to unroll.
            sb.Draw(background, new Vector2(640 - background.Width / 2, 360 - background.Height / 2), new Rectangle(0, 0, background.Width, Yoffset), Color.White);
            sb.Draw(bottom, new Vector2(640 - background.Width / 2, 360 - background.Height / 2 - bottom.Height / 2 + Yoffset), Color.White);

            // No text is drawn while the panel is still sliding in or out.
            if (ScreenState == ScreenState.Active)
            {
                Drawing.drawAnchoredText(sb, ScreenManager.Font, "PAUSE", new Vector2(640, 180), Color.White, 1, 4);
                for (int i = 0; i < IGMENU.ITEMS.Count(); i++)
                {
                    // Rows are stacked around y = 435, with the height of a sample string as the
                    // line height. Item 2 is greyed out unless the parent is a PuyoScreen. The
                    // selected item's scale adds sin(alpha)/10 - 0.05, which ranges from -0.15 to
                    // 0.05.
                    Drawing.drawAnchoredText(sb, ScreenManager.Font, IGMENU.ITEMS[i], new Vector2(640, 360 + 75 - ScreenManager.Font.MeasureString("HOLA").Y * (1 + IGMENU.ITEMS.Length) / 2 + ScreenManager.Font.MeasureString("HOLA").Y * i), parent.ToString() != "QuabeNix.PuyoScreen" && i == 2 ? Color.DarkGray : curItem == i ? Color.Yellow : Color.White, sizes[i] + (curItem == i ? (float)(Math.Sin(alpha) / 10 - 0.05f) : 0), 4);
                }
            }

            sb.End();
            base.Draw(gameTime);
        }
        public override void HandleInput(InputState input)
        {
            // Input is ignored during both slides, so no item can be chosen while the panel is
            // moving.
            if (ScreenState == ScreenState.Active)
            {                PlayerIndex player;
                if (input.IsNewButtonPress(Buttons.DPadDown, ControllingPlayer, out player) || input.isNewDirectional(DIRECTION.DOWN, ControllingPlayer, out player))
                {
                    // Resetting alpha restarts the pulse for the newly selected item.
                    alpha = 0;
                    curItem++;
                    if (curItem >= IGMENU.ITEMS.Count()) curItem = 0;
                }
                if (input.IsNewButtonPress(Buttons.DPadUp, ControllingPlayer, out player) || input.isNewDirectional(DIRECTION.UP, ControllingPlayer, out player))
                {
                    alpha = 0;
                    curItem--;
                    if (curItem < 0) curItem = IGMENU.ITEMS.Count() - 1;
                }
                // Back closes the menu like Resume but without the return sound.
                if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out player)) ScreenState = ScreenState.TransitionOff;
                if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out player) || input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out player))
                    switch (curItem)
                    {
                        case 0:
                            ScreenState = ScreenState.TransitionOff;
                            MusicManager.Play("SFX_return");
                            break;
                        case 1:
                            ScreenManager.AddScreen(new OptionScreen(), player);
                            break;
                        case 2:
                            // Reset is offered only when the parent's ToString() equals the full
                            // PuyoScreen type name. This is the same test that greys out item 2 in
                            // Draw.
                            if (parent.ToString() == "QuabeNix.PuyoScreen")
                            {
                                ScreenManager.AddScreen(new ConfirmationScreen(this, parent, CONFIRMATION_TYPE.RESET), ControllingPlayer);
                            }
                            break;
                        case 3:
                            ScreenManager.AddScreen(new ConfirmationScreen(this, parent, CONFIRMATION_TYPE.CLOSE), ControllingPlayer);
                            break;
                    

                    }

                // The base handler is reached only while the screen is Active.
                base.HandleInput(input);
            }
        }
    }
}
