/*
 * A two-player versus screen. Each player moves a controller icon left or right from the middle to
 * pick a side, then confirms with A. Player one is the controlling player, and a second pad joins
 * by pressing Start. The two choices run from -1 to 1 and never share a side; once both are
 * confirmed the screen exits and opens VSTerrainPick, with the player order set by player one's
 * side. Update only advances the rotation and pulse counters that Draw uses.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace QuabeNix
{
    class RaceSelectScreen : GameScreen
    {
        /// <summary>
        /// timer and rot grow by a fixed step per Update call, not by elapsed time; timer drives
        /// the pulse of the challenger prompt and rot spins the background.
        /// </summary>
        private float timer = 0f;
        private float rot;
        private Texture2D fondo;
        private Texture2D dino, human, controler;
        /// <summary>
        /// Each holds -1, 0 or 1: 0 is the undecided middle, -1 leans toward the human sprite drawn
        /// at x 320, and 1 leans toward the dino at 960.
        /// </summary>
        private int targetP1, targetP2;
        private PlayerIndex secondPlayer;
        /// <summary>
        /// p1decided and p2decided mark a confirmed choice; secondPlayerFound stays false until a
        /// pad other than the controlling one presses Start.
        /// </summary>
        private bool secondPlayerFound, p1decided, p2decided;

        public override void LoadContent()
        {
            if (this.content == null)
                content = new ContentManager(this.ScreenManager.Game.Services, "Content");

            fondo = content.Load<Texture2D>("screens/race select/back");

            controler = content.Load<Texture2D>("screens/race select/control");

            dino = content.Load<Texture2D>("dino1walk");
            human = content.Load<Texture2D>("H1walk");
			
            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            rot += 0.005f;
            timer += 0.1f;
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;
            
            // controles
            if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out playerIndex))
            {
                // B first withdraws a confirmed choice; only when nothing is confirmed does it
                // leave the screen.
                if (p1decided)
                    p1decided = !p1decided;
                else
                    this.ExitScreen();
            }

            // Until a challenger presses Start, secondPlayer only holds its default value, so
            // player two's checks wait for secondPlayerFound.
            if (secondPlayerFound && input.IsNewButtonPress(Buttons.B, secondPlayer, out playerIndex))
            {
                if (p2decided)
                    p2decided = !p2decided;
                else
                    this.ExitScreen();
            }
            
            // Passing null makes any pad count, with playerIndex reporting which one, and the
            // controlling player's own Start is ignored here.
            if (!secondPlayerFound)
            {
                if (input.IsNewButtonPress(Buttons.Start, null, out playerIndex))
                {
                    if (playerIndex != ControllingPlayer)
                    {
                        secondPlayerFound = true;
                        secondPlayer = playerIndex;
                    }
                }
            }
            // Player one can move only after a challenger joins, so until then targetP1 stays 0
            // and A does nothing for player one.
            if (secondPlayerFound && ! p1decided)
                {
                // Moving left stops at -1, and leaving the middle is blocked while player two
                // holds -1: with targetP2 at -1, player one at 0 stays put, but player one at 1
                // may still return to 0.
                if (input.isNewDirectional(DIRECTION.LEFT, ControllingPlayer, out playerIndex))
                {
                    //esto evita que ambos se pueda pasar a ser dino del mismo bioma
                    if ((targetP1 != 0 || targetP2 != -1) && targetP1 > -1)
                    {
                        targetP1--;
                    }
                }
                // The same rule applies on the right: going from 0 to 1 is blocked while player
                // two holds 1, and the value never passes 1.
                if (input.isNewDirectional(DIRECTION.RIGHT, ControllingPlayer, out playerIndex))
                {
                    //esto evita que ambos se pueda pasar a ser dino del mismo bioma
                    if ((targetP1 != 0 || targetP2 != 1) && targetP1 < 1)
                    {
                        targetP1++;
                    }
                }
            }

            // Player two's moves follow the same rules against targetP1, so the two values can
            // both be 0 but never both -1 or both 1.
            if (secondPlayerFound && !p2decided)
            {
                if (input.isNewDirectional(DIRECTION.LEFT, secondPlayer, out playerIndex))
                {
                    //esto evita que ambos se pueda pasar a ser dino del mismo bioma
                    if ((targetP2 != 0 || targetP1 != -1) && targetP2 > -1)
                    {
                        targetP2--;
                    }
                }
                if (input.isNewDirectional(DIRECTION.RIGHT, secondPlayer, out playerIndex))
                {
                    //esto evita que ambos se pueda pasar a ser dino del mismo bioma
                    if ((targetP2 != 0 || targetP1 != 1) && targetP2 < 1)
                    {
                        targetP2++;
                    }
                }
            }
                // Confirming needs a side other than the middle; whichever confirmation comes
                // second exits the screen and opens VSTerrainPick.
                if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex))
                {
                    if (targetP1 != 0)
                    {
                        if (p2decided == true)
                        {
                            this.ExitScreen();
                            // If player one chose -1, they are passed first and keep control of
                            // the new screen; otherwise the second player is passed first and
                            // controls it.
                            if (targetP1 == -1)
                                ScreenManager.AddScreen(new VSTerrainPick(ControllingPlayer.Value, secondPlayer), ControllingPlayer);
                            else
                                ScreenManager.AddScreen(new VSTerrainPick(secondPlayer, ControllingPlayer.Value), secondPlayer);
                        }
                        else
                        {
                            p1decided = true;
                        }
                    }
                }
                if (secondPlayerFound && input.IsNewButtonPress(Buttons.A, secondPlayer, out playerIndex))
                {
                    if (targetP2 != 0)
                    {
                        if (p1decided == true)
                        {
                            this.ExitScreen();
                            // This also checks targetP1, so the player order is the same no matter
                            // who confirms last.
                            if (targetP1 == -1)
                                ScreenManager.AddScreen(new VSTerrainPick(ControllingPlayer.Value, secondPlayer), ControllingPlayer);
                            else
                                ScreenManager.AddScreen(new VSTerrainPick(secondPlayer, ControllingPlayer.Value), secondPlayer);
                        }
                        else
                        {
                            p2decided = true;
                        }
                    }
                }

            base.HandleInput(input);
        }
		
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sb = ScreenManager.SpriteBatch;

            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
			
            // The background spins by rot about its centre at (640, 360) and is enlarged 2.7
            // times.
            sb.Draw(fondo,
                new Vector2(640, 360),
                new Rectangle(0, 0, fondo.Width, fondo.Height),
                Color.White,
                rot,
                new Vector2(fondo.Width / 2, fondo.Height / 2),
                2.7F,
                SpriteEffects.None,
                0F);
			//humanos
            sb.Draw(human,
				new Vector2(320, 360),
				new Rectangle(0, 0, human.Width / ANIMATION.HUMAN_WALK_ANIM[0,0], human.Height / ANIMATION.HUMAN_WALK_ANIM[0, 1]),
				Color.White,
				0F,
				new Vector2(human.Width / ANIMATION.HUMAN_WALK_ANIM[0, 0], human.Height / ANIMATION.HUMAN_WALK_ANIM[0, 1]) / 2,
				1.5F,
				SpriteEffects.None,
				0F);
			//dino
            sb.Draw(dino,
                new Vector2(960, 360),
                new Rectangle(0, 0, dino.Width / ANIMATION.DINO_WALK_ANIM[0, 0], dino.Height / ANIMATION.DINO_WALK_ANIM[0,1]),
                Color.White,
                0F,
                new Vector2(dino.Width / ANIMATION.DINO_WALK_ANIM[0, 0], dino.Height / ANIMATION.DINO_WALK_ANIM[0, 1]) / 2,
                1.5F,
                SpriteEffects.None,
                0F);
			
			//controler
            sb.Draw(controler, new Vector2(640 + targetP1 * 640 / 3 - controler.Width / 2,
                139.976f - controler.Height / 2), Color.White);
            // The icon's centre is 640 + target * 640 / 3 with integer division, so -1 gives 427,
            // 0 gives 640 and 1 gives 853; the prompt below changes with the choice and the
            // confirmation.
            if (targetP1 == 0)
                Drawing.drawAnchoredText(sb, ScreenManager.Font, "Choose your species", new Vector2(640, 239.976f), Color.Yellow, 1.0f, 4);
            else
                Drawing.drawAnchoredText(sb, ScreenManager.Font, p1decided ? "Waiting for opponent" : "PRESS A TO CONTINUE", new Vector2(640, 239.976f), Color.Yellow, 1.0f, 4);
            // The player's name is drawn at the icon's centre, so it follows the icon.
            Drawing.drawAnchoredText(sb, ScreenManager.Font, ControllingPlayer.ToString(), new Vector2(640 + targetP1 * 640 / 3, 139.976f), Color.Yellow, 1.0f, 4);
            
            // sin(timer)/5 makes the prompt's scale swing between 0.8 and 1.2.
            if (secondPlayerFound == false)
                Drawing.drawAnchoredText(sb, ScreenManager.Font, "Challenger - press start", new Vector2(640, 479.952f), Color.Yellow, 1.0f + (float)Math.Sin(timer) / 5, 4);
            else
            {
                // Player two's icon and prompts use the same layout, at y of about 580 and 480.
                sb.Draw(controler, new Vector2(640 + targetP2 * 640 / 3 - controler.Width / 2,
                    579.95197f - controler.Height / 2), Color.White);
				Drawing.drawAnchoredText(sb, ScreenManager.Font,secondPlayer.ToString(), new Vector2(640 + targetP2 * 640 / 3, 579.95197f), Color.Yellow, 1.0f, 4);
                if (targetP2 == 0)
                    Drawing.drawAnchoredText(sb, ScreenManager.Font, "Choose your species", new Vector2(640, 479.952f), Color.Yellow, 1.0f, 4);
                else
                    Drawing.drawAnchoredText(sb, ScreenManager.Font, p2decided ? "Waiting for opponent" : "PRESS A TO CONTINUE", new Vector2(640, 479.952f), Color.Yellow, 1.0f, 4);
            }

            sb.End();
            base.Draw(gameTime);
        }
    }
}
