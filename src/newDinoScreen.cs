/*
 * Shows a popup announcing a newly unlocked dino. LoadContent loads the background, a token sheet
 * and the dino's walk texture, and builds their Animations. Draw shows a title, the description
 * from TEXT.DINO_DESCRIP, the looping walk animation and a row of tinted tokens. The panel slides
 * down from above while Yoffset rises in steps of 20 during TransitionOn, and slides back up
 * during TransitionOff. Pressing Back, Start or A starts the slide-out. Each table lookup uses the
 * unit index given to the constructor, so that index must be valid for every table.
 */
namespace QuabeNix
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;

    using Microsoft.Xna.Framework.Input;

    class newDinoScreen : GameScreen
    {
        private Texture2D background, unitTex;
        /// <summary>
        /// Index into ANIMATION.DINO_WALK_ANIM, TEXT.DINO_DESCRIP and the COLORS tables. The
        /// constructor replaces the -1 default.
        /// </summary>
        private int _unit = -1;
        /// <summary>
        /// Vertical offset added to every drawn element. A value of -720 puts the panel a full
        /// 720-high screen above view.
        /// </summary>
        private int Yoffset = -720;
        private Animation dinoAnim;
        /// <summary>
        /// Advanced from Draw each time more than 30 ms of elapsed time has built up. It grows
        /// without bound and is reduced modulo each animation's count when drawn.
        /// </summary>
        private int frame = 0;

        private Texture2D ficha;
        private Animation a_ficha;

        private int animTimer = 0;

        public newDinoScreen(int unit)
        {
            // Marked as a popup so the screen manager treats this screen as an overlay on the
            // screens beneath it.
            this.IsPopup = true;
            this._unit = unit;
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            byte fade = TransitionAlpha;
            // Timing lives in Draw, so the animation advances per draw call. It uses
            // ElapsedGameTime.Milliseconds, the millisecond component of each step.
            animTimer += gameTime.ElapsedGameTime.Milliseconds;

            if (animTimer > 30)
            {
                animTimer = 0;
                frame++;
            }
            
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // Centres the background on a fixed 1280 by 720 layout rather than on the viewport
            // size.
            spriteBatch.Draw(background, new Vector2(1280 / 2 - background.Width / 2, 720 / 2 - background.Height / 2 + Yoffset), Color.White);
            // Half the measured string size is used as the origin, so the 0.5 scale is applied
            // about the text's centre and the text stays centred on x 640.
            spriteBatch.DrawString(ScreenManager.Font, "YOU HAVE UNLOCKED A NEW DINO!", new Vector2(1280 / 2, 120 +Yoffset), new Color(0, 65, 71), 0, ScreenManager.Font.MeasureString("YOU HAVE UNLOCKED A NEW DINO!") / 2, 0.5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.Font, TEXT.DINO_DESCRIP[this._unit], new Vector2(1280 / 2, 540 + Yoffset), new Color(0, 65, 71), 0, ScreenManager.Font.MeasureString(TEXT.DINO_DESCRIP[this._unit]) / 2, 0.5f, SpriteEffects.None, 0);
            // Centres one walk frame horizontally at x 640 and places it 50 above the vertical
            // middle.
            spriteBatch.Draw(this.dinoAnim.texture,new Vector2(640 - this.dinoAnim.getModuleWidth() /2, 360 - this.dinoAnim.getModuleHeight() /2 - 50 + Yoffset),new Rectangle?(this.dinoAnim.getCurrentModuleRect(frame % dinoAnim.count)), Color.White);
            // The token count n is DINO_COLOR_BREAK_POINT plus Score.difficulty. Left edges start
            // at 640 minus 25n and step by 50, so for n = 3 they fall at 565, 615 and 665. Every
            // token is tinted with the dino's colour.
            for (int i = 0; i < COLORS.DINO_COLOR_BREAK_POINT[_unit] + Score.difficulty; i++)
                spriteBatch.Draw(this.ficha, new Vector2(640 - 25 * (COLORS.DINO_COLOR_BREAK_POINT[_unit] + Score.difficulty) + 50 * i, 410 + Yoffset),new Rectangle?(a_ficha.getCurrentModuleRect(this.frame % this.a_ficha.count)), COLORS.DINO_COLORLIST[this._unit]);
            
            spriteBatch.End();
            
            base.Draw(gameTime);
        }

        public override void LoadContent()
        {
            // The content manager is created on first load and reused after that.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            ficha = content.Load<Texture2D>("ficha");
            // The token sheet uses 9 by 7 modules, 60 frames and speed 30, in the x, y, count,
            // speed order of the ANIMATION tables.
            this.a_ficha = new Animation(9, 7, 60, 30,ficha);


            background = content.Load<Texture2D>("screens/new character/newcharacter");

            // The unit index is 0-based and the texture names are 1-based, so unit 0 loads
            // "dino1walk".
            this.unitTex = content.Load<Texture2D>("dino" + (this._unit + 1) + "walk");
            // Row _unit supplies the x, y, count and speed arguments in that column order.
            this.dinoAnim = new Animation(ANIMATION.DINO_WALK_ANIM[this._unit, 0], ANIMATION.DINO_WALK_ANIM[this._unit, 1], ANIMATION.DINO_WALK_ANIM[this._unit, 2], ANIMATION.DINO_WALK_ANIM[this._unit, 3], this.unitTex);
            
            
            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            switch (this.ScreenState)
            {
                case ScreenState.TransitionOn:
                    // Starting from -720, 36 steps of 20 reach 0, which is not above 0. The 37th
                    // step therefore leaves Yoffset at 20 when the screen turns Active. Steps
                    // happen once per update, not per unit of time.
                    this.Yoffset += 20;
                    if (this.Yoffset > 0)
                        this.ScreenState = ScreenState.Active;
                    break;
                case ScreenState.TransitionOff:
                    this.Yoffset -= 20;
                    // Counting from 20, it takes 38 steps to pass -720, ending at -740 before
                    // ExitScreen runs.
                    if (this.Yoffset < -720)
                        this.ExitScreen();

                    break;
               
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex index;
            // Pressing during TransitionOn also switches to TransitionOff, so the panel slides
            // back up from wherever it has reached. The out index is not read.
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out index) || input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out index) || input.IsNewButtonPress(Buttons.A, ControllingPlayer, out index))
            {
                this.ScreenState = ScreenState.TransitionOff;
            }
            base.HandleInput(input);
        }
    }
}
