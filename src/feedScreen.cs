/*
 * Runs a timed feeding mini-game. An adult pterosaur crosses the sky from right to left, and the
 * player presses A to drop one piece of food per crossing. Baby pterosaurs resting by their eggs
 * grow each time they catch a piece. HandleInput spawns the falling food and sends the parent
 * upward. Update moves every actor, detects catches, and grows and releases the babies. The round
 * ends when the 25-second timer runs out, when every baby has gone idle, or when the required
 * babies have flown off, and a feedDebriefingScreen is pushed with the catch percentage. Draw
 * layers the sky, scrolling clouds, ground, actors, eggs and text, then adds a bloom pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using QuabeNix;

namespace QuabeNix
{
   class feedScreen: GameScreen
   {
      /// <summary>
      /// tipito is loaded from the baby sheet and adult from the parent sheet; the flying Tipito
      /// actor uses a_adult.
      /// </summary>
      Texture2D tipito;
      Texture2D adult;
      Texture2D ground0;
      Texture2D ground1;
      Texture2D ground2;
      Texture2D cloud;
      Texture2D food;

      Animation a_tipito;
      Animation a_adult;
      Animation a_food;

      /// <summary>
      /// The flying parent that carries and drops the food; it restarts at the right edge after
      /// leaving the screen.
      /// </summary>
      Actor Tipito;


      Texture2D[] egg = new Texture2D[3];
      int[] eggHeight = new int[] { 520, 582, 667 };
      /// <summary>
      /// Dropped food actors are never removed; a caught or fallen piece is marked idle and skipped
      /// by both update and draw.
      /// </summary>
      List<Actor> foods = new List<Actor>();

      /// <summary>
      /// Sets how many babies must be saved (Level + 1), with at most three eggs shown.
      /// </summary>
      int Level;

      /// <summary>
      /// Remaining round time in milliseconds, counted down in Update; 25000 ms is 25 seconds.
      /// </summary>
      int levelTime = 25000;

      List<Actor> young = new List<Actor>();
      Effect bloomEffect;
      PlayerIndex pi;
      int frame = 0;
      int animTimer = 0;

      Texture2D green_button;
      Animation a_gB;

      /// <summary>
      /// Floats, so 100 * catches / drops gives the catch percentage without integer division; for
      /// example, 4 catches from 5 drops gives 80.
      /// </summary>
      float drops = 0, catches = 0;
      public feedScreen(int level, bool fromGame)
      {
         IsPopup = false;
         Level = level;

         calledFromGame = fromGame;
      }

      /// <summary>
      /// Leaves calledFromGame at its initial value, true.
      /// </summary>
      public feedScreen(int level)
      {
         IsPopup = false;

         Level = level;
      }

      bool calledFromGame = true;

      int parentAnimTimer = 0, dinoAnimTimer = 0;

      int parentAnimFrame = 0, dinoAnimFrame = 0;

      Vector2[] positions = new Vector2[3];

      /// <summary>
      /// Number of fully grown babies, compared with Level + 1 to decide success.
      /// </summary>
      int savedDinos = 0;

      /// <summary>
      /// True from a drop until the parent respawns; this allows one piece of food per crossing and
      /// hides the carried food sprite.
      /// </summary>
      bool foodReleased=false;
      //load the game assets
      public override void LoadContent()
      {
         if (content == null)
            content = new ContentManager(ScreenManager.Game.Services, "Content");


         green_button = content.Load<Texture2D>("greenbutton");
         a_gB = new Animation(6, 3, 14, 30, green_button);

         food = content.Load<Texture2D>("feedgame/food");
         a_food = new Animation(6, 5, 30, 30, food);

         bloomEffect = content.Load<Effect>("bloom");

         /*
          * parents
          */
         tipito = content.Load<Texture2D>("feedgame/pterobaby");
         a_tipito = new Animation(6, 5, 30, 30, tipito);


         adult = content.Load<Texture2D>("feedgame/pteroadult");
         a_adult = new Animation(6, 5, 29, 30, adult);

         Tipito = new Actor(new Vector2(1280 + a_tipito.getModuleWidth() / 2, FEED_MINI_GAME.TIPITO_HEIGHT), FEED_MINI_GAME.PTERO_SPEED * Vector2.UnitX, a_adult);


         egg[0] = content.Load<Texture2D>("feedgame/egg0");
         egg[1] = content.Load<Texture2D>("feedgame/egg1");
         egg[2] = content.Load<Texture2D>("feedgame/egg2");

         //others
         ground0 = content.Load<Texture2D>("feedgame/ground0");
         ground1 = content.Load<Texture2D>("feedgame/ground1");
         ground2 = content.Load<Texture2D>("feedgame/ground2");
         cloud = content.Load<Texture2D>("feedgame/cloud");

         //actors

         if (PuyoScreen.a_dwalk[5] == null)
         {
            PuyoScreen.t_dwalk[5] = content.Load<Texture2D>("dino" + 6 + "walk");
            PuyoScreen.a_dwalk[5] = new Animation(ANIMATION.DINO_WALK_ANIM[5, 0], ANIMATION.DINO_WALK_ANIM[5, 1], ANIMATION.DINO_WALK_ANIM[5, 2], ANIMATION.DINO_WALK_ANIM[5, 3], PuyoScreen.t_dwalk[5]);
         }



         positions[0] = new Vector2(640, 582);
         positions[1] = new Vector2(340, 430);
         positions[2] = new Vector2(940, 523);

         // Creates one baby per egg: Level + 1 babies but never more than the three positions,
         // each starting 80 px below its egg at 0.6 scale.
         for (int i = 0; i <Math.Min(( Level + 1),positions.Length); i++)
         {

            young.Add(new Actor(positions[i] + 80 * Vector2.UnitY, 
                  Vector2.Zero, a_tipito));

         }

         foreach (Actor a in young)
         {
            a.size = 0.6f;
         }

         base.LoadContent();
      }

      int cloudScroll=0;

      /// <summary>
      /// True when every baby is idle, which Update treats as the end of the round; with no babies
      /// it is also true.
      /// </summary>
      bool checkDinoGrowth()
      {
         foreach (Actor a in young)
         {
            if (!a.IsIdle)
            {
               return false;
            }
         }

         return true;
      }
      public override void HandleInput(InputState input)
      {
         if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi))
         {
            paused = true;
            this.ScreenManager.AddScreen(new IGMenuScreen(this), ControllingPlayer);

          
         }

         

         // A releases food only if none is out on this crossing. The food starts 80 px above the
         // parent's anchor with the parent's velocity and falls with a constant 1.5 downward
         // acceleration, while the parent's velocity gains 4 upward so it climbs off screen.
         if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pi))
         {
             if (!foodReleased)
             {
                 foods.Add(new Actor(Tipito.Position - 80 * Vector2.UnitY, Tipito.velocity,
                        a_food, 1.5f * Vector2.UnitY));
                 foodReleased = true;
                 drops++;

                 Tipito.velocity -= 4 * Vector2.UnitY;
             }
         }

         base.HandleInput(input);
      }

      //as often as possible update positions

      public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                      bool coveredByOtherScreen)
      {
         cloudScroll++;
         if (cloudScroll > 1280)
            cloudScroll = 0;

         // Plays the baby call at random, whenever NextRandom(200) returns 1.
         if (Game1.NextRandom(200) == 1)
            MusicManager.Play("Dino_baby");


         

         // Exits as soon as every baby has gone idle, before any timer or actor moves this frame.
         if (checkDinoGrowth())
         {
            ExitScreen();
            return;
         }

         parentAnimTimer += gameTime.ElapsedGameTime.Milliseconds;
         dinoAnimTimer += gameTime.ElapsedGameTime.Milliseconds;

         // The parent frame advances at its animation's own speed and also bumps frame, which Draw
         // uses for the green button; babies use a fixed 20 ms step and an 18-frame cycle.
         if (parentAnimTimer > Tipito.Anim.speed)
         {
            frame++;
            parentAnimTimer = 0;

            parentAnimFrame++;

            if (parentAnimFrame == Tipito.Anim.count)
            {
               parentAnimFrame = 0;
            }
         }

         if (dinoAnimTimer > 20)
         {
            dinoAnimTimer = 0;

            dinoAnimFrame++;

            if (dinoAnimFrame == 18)
            {
               dinoAnimFrame = 0;
            }
         }

         // Once the parent passes the left edge, or climbs above the top after a drop, it respawns
         // past the right edge with its motion reset, which also allows a new drop.
         if (Tipito.Position.X < -Tipito.Anim.getModuleWidth() || Tipito.Position.Y < 0)
         {
             foodReleased = false;
            Tipito.Position = new Vector2(1280 + Tipito.Anim.getModuleWidth() / 2, FEED_MINI_GAME.TIPITO_HEIGHT);

            Tipito.acceleration = Vector2.Zero;
            Tipito.velocity = FEED_MINI_GAME.PTERO_SPEED * Vector2.UnitX;
         }

         foreach (Actor a in foods)
         {
            if (!a.IsIdle)
            {
               a.update(gameTime.ElapsedGameTime.Milliseconds);

               // Food below y = 720 has left the screen and counts as a miss.
               if (a.Position.Y > 720)
                  a.IsIdle = true;
            }
         }

         levelTime -= gameTime.ElapsedGameTime.Milliseconds;

         // When time is up, the round fails unless exactly Level + 1 babies are saved, and the
         // percentage falls back to 0 when nothing was dropped. Success below level 2 unlocks
         // mini-game entry 10 + Level, and high scores are saved.
         if (levelTime < 0)
         {

            if (savedDinos != Level + 1)
               this.ScreenManager.AddScreen(new feedDebriefingScreen(false, drops > 0 ? ((int)(100 * catches / drops)) : 0, 
                  savedDinos, calledFromGame), ControllingPlayer);
            else
            {
               this.ScreenManager.AddScreen(new feedDebriefingScreen(true, (int)(100 * catches / drops),
                  savedDinos, calledFromGame), ControllingPlayer);

               if (Level < 2)
                  Score.unlockedMiniGames[9 + Level + 1] = true;
               Game1.SaveHighScores();
            }
            ExitScreen();

         }

         Tipito.update(gameTime.ElapsedGameTime.Milliseconds);

         foreach (Actor a in young)
         {
            if (!a.IsIdle)
            {
               a.update(gameTime.ElapsedGameTime.Milliseconds);

               // Only babies at rest can catch, so a grown one flying up ignores food. A catch
               // needs the food within a quarter of its frame width horizontally, and within a
               // quarter of the baby's frame height of the baby's top edge, which lies size *
               // height above its bottom-anchored position.
               if (a.velocity.Y == 0)
               {
                  foreach (Actor b in foods)
                  {
                     if (b.IsIdle)
                        continue;

                     if ((Math.Abs(b.Position.X - a.Position.X) < b.Anim.getModuleWidth() / 4) &&
                        Math.Abs(b.Position.Y - a.Position.Y + a.Anim.getModuleHeight()*a.size)<a.Anim.getModuleHeight()/4)
                     {
                        // Each catch adds 0.2 to the scale, so starting from 0.6 two catches reach
                        // 1.0; the 0.99 threshold absorbs float rounding in 0.6 + 0.2 + 0.2. A
                        // grown baby switches to the walking dino animation and gets a velocity of
                        // -5 on Y, so it rises.
                        a.size += 0.2f;
                        
                        b.IsIdle = true;

                        catches++;

                        if (a.size >= 0.99f)
                        {
                           savedDinos++;

                           a.Anim = PuyoScreen.a_dwalk[5];
                           a.velocity = -Vector2.UnitY * 5;

                           
                        }
                     }
                  }
               }

               // Reaching y < 100 retires the baby. Once the saved count reaches Level + 1, the
               // round ends as a win: achievement 10 is awarded for at least 95 percent accuracy,
               // and the next level is unlocked below level 2, or achievement 9 is awarded on the
               // last level.
               if (a.Position.Y < 100)
               {
                  if (savedDinos >= Level +1)
                  {
                     this.ScreenManager.AddScreen(new feedDebriefingScreen(true, (int)(100 * catches / drops),
                        savedDinos, calledFromGame), ControllingPlayer);
                     if ((int)(100 * catches / drops) >= 95 && !Score.Achievement[10])
                     {
                        Score.Achievement[10] = true;
                        Game1.screenManager.unlockedThings.Add(new newAchievementScreen(10));
                     }

                     if (Level < 2)
                        Score.unlockedMiniGames[9 + Level + 1] = true;
                     else if (!Score.Achievement[9])
                     {
                        Game1.screenManager.unlockedThings.Add(new newAchievementScreen(9));
                        Score.Achievement[9] = true;

                     }
                     Game1.SaveHighScores();
                     ExitScreen();
                  }
                  a.IsIdle = true;
               }

            }
         }
         base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
      }

      
      
      public override void Draw(GameTime gameTime)
      {
         SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

         ActorManager.Draw(spriteBatch);
         // Clear to the background colour.
         ScreenManager.GraphicsDevice.Clear(new Color(184, 243, 255));


         spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

         // While no food has been dropped, the carried piece is drawn 80 px above the parent's
         // anchor, which is where the dropped actor will start.
         if(!foodReleased)
         spriteBatch.Draw(food, Tipito.Position - 80 * Vector2.UnitY, 
            new Rectangle?(a_food.getCurrentModuleRect(0)), Color.White, 0,
            new Vector2(a_food.getModuleWidth(), a_food.getModuleHeight()/2),
            1f, SpriteEffects.None, 0);




         /*
          * clouds
          */

         spriteBatch.Draw(ground2, Vector2.Zero, Color.White);

         // Three cloud layers move at 1x, 2x and 3x cloudScroll. Because cloudScroll reaches 1280,
         // the faster layers shift up to 2560 and 3840 px, so they need three and four copies,
         // each one cloud width further left, to keep the strip filled.
         spriteBatch.Draw(cloud, new Vector2(cloudScroll, 0), Color.White);

         spriteBatch.Draw(cloud, new Vector2(cloudScroll - cloud.Width, 0), Color.White);

         spriteBatch.Draw(cloud, new Vector2(cloudScroll * 2, 0), Color.White);

         spriteBatch.Draw(cloud, new Vector2(cloudScroll * 2-cloud.Width, 0), Color.White);

         spriteBatch.Draw(cloud, new Vector2(cloudScroll * 2-2*cloud.Width, 0), Color.White);

         spriteBatch.Draw(cloud, new Vector2(cloudScroll * 3, 0), Color.White);

         spriteBatch.Draw(cloud, new Vector2(cloudScroll * 3 - cloud.Width, 0), Color.White);

         spriteBatch.Draw(cloud, new Vector2(cloudScroll * 3 - 2*cloud.Width, 0), Color.White);

         spriteBatch.Draw(cloud, new Vector2(cloudScroll * 3 - 3*cloud.Width, 0), Color.White);

         spriteBatch.Draw(ground1, new Vector2(0, 720 - ground1.Height), Color.White);

         foreach (Actor a in foods)
         {
            if (!a.IsIdle)
            {
               spriteBatch.Draw(a.Anim.texture, a.Position,
                  new Rectangle?(a.Anim.getCurrentModuleRect(a.Frame)), Color.White, 0,
                  new Vector2(a.Anim.getModuleWidth() / 2, a.Anim.getModuleHeight() / 2),
                  1f, SpriteEffects.None, 0);
            }
         }




         // The parent and the babies are drawn with the origin at the bottom centre, so Position
         // marks their feet; babies are mirrored and scaled by their growth size.
         spriteBatch.Draw(Tipito.Anim.texture, Tipito.Position,
            new Rectangle?(Tipito.Anim.getCurrentModuleRect(parentAnimFrame)), Color.White, 0,
            new Vector2(Tipito.Anim.getModuleWidth() / 2, Tipito.Anim.getModuleHeight()),
            1f, SpriteEffects.None, 0);

         foreach (Actor a in young)
         {
            spriteBatch.Draw(a.Anim.texture, a.Position,
               new Rectangle?(a.Anim.getCurrentModuleRect(dinoAnimFrame)), Color.White, 0,
               new Vector2(a.Anim.getModuleWidth() / 2, a.Anim.getModuleHeight()),
               a.size, SpriteEffects.FlipHorizontally, 0);
         }

         // Eggs are drawn after the babies so they cover the babies' lower part; the origin at two
         // thirds of the egg's height sets where each egg rests on its position.
         for (int i = 0; i < Math.Min((Level + 1),positions.Length); i++)
         {

            spriteBatch.Draw(egg[i], positions[i],
               new Rectangle?(new Rectangle(0, 0, egg[i].Width, egg[i].Height)), Color.White, 0,
               new Vector2(egg[i].Width / 2, egg[i].Height*2/3),
               1f, SpriteEffects.None, 0);

         }

         spriteBatch.Draw(ground0, new Vector2(0, 720 - ground0.Height), Color.White);


         // Shows the remaining seconds by integer division, right-aligned to end 64 px from the
         // right edge at x = 1280.
         spriteBatch.DrawString(ScreenManager.Font, "Time: " + levelTime / 1000,
            Vector2.UnitX * (1280-64-this.ScreenManager.Font.MeasureString("Time: " + levelTime / 1000).X),
            Color.White);



         // The button and the text are laid out as one centred prompt, and the button cycles its
         // frames with frame modulo its frame count.
         spriteBatch.Draw(a_gB.texture, new Vector2(640 - (a_gB.getModuleWidth() +
                  this.ScreenManager.Font.MeasureString(" to drop food").X ) / 2, 130),
            new Rectangle?(a_gB.getCurrentModuleRect(frame % a_gB.count)), Color.White, 0,
            new Vector2(a_gB.getModuleWidth() / 2,0), 1f, SpriteEffects.None, 0);

         spriteBatch.DrawString(ScreenManager.Font, " to drop food",
            new Vector2(640 - this.ScreenManager.Font.MeasureString(" to drop food").X/2, 130),
             Color.White);

         spriteBatch.End();


         // A second, additive batch draws ActorManager.tex over the scene once for each pass of
         // the bloom effect's current technique, setting the effect's parameters inside each pass.
         spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);


         foreach (EffectPass pass in bloomEffect.CurrentTechnique.Passes)
         {
            pass.Apply();

            bloomEffect.Parameters["mag"].SetValue(.002f);
            bloomEffect.Parameters["hirange"].SetValue(true);


            spriteBatch.Draw(ActorManager.tex, Vector2.Zero, Color.White);
            

         }

         spriteBatch.End();

         base.Draw(gameTime);
      }

   }
}
