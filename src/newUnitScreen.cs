/*
 * Shows a popup announcing a newly unlocked caveman: a panel with the unit's walking animation,
 * its description and a row of colored tokens. While the screen transitions on, Update slides the
 * panel down from one screen height above the view, and Draw adds the shared Yoffset to every
 * vertical position. Back, Start or A starts the slide out, and the screen exits once the panel is
 * back above the view. LoadContent must run before Draw, because Draw uses the textures and
 * animations it creates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using QuabeNix;
namespace QuabeNix
{
    class newUnitScreen : GameScreen
    {
        public newUnitScreen(int unit)
        {
            IsPopup = true;
            _unit = unit;
        }
        /// <summary>
        /// _unit indexes the per-unit tables in TEXT, COLORS and ANIMATION, and also sets the walk
        /// sheet's asset name.
        /// </summary>
        int _unit = -1;
        /// <summary>
        /// -720 places the panel one full 720-pixel screen height above the view.
        /// </summary>
        int Yoffset = -720;
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle titleSafeArea = new Rectangle(0, 0, viewport.Width, viewport.Height);
            float ratio = this.TransitionAlpha;
            // Frames advance here in Draw, one step whenever more than 30 ms have built up. frame
            // is never reset, so each use takes it modulo the animation's frame count.
            animTimer += gameTime.ElapsedGameTime.Milliseconds;
            if(animTimer>30)
            {
                animTimer = 0;
                frame++;
            }
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(background, new Vector2(640 - background.Width / 2, 360 - background.Height / 2+Yoffset), Color.White);
            spriteBatch.DrawString(ScreenManager.Font, "YOU HAVE UNLOCKED A NEW CAVEMAN!", new Vector2(1280 / 2, 120+Yoffset), new Color(0,65,71), 0, ScreenManager.Font.MeasureString("YOU HAVE UNLOCKED A NEW CAVEMAN!") / 2, 0.5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.Font, TEXT.HUMAN_DESCRIP[_unit], new Vector2(1280/2, 540 + Yoffset), new Color(0, 65, 71), 0, ScreenManager.Font.MeasureString(TEXT.HUMAN_DESCRIP[_unit])/2, 0.5f, SpriteEffects.None, 0);
            spriteBatch.Draw(unitAnim.texture, new Vector2(1280 / 2 - unitAnim.getModuleWidth() / 2, 360 - unitAnim.getModuleHeight()/2-50 + Yoffset), unitAnim.getCurrentModuleRect(frame % unitAnim.count), Color.White);
            // There is one token for each color up to the unit's break point, plus the difficulty.
            // The row is centered on x = 640 with 50-pixel spacing, so a count of 4 puts tokens at
            // 540, 590, 640 and 690.
            for (int i = 0; i < COLORS.COLOR_BREAK_POINT[_unit] + Score.difficulty; i++)
            {
                spriteBatch.Draw(ficha, new Vector2(640 - 25 * (COLORS.COLOR_BREAK_POINT[_unit] + Score.difficulty) + 50 * i, 410 + Yoffset), a_ficha.getCurrentModuleRect(frame%a_ficha.count), COLORS.COLORLIST[_unit]);
            }
            spriteBatch.End();
            base.Draw(gameTime);
        }
        int frame = 0;
        Texture2D ficha;
        Animation a_ficha;
        int animTimer = 0;
        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            ficha = content.Load<Texture2D>("ficha");
            a_ficha = new Animation(9, 7, 60, 30, ficha);
            background = content.Load<Texture2D>("screens/new character/newcharacter");
            // The walk sheet's asset name is built from the unit number counted from 1, so unit 0
            // loads "H1walk".
            unitTex = content.Load<Texture2D>("H" + (_unit + 1) + "walk");
            unitAnim = new Animation(ANIMATION.HUMAN_WALK_ANIM[_unit, 0], ANIMATION.HUMAN_WALK_ANIM[_unit, 1], ANIMATION.HUMAN_WALK_ANIM[_unit, 2], ANIMATION.HUMAN_WALK_ANIM[_unit, 3], unitTex);
            base.LoadContent();
        }
        Texture2D background;
        Texture2D unitTex;
        Animation unitAnim;
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            switch (ScreenState)
            {
                case QuabeNix.ScreenState.TransitionOn:
                    // Starting from -720, the offset first passes 0 at 20, after 37 updates, and
                    // the screen then becomes active.
                    Yoffset += 20;
                    if (Yoffset > 0)
                        ScreenState = ScreenState.Active;
                    break;
                case QuabeNix.ScreenState.TransitionOff:
                    // From 20, the offset falls below -720 at -740 after 38 updates, and the
                    // screen is then removed.
                    Yoffset -= 20;
                    if (Yoffset < -720)
                    {
                        ExitScreen();
                    }
                    break;

            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        public override void HandleInput(InputState input)
        {
            PlayerIndex pi;
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out pi)||input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi)||input.IsNewButtonPress(Buttons.A,ControllingPlayer,out pi))
            {
                // Only the state changes here, so Update can slide the panel away before it calls
                // ExitScreen.
                ScreenState = ScreenState.TransitionOff;
            }
            base.HandleInput(input);
        }
    }
}
