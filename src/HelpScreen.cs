/*
 * Runs a help screen as a small state machine in which helpState picks the view and curItem holds
 * that view's position. The views are a menu (0), scrolling credits (1), human units (3), dinosaur
 * units (4) and special gems (5). HandleInput moves between states and changes curItem. Update
 * advances the shared animation Frame, turns the background and, in state 1, scrolls the credits
 * by lowering curItem. Draw reads the same fields and renders the current view, so LoadContent
 * must have run before the first Draw.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using QuabeNix;
using Microsoft.Xna.Framework.Content;

namespace QuabeNix
{
    class HelpScreen : GameScreen
    {
       
        /// <summary>
        /// Background rotation angle in radians; it grows by 0.005 on every Update and is never
        /// wrapped.
        /// </summary>
        float rot ;
        Texture2D fondo;
        /// <summary>
        /// Gem slots follow the order multi, flash, bomb; the same index is used for
        /// Score.unlockedGems and TEXT.SPECIAL_GEMS in Draw.
        /// </summary>
        Texture2D[] gem = new Texture2D[3];
        Animation[] a_gem = new Animation[3];

        /// <summary>
        /// Eighteen slots match the load loop and the highest index 17 that HandleInput allows for
        /// human and dinosaur browsing.
        /// </summary>
        Texture2D[] humanWalkAnim = new Texture2D[18];
        Animation[] a_humanWalkAnim = new Animation[18]; 

        Texture2D[] dinoWalkAnim = new Texture2D[18];
        Animation[] a_dinoWalkAnim = new Animation[18];

        Texture2D ficha;
        Animation a_ficha;

        /// <summary>
        /// The shown code only ever sets this to 0, 1, 3, 4 or 5.
        /// </summary>
        int helpState = 0;
        /// <summary>
        /// The meaning depends on helpState: the selected menu row in state 0, the vertical scroll
        /// offset of the credits in state 1, and the unit or gem index in states 3, 4 and 5.
        /// </summary>
        int curItem = 0;

        /// <summary>
        /// Shared animation tick for every sprite on the screen; each animation takes it modulo its
        /// frame count.
        /// </summary>
        int Frame = 0;
        int animCounter = 0;

        PlayerIndex pi;

        Texture2D left;
	    Texture2D right;

        public override void LoadContent()
        {
            // An existing content manager is kept, so assets are only loaded through a new one
            // when none was supplied.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
	        left = content.Load<Texture2D>("left");
	        right = content.Load<Texture2D>("right");

            fondo = content.Load<Texture2D>("screens/race select/back");

            ficha = content.Load<Texture2D>("ficha");
            a_ficha = new Animation(9, 7, 60, 30, ficha);

            // Human and dinosaur assets are numbered from 1 ("H1walk", "dino1walk"), while array
            // slots start at 0; each ANIMATION row gives the four constructor arguments for that
            // unit.
            for ( int x = 0; x < 18; x++)
            {
                humanWalkAnim[x] = content.Load<Texture2D>("H" + (x + 1) + "walk");
		        a_humanWalkAnim[x] = new Animation(ANIMATION.HUMAN_WALK_ANIM[x,0], ANIMATION.HUMAN_WALK_ANIM[x,1], ANIMATION.HUMAN_WALK_ANIM[x,2], ANIMATION.HUMAN_WALK_ANIM[x,3], humanWalkAnim[x]);
	
		        dinoWalkAnim[x] = content.Load<Texture2D>("dino" + (x + 1) + "walk");
		        a_dinoWalkAnim[x] = new Animation(ANIMATION.DINO_WALK_ANIM[x,0], ANIMATION.DINO_WALK_ANIM[x,1], ANIMATION.DINO_WALK_ANIM[x,2], ANIMATION.DINO_WALK_ANIM[x,3], dinoWalkAnim[x]);
	        }

            gem[0] = content.Load<Texture2D>("multi");
            gem[1] = content.Load<Texture2D>("flash");
            gem[2] = content.Load<Texture2D>("bomb");

            // Gems use the same four layout arguments as ficha.
            for(int x = 0; x < 3; x++)
	        {
                a_gem[x] = new Animation(9, 7, 60, 30, gem[x]);
	        }

            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                   bool coveredByOtherScreen)
        {
            // TimeSpan.Milliseconds is only the 0–999 millisecond part of the elapsed time, so any
            // whole seconds in a long frame are dropped.
            animCounter += gameTime.ElapsedGameTime.Milliseconds;
            // The counter resets to 0 instead of subtracting 30, so Frame rises at most once per
            // Update. For example, with 16 ms updates the count goes 16, 32, and Frame steps on
            // every second update.
            if ( animCounter > 30)
            {
                animCounter = 0;
                Frame++;
            }
            // The credits move up one pixel per Update. Choosing About in the menu sets curItem to
            // 0, so scrolling starts with the text at y 54.
            if (helpState == 1)
            {
                curItem--;
                // The text is drawn at y = 54 + curItem at scale 0.7, so it is fully above the
                // screen once curItem is below -(0.7 × text height) − 54. It then restarts at 720,
                // just below the bottom edge.
                if (curItem < -ScreenManager.Font.MeasureString("Jurassic v1.0.0\n\nCopyright Sample Studio 2010\n\nProducers\nAlex Rivera\nSam Porter\n\nProgramming\nAlex Rivera\n\nArt\nKim Lowe\n\nMusic\nDana Brooks\nLee Hart\n\nSFX\nRobin Gray Ellis\nLee Hart\n\nQA\nChris Dale\nPat Moss\n").Y * .7f - 54)
                {
                    curItem = 720;
                }
            }

            rot += .005f;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Each case reads only the inputs that view supports. B or Back returns a sub-view to
            // the menu with curItem reset to 0.
            switch (helpState)
            {
                 	        case 0:// choose from menu
		        if (input.isNewDirectional(DIRECTION.UP, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.DPadUp, ControllingPlayer, out pi))
		        {
			        if (curItem > 0)
				        curItem--;
		        }	

		        if (input.isNewDirectional(DIRECTION.DOWN, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.DPadDown, ControllingPlayer, out pi))
		        {
			        // Without gem 0 unlocked, the cap is Length − 2, so the last menu row can't be
			        // reached; Draw also hides that row. With a four-entry menu, the highest index
			        // is 2 when locked and 3 when unlocked.
			        if (curItem < TEXT.HELP_MENU.Length -2 + (Score.unlockedGems[0] ? 1 : 0))
				        curItem++;
		        }
		        if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pi))
		        {
                    // Menu rows map to states 1, 3, 4 and 5. curItem is reset so each view opens
                    // at its first item, or at the top of the credits.
                    switch (curItem)
                    {
                        case 0:
                            helpState = 1;
                            curItem = 0;
                            break;
                        case 1:
                            helpState = 3;
                            curItem = 0;
                            break;
                        case 2:
                            helpState = 4;
                            curItem = 0;
                            break;
                        case 3:
                            helpState = 5;
                            curItem = 0;
                            break;
                    }

		        }	


		        // In the menu, B or Back closes the whole screen rather than changing state.
		        if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out pi))
		        {
                    ExitScreen();
		        }
		        break;
	        case 1://            about

                if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out pi))
		        {
			        helpState = 0;
			        curItem = 0;
		        }
		        break;
	        case 5: //specials
		        if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out pi))
		        {
			        helpState = 0;
			        curItem = 0;
		        }

                // Left and right cycle through the three gems and wrap at both ends, whether or
                // not each gem is unlocked.
                if (input.isNewDirectional(DIRECTION.LEFT, ControllingPlayer, out pi) ||	            input.IsRepeatingDirectional(DIRECTION.LEFT, ControllingPlayer, out pi))
		        {
			        curItem--;
			        if (curItem < 0)
				        curItem = 2;
		        }

                if (input.isNewDirectional(DIRECTION.RIGHT, ControllingPlayer, out pi) || input.IsRepeatingDirectional(DIRECTION.RIGHT, ControllingPlayer, out pi))
		        {
			        curItem++;
			        if (curItem > 2)
				        curItem = 0;
		        }
		        break;
	        case 4://  dino
	        // Human and dinosaur views share the same navigation. With Score.Achievement[4] set,
	        // all 18 units can be browsed, including ones Draw reports as locked. Otherwise
	        // browsing is limited to indices 0 to maxColors − 1.
	        case 3://humanstate:		
		        if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out pi))
		        {
			        helpState = 0;
			        curItem = 0;
		        }
                if (input.isNewDirectional(DIRECTION.LEFT, ControllingPlayer, out pi) || input.IsRepeatingDirectional(DIRECTION.LEFT, ControllingPlayer, out pi))
		        {
			        curItem--;
			        if (curItem < 0)
				        curItem = Score.Achievement[4] ? 17 : Score.maxColors - 1;
		        }

                if (input.isNewDirectional(DIRECTION.RIGHT, ControllingPlayer, out pi) || input.IsRepeatingDirectional(DIRECTION.RIGHT, ControllingPlayer, out pi))
		        {
			        curItem++;
                    // The same bound as the left wrap is used, so pressing right at the last
                    // allowed index returns to 0.
                    if (curItem > (Score.Achievement[4] ? 17 : Score.maxColors - 1))
				        curItem = 0;
		        }
		        break;
	        }

            base.HandleInput(input);
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {

        SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
        // The origin is the texture's centre, so the background spins around the point 640,360. It
        // is enlarged 2.7 times so it still covers the view while rotated.
        spriteBatch.Draw(fondo, new Vector2(640, 360), new Rectangle(0, 0, (int)fondo.Width, (int)fondo.Height), Color.White, rot, new Vector2((int)fondo.Width / 2, (int)fondo.Height / 2), 2.7f,SpriteEffects.None, 0);

        // The title is hidden during the credits so the scrolling text is not drawn over it.
        if (helpState != 1)
        {
	        spriteBatch.DrawString(ScreenManager.Font, "Help", new Vector2(640, 54), Color.Yellow, 0, ScreenManager.Font.MeasureString("Help") / 2, 1.5f, SpriteEffects.None, 0);
        }

        switch(helpState)
        {
	        case 1:
                // The position and the 0.7 scale must match the bound used in Update, or the
                // credits would wrap too early or too late.
                Drawing.drawAnchoredText(spriteBatch, ScreenManager.Font, "Jurassic v1.0.0\n\nCopyright Sample Studio 2010\n\nProducers\nAlex Rivera\nSam Porter\n\nProgramming\nAlex Rivera\n\nArt\nKim Lowe\n\nMusic\nDana Brooks\nLee Hart\n\nSFX\nRobin Gray Ellis\nLee Hart\n\nQA\nChris Dale\nPat Moss\n", new Vector2(640, 54 + curItem), Color.Yellow, .7f, 1);
		        break;
	        case 0:
                // Row spacing is based on the full HELP_MENU length, so hiding the last row does
                // not move the others. With four entries, 360 − 300/2 gives rows at 210, 310, 410
                // and 510.
                for (int x = 0; x < TEXT.HELP_MENU.Length - (Score.unlockedGems[0] ? 0 : 1); x++)
		        {
                    // The selected row is drawn in white and the others in yellow.
                    spriteBatch.DrawString(ScreenManager.Font, TEXT.HELP_MENU[x], new Vector2(640, 360 - 100 * (TEXT.HELP_MENU.Length - 1) / 2 + 100 * x), curItem == x ? Color.White : Color.Yellow, 0, ScreenManager.Font.MeasureString(TEXT.HELP_MENU[x]) / 2, 1, SpriteEffects.None, 0);
		        }		
		        break;
	        case 5: //specials
		        // A locked gem shows only the notice, but the arrows are still drawn so the player
		        // can move on.
		        if(Score.unlockedGems[curItem])
		        {
			        // The sprite is scaled 2× around the centre of its module, with Frame taken
			        // modulo 60.
			        spriteBatch.Draw(a_gem[curItem].texture, new Vector2(640, 310), a_gem[curItem].getCurrentModuleRect(Frame % 60), Color.White, 0, new Vector2(a_gem[curItem].getModuleWidth()/2,a_gem[curItem].getModuleHeight()/2),2,SpriteEffects.None, 0);


			        spriteBatch.DrawString(ScreenManager.Font, TEXT.SPECIAL_GEMS[curItem], new Vector2(640, 490), Color.Yellow,0 ,ScreenManager.Font.MeasureString(TEXT.SPECIAL_GEMS[curItem]) / 2, 1,SpriteEffects.None, 0);				
		        }
		        else
		        {
                    spriteBatch.DrawString(ScreenManager.Font, "ITEM NOT UNLOCKED YET", new Vector2(640, 360), Color.Yellow, 0, ScreenManager.Font.MeasureString("ITEM NOT UNLOCKED YET") / 2, 1, SpriteEffects.None, 0);				
                }

                spriteBatch.Draw(left, new Vector2(96, 210), Color.White);
                spriteBatch.Draw(right, new Vector2(1184 - right.Width, 210), Color.White);		
		        break;
	        case 4: //dino
		        // A dinosaur is shown only when its index is below maxColors, even if browsing
		        // reached it through the achievement.
		        if(Score.maxColors > curItem)
		        {

			        spriteBatch.Draw(a_dinoWalkAnim[curItem].texture, new Vector2(640, 360), a_dinoWalkAnim[curItem].getCurrentModuleRect(Frame % a_dinoWalkAnim[curItem].count), Color.White, 0, new Vector2(a_dinoWalkAnim[curItem].getModuleWidth()/2, a_dinoWalkAnim[curItem].getModuleHeight()/2),1,SpriteEffects.None, 0);
			        spriteBatch.DrawString(ScreenManager.Font, TEXT.DINO_DESCRIP[curItem], new Vector2(640, 180), Color.Yellow, 0, ScreenManager.Font.MeasureString(TEXT.DINO_DESCRIP[curItem]) / 2, .75f ,SpriteEffects.None, 0);
			
			        spriteBatch.DrawString(ScreenManager.Font, String.Concat("attack: ", STATS.DINO_ATTACK[curItem]), new Vector2(640, 540), Color.Yellow, 0,ScreenManager.Font.MeasureString("attack: " + STATS.DINO_ATTACK[curItem]) / 2, .75f, SpriteEffects.None, 0);
			        spriteBatch.DrawString(ScreenManager.Font, String.Concat("lives: ", STATS.DINO_LIFE[curItem]), new Vector2(640, 590), Color.Yellow, 0,ScreenManager.Font.MeasureString("lives: " + STATS.DINO_LIFE[curItem]) / 2, .75f, SpriteEffects.None, 0);
			        spriteBatch.DrawString(ScreenManager.Font, String.Concat("speed: ", STATS.DINO_SPEED[curItem]), new Vector2(640, 640), Color.Yellow, 0,ScreenManager.Font.MeasureString("speed: " + STATS.DINO_SPEED[curItem]) / 2, .75f, SpriteEffects.None, 0);
			        // One ficha is drawn per colour, with the count taken from the unit's break
			        // point plus Score.difficulty. The row starts 25 × count pixels left of centre
			        // and steps 50 pixels, so 4 pieces start at x 540, 590, 640 and 690.
			        for(int x = 0; x < COLORS.DINO_COLOR_BREAK_POINT[curItem] + Score.difficulty; x++)
			        {
				        // Each piece is tinted with that dinosaur's colour from DINO_COLORLIST.
				        spriteBatch.Draw(ficha, new Vector2(640 - 25*(COLORS.DINO_COLOR_BREAK_POINT[curItem] + Score.difficulty) + 50*x, 470), a_ficha.getCurrentModuleRect(Frame % 60), COLORS.DINO_COLORLIST[curItem]);
			        }
		        }
		        else
		        {
                    spriteBatch.DrawString(ScreenManager.Font, "ITEM NOT UNLOCKED YET", new Vector2(640, 360), Color.Yellow, 0, ScreenManager.Font.MeasureString("ITEM NOT UNLOCKED YET") / 2, 1, SpriteEffects.None, 0);
		        }

		        // The arrows sit at mid-height here, while the gems view places them at y 210.
		        spriteBatch.Draw(left, new Vector2(96, 360), Color.White);
                spriteBatch.Draw(right, new Vector2(1184 - right.Width, 360), Color.White);		
		        break;
	        case 3: //human	
		        // When PLAY_AS_DINOS is set, every human is shown regardless of maxColors.
		        if(PuyoScreen.PLAY_AS_DINOS || Score.maxColors > curItem)
		        {			
			        spriteBatch.Draw(a_humanWalkAnim[curItem].texture, new Vector2(640, 360), a_humanWalkAnim[curItem].getCurrentModuleRect(Frame % a_humanWalkAnim[curItem].count), Color.White, 0, new Vector2(a_humanWalkAnim[curItem].getModuleWidth()/2, a_humanWalkAnim[curItem].getModuleHeight()/2),1,SpriteEffects.None, 0);
			        spriteBatch.DrawString(ScreenManager.Font, TEXT.HUMAN_DESCRIP[curItem], new Vector2(640, 180), Color.Yellow, 0, ScreenManager.Font.MeasureString(TEXT.HUMAN_DESCRIP[curItem]) / 2, .75f ,SpriteEffects.None, 0);
			
			        spriteBatch.DrawString(ScreenManager.Font, String.Concat("attack: ", STATS.HUMAN_ATTACK[curItem]), new Vector2(640, 540), Color.Yellow, 0,ScreenManager.Font.MeasureString("attack: " + STATS.HUMAN_ATTACK[curItem]) / 2, .75f, SpriteEffects.None, 0);
			        spriteBatch.DrawString(ScreenManager.Font, String.Concat("lives: ", STATS.HUMAN_LIFE[curItem]), new Vector2(640, 590), Color.Yellow, 0,ScreenManager.Font.MeasureString("lives: " + STATS.HUMAN_LIFE[curItem]) / 2, .75f, SpriteEffects.None, 0);
			        spriteBatch.DrawString(ScreenManager.Font, String.Concat("speed: ", STATS.HUMAN_SPEED[curItem]), new Vector2(640, 640), Color.Yellow, 0,ScreenManager.Font.MeasureString("speed: " + STATS.HUMAN_SPEED[curItem]) / 2, .75f, SpriteEffects.None, 0);
			        // Same centred row as for dinosaurs, but using the human break points and
			        // COLORLIST.
			        for(int x = 0; x < COLORS.COLOR_BREAK_POINT[curItem] + Score.difficulty; x++)
			        {
				        spriteBatch.Draw(ficha, new Vector2(640 - 25*(COLORS.COLOR_BREAK_POINT[curItem] + Score.difficulty) + 50*x, 470), a_ficha.getCurrentModuleRect(Frame % 60), COLORS.COLORLIST[curItem]);
			        }

		        }
		        else
		        {
                    spriteBatch.DrawString(ScreenManager.Font, "ITEM NOT UNLOCKED YET", new Vector2(640, 360), Color.Yellow, 0, ScreenManager.Font.MeasureString("ITEM NOT UNLOCKED YET") / 2, 1, SpriteEffects.None, 0);
		        }

                spriteBatch.Draw(left, new Vector2(96, 360), Color.White);
                spriteBatch.Draw(right, new Vector2(1184 - right.Width, 360), Color.White);		
		        break;
        }

        // The menu offers both Back and Ok keys, while every sub-view offers only BACK, matching
        // the buttons HandleInput accepts in each state.
        if (helpState == 0)
        {
            Drawing.drawSoftKeys(spriteBatch, "Back", "Ok");
        }
	    else
	    {
            Drawing.drawSoftKey(spriteBatch, "BACK", false);
	    }
        spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
