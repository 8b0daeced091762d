/*
 * Runs a side-scrolling chase minigame and the screens it relies on. runScreen builds the scene in
 * LoadContent from the level number. Each Update moves the parallax trees and rocks and applies
 * the player's speed, gravity and rock hits. A run ends with a RunDebriefingScreen when the player
 * wins by passing x 1280, is caught by the dino or runs out the 20-second clock, and Draw paints
 * the layers back to front. HandleInput turns button presses into changes to the player's velocity
 * between updates. ConfirmationScreen asks before closing or resetting another screen, and
 * Scroller is an actor that wraps around a band wider than the 1280-pixel view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace QuabeNix
{
    class runScreen : GameScreen
    {
        #region Fields
        //background
        Texture2D tipito, sky, ground;
        Animation a_tipito;
        Actor Tipito;
        /// <summary>
        /// True from a B press until the player lands back on the ground line at y 496. While it is
        /// set, a second jump is blocked and Update stops slowing the run.
        /// </summary>
        bool jumping = false;

        Texture2D dino, mountain;
        Animation a_dino;
        Texture2D dinoAttack;
        Animation a_dinoAttack;

        //obstacles
        Texture2D[] hole = new Texture2D[1];
        /// <summary>
        /// The array sizes match the numbered texture files loaded in LoadContent: rock0 to rock1,
        /// and tree{layer}-{variant} for 3 layers with 3 variants each.
        /// </summary>
        Texture2D[] rock = new Texture2D[2];
        Texture2D[,] tree = new Texture2D[3, 3];
        /// <summary>
        /// Holds one list per depth layer, where index 0 is the nearest and fastest layer.
        /// </summary>
        List<Scroller>[] trees = new List<Scroller>[3];
        Actor Dino;
        List<Scroller> obstacles = new List<Scroller>();

        Effect bloomEffect;

        PlayerIndex pi;
        /// <summary>
        /// Horizontal start of the tiled ground strip, kept within [-ground.Width, 0] so that tiles
        /// laid from it cover the whole 1280-pixel width.
        /// </summary>
        int offset = 0;
        int Level;
        /// <summary>
        /// Milliseconds left in the run. When it drops below zero, the run counts as lost.
        /// </summary>
        int levelTime = 20000;

        Texture2D red_button, green_button;
        Animation a_rB, a_gB;

        /// <summary>
        /// Per-sprite timers and frame indices. Update advances them against each Animation's speed
        /// and count, and Draw reads the frame indices.
        /// </summary>
        int humanAnimTimer = 0;
        int dinoAnimTimer = 0;
        int humanAnimFrame = 0;
        int dinoAnimFrame = 0;

        /// <summary>
        /// Counts player animation ticks without wrapping. Draw takes it modulo the button
        /// animation's count to animate the on-screen hints.
        /// </summary>
        int frame = 0;

        /// <summary>
        /// Passed through to RunDebriefingScreen; the one-argument constructor leaves it true.
        /// </summary>
        bool calledFromGame = true;
        #endregion


        #region Initialization
        public runScreen(int level)
        {
            IsPopup = false;
            Level = level;
        }
        public runScreen(int level, Boolean fromGame)
        {
            IsPopup = false;
            Level = level;
            calledFromGame = fromGame;
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            red_button = content.Load<Texture2D>("redbutton");
            green_button = content.Load<Texture2D>("greenbutton");
            a_rB = new Animation(6, 3, 14, 30, red_button);
            a_gB = new Animation(6, 3, 14, 30, green_button);

            mountain = content.Load<Texture2D>("rungame/mountains");
            // Empties the shared scroller list so nothing from an earlier run stays registered.
            // Update clears it again whenever the run ends.
            ActorManager.scrollers.Clear();
            sky = content.Load<Texture2D>("rungame/sky");
            ground = content.Load<Texture2D>("rungame/ground");

            #region Background Setup

            for (int i = 0; i < hole.Length; i++)
                hole[i] = content.Load<Texture2D>("rungame/hole" + i);
            for (int i = 0; i < rock.Length; i++)
                rock[i] = content.Load<Texture2D>("rungame/rock" + i);
            for (int j = 0; j < 3; j++)
            {
                for (int i = 0; i < 3; i++)
                {
                    tree[j, i] = content.Load<Texture2D>("rungame/tree" + j + "-" + i);
                }
            }
            bloomEffect = content.Load<Effect>("bloom");




            //actor
            tipito = content.Load<Texture2D>("H5walk");
            a_tipito = new Animation(5, 4, 20, 30, tipito);
            // The player starts mid-screen at x 640, standing on y 496, which Update treats as the
            // floor.
            Tipito = new Actor(new Vector2(640, 496), Vector2.Zero, a_tipito);

            //dino
            switch (Level)
            {
                // Levels 0 and 1 use one pair of dino sheets and levels 2 and 3 the other. Each
                // attack sheet is shorter than its walk sheet, which is why Update resets the
                // frame when it swaps to the attack sheet.
                case 0:
                case 1:
                    dino = content.Load<Texture2D>("dino5walk");
                    a_dino = new Animation(7, 5, 32, 30, dino);
                    dinoAttack = content.Load<Texture2D>("dino5attack");
                    a_dinoAttack = new Animation(3, 3, 9, 30, dinoAttack);
                    break;
                case 2:
                case 3:
                    dino = content.Load<Texture2D>("dino14walk");
                    a_dino = new Animation(7, 5, 32, 30, dino);
                    dinoAttack = content.Load<Texture2D>("dino14attack");
                    a_dinoAttack = new Animation(5, 4, 17, 30, dinoAttack);
                    break;
            }
            // The dino starts at the left edge with a horizontal speed of (Level + 1) * 1.5, so
            // 1.5 on level 0, 3 on level 1 and 6 on level 3.
            Dino = new Actor(new Vector2(0, 496), Vector2.UnitX * (Level + 1) * 3 / 2, a_dino);

            for (int j = 0; j < 3; j++)
            {
                trees[j] = new List<Scroller>();
                // Fills a 3840-pixel band for each layer. The random gap is divided by j + 1 with
                // integer division, so deeper layers get denser trees. Their speed of -10 / (j +
                // 1) makes them slower: layer 0 moves at -10 and layer 2 at about -3.33.
                for (int i = 0; i < 3840; i += (int)Game1.NextRandom(160, 256) / (j + 1))
                {
                    trees[j].Add(new Scroller(new Vector2(i, 496), -10 * Vector2.UnitX / (j + 1), new Animation(1, 1, 1, 30, tree[j, Game1.NextRandom(3)])));
                }
            }
            for (int i = 0; i < Level; i++)
            {
                obstacles.Add(new Scroller(new Vector2(1280 + Game1.NextRandom(1280), (float)533), -5 * Vector2.UnitX, new Animation(1, 1, 1, 1, rock[Game1.NextRandom(2)])));
            }
            #endregion

            base.LoadContent();
        }

        #endregion

        #region Updating

        public override void HandleInput(InputState input)
        {
            // Start pauses this screen and opens the in-game menu over it.
            if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi))
            {
                paused = true;
                ScreenManager.AddScreen(new IGMenuScreen(this), ControllingPlayer);
            }

            // Each new A press adds 3 to forward speed, but only while that speed is under 2, so
            // speed stays below 5. Update then bleeds it back toward -2.
            if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pi))
                if (Tipito.velocity.X < 2)
                    Tipito.velocity += 3 * Vector2.UnitX;

            if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out pi))
            {
                if (jumping == false)
                {
                    jumping = true;
                    // Lifting the player one pixel above the floor makes Update's y < 496 test
                    // apply gravity, which turns the -20 upward speed into an arc.
                    Tipito.Position = new Vector2(Tipito.Position.X, 495);
                    Tipito.velocity.Y = -20;
                    MusicManager.Play("H_Jump");
                }
            }
            base.HandleInput(input);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            

            ActorManager.updateActors(gameTime.ElapsedGameTime.Milliseconds);

            for (int i = 0; i < trees.Count(); i++)
            {
                foreach (Scroller s in trees[i])
                {
                    s.update(gameTime.ElapsedGameTime.Milliseconds);
                }
            }
            foreach (Scroller s in obstacles)
            {
                s.update(gameTime.ElapsedGameTime.Milliseconds);
                // Counts as a hit when two things hold: the horizontal centre gap is under the sum
                // of the half widths, and the player's feet are not yet clear of the rock's top
                // (rock base y minus player y is below the rock's height). Each step the overlap
                // lasts, forward speed is knocked back to -2.
                if (Math.Abs(Tipito.Position.X - s.Position.X) < (a_tipito.getModuleWidth() / 2 + s.Anim.getModuleWidth() / 2)
                 && s.Position.Y - (Tipito.Position.Y) < s.Anim.getModuleHeight())
                    Tipito.velocity.X = -2;
            }

            // Winning means running past the right edge of the 1280-pixel view.
            if (Tipito.Position.X > 1280)
            {
                ScreenManager.AddScreen(new RunDebriefingScreen(true, calledFromGame), ControllingPlayer);
                // Levels 0 and 1 unlock the next minigame. Level 2 and above award achievement 8
                // and queue its announcement, but only the first time.
                if (Level < 2)
                    Score.unlockedMiniGames[Level + 1] = true;
                else
                {
                    if (Score.Achievement[8] == false)
                    {
                        Score.Achievement[8] = true;
                        Game1.screenManager.unlockedThings.Add(new newAchievementScreen(8));
                    }
                }
                // Progress is saved before the screen exits, and the return skips the rest of this
                // step.
                Game1.SaveHighScores();
                ActorManager.scrollers.Clear();
                ExitScreen();
                return;
            }
            // Caught when the gap to the dino is under half its sprite width. A win above has
            // already ended the run, so only one debriefing is added.
            if ((Tipito.Position.X - Dino.Position.X) < a_dino.getModuleWidth() / 2)
            {
                ScreenManager.AddScreen(new RunDebriefingScreen(false, calledFromGame), ControllingPlayer);
                ActorManager.scrollers.Clear();
                ExitScreen();
            }
            // Each time the player's timer passes the animation speed, the ground also scrolls 10
            // pixels. For example, with a ground width of 200 and an offset of -200, the offset
            // goes to -210 and then wraps to -10.
            humanAnimTimer += gameTime.ElapsedGameTime.Milliseconds;
            dinoAnimTimer += gameTime.ElapsedGameTime.Milliseconds;
            if (humanAnimTimer > Tipito.Anim.speed)
            {
                humanAnimTimer = 0;
                humanAnimFrame++;
                frame++;
                offset -= 10;
                if (offset < -ground.Width)
                    offset += ground.Width;
                if (humanAnimFrame == Tipito.Anim.count)
                    humanAnimFrame = 0;
            }
            if (dinoAnimTimer > Dino.Anim.speed)
            {
                dinoAnimTimer = 0;
                dinoAnimFrame++;
                if (dinoAnimFrame >= Dino.Anim.count)
                    dinoAnimFrame = 0;
            }

            // Draw shows this countdown in whole seconds, so 12999 ms displays as 12.
            levelTime -= gameTime.ElapsedGameTime.Milliseconds;
            if (levelTime < 0)
            {
                ScreenManager.AddScreen(new RunDebriefingScreen(false, calledFromGame), ControllingPlayer);
                ExitScreen();
            }
            Tipito.update(gameTime.ElapsedGameTime.Milliseconds);
            Dino.update(gameTime.ElapsedGameTime.Milliseconds);

            // Without A presses, forward speed drops by 0.1 per update until it reaches -2, so the
            // player drifts back toward the dino. Speed is held while jumping.
            if (Tipito.velocity.X > -2 && !jumping)
                Tipito.velocity -= Vector2.UnitX / 10;
            // Above the floor, gravity pulls down at 1.5. At or below it, gravity stops and any
            // jump ends.
            if (Tipito.Position.Y < 496)
            {
                Tipito.acceleration = (float)1.5 * Vector2.UnitY;
            }
            else
            {
                Tipito.acceleration = Vector2.Zero;
                if (jumping == true)
                {
                    jumping = false;
                }
            }
            // Clamps the player to the floor so a landing step that overshoots does not leave them
            // below y 496.
            if (Tipito.Position.Y > 496)
            {
                Tipito.Position = new Vector2(Tipito.Position.X, 496);
            }

            // Once the dino is close enough to touch the player, it switches to its attack sheet.
            // The frame and timer are reset so that an index from the longer walk sheet is not
            // used on the shorter attack sheet.
            if (Tipito.Position.X - Dino.Position.X < Dino.Anim.getModuleWidth() / 2 + Tipito.Anim.getModuleWidth() / 2
                && Dino.Anim != a_dinoAttack)
            {
                Dino.Anim = a_dinoAttack;
                dinoAnimFrame = 0;
                dinoAnimTimer = 0;
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch b = ScreenManager.SpriteBatch;
            ScreenManager.GraphicsDevice.Clear(Color.Black);
            b.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // Draws in this order: sky, mountains, trees, ground, rocks, then the two actors. With
            // deferred sorting, each later layer covers the earlier ones.
            b.Draw(sky, new Rectangle(0, 0, 1280, 720), new Rectangle(0, 0, sky.Width, sky.Height), Color.White);
            for (int i = 0; i < 1280;i+=mountain.Width )
                b.Draw(mountain, new Vector2(i, 401), Color.White);

            // Trees are drawn from the far layer 2 to the near layer 0 so nearer trees cover
            // farther ones. The bottom-centre origin puts each tree's base on its y.
            for (int j = trees.Length - 1; j >= 0; j--)
            {
                foreach (Scroller s in trees[j])
                {
                    b.Draw(s.Anim.texture, s.Position, s.Anim.getCurrentModuleRect(0), Color.White, 0, new Vector2(s.Anim.getModuleWidth() / 2, s.Anim.getModuleHeight()), 1, 0, 0);
                }
            }

            // Starting at offset, which is zero or negative, the tiles cover the full width even
            // after scrolling.
            for (int x = offset; x < 1280; x += ground.Width)
                b.Draw(ground, new Vector2(x, 720 - ground.Height), Color.White);

            foreach (Scroller s in obstacles)
            {
                b.Draw(s.Anim.texture, s.Position, s.Anim.getCurrentModuleRect(s.Frame), Color.White, 0, new Vector2(s.Anim.getModuleWidth() / 2, s.Anim.getModuleHeight()), 1, 0, 0);
            }

            
            // Both actors are anchored at their bottom edge near their x, and the dino sheet is
            // drawn mirrored horizontally.
            b.Draw(Tipito.Anim.texture, Tipito.Position, Tipito.Anim.getCurrentModuleRect(humanAnimFrame), Color.White, 0, new Vector2(1, Tipito.Anim.getModuleHeight()), 1, 0, 0.5f);
            b.Draw(Dino.Anim.texture, Dino.Position, Dino.Anim.getCurrentModuleRect(dinoAnimFrame), Color.White, 0, new Vector2(1, Dino.Anim.getModuleHeight()), 1, SpriteEffects.FlipHorizontally, 0.5f);
            
            b.DrawString(ScreenManager.Font, "" + (levelTime / 1000), new Vector2(640 - ScreenManager.Font.MeasureString("" + (levelTime / 1000)).X / 2, 54), Color.White);
            
            // The icon sits left of the centred " to run" text, shifted by half the combined width
            // of icon and text.
            b.Draw(a_gB.texture, new Vector2(640 - (a_gB.getModuleWidth() + ScreenManager.Font.MeasureString(" to run").X) / 2, 130),
                a_gB.getCurrentModuleRect(frame % a_gB.count), Color.White, 0, new Vector2(a_gB.getModuleWidth() / 2, 0), 1, 0, 0);
            b.DrawString(ScreenManager.Font, " to run", new Vector2(640 - ScreenManager.Font.MeasureString(" to run").X / 2, 130), Color.White);

            // The jump hint is hidden on level 0, which has no rocks to jump.
            if (Level != 0)
            {
                b.Draw(a_rB.texture, new Vector2(640 - (a_gB.getModuleWidth() + ScreenManager.Font.MeasureString(" to run").X) / 2, 230),
                    a_gB.getCurrentModuleRect(frame % a_gB.count), Color.White, 0, new Vector2(a_gB.getModuleWidth() / 2, 0), 1, 0, 0);
                b.DrawString(ScreenManager.Font, " to jump", new Vector2(640 - ScreenManager.Font.MeasureString(" to jump").X / 2, 230), Color.White);
            }

            b.End();

            base.Draw(gameTime);
        }
        
        #endregion

    }
    /// <summary>
    /// A modal yes/no prompt that acts on another screen once confirmed.
    /// </summary>
    class ConfirmationScreen : GameScreen
    {
        Texture2D fondo;
        /// <summary>
        /// parent is the screen that opened this prompt, and screenToAffect is the screen the
        /// action targets.
        /// </summary>
        GameScreen parent, screenToAffect;
        //type 0 = giving up in game, type 1 = resetting
        CONFIRMATION_TYPE Type;
        PlayerIndex pi;

        public ConfirmationScreen(GameScreen _parent, GameScreen _screenToAffect, CONFIRMATION_TYPE _actionType)
        {
            parent = _parent;
            screenToAffect = _screenToAffect;
            Type = _actionType;
        }


        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            fondo = content.Load<Texture2D>("starting");
            base.LoadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch b = ScreenManager.SpriteBatch;
            b.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            b.Draw(fondo, new Vector2(640 - fondo.Width / 2, 360 - fondo.Height / 2), Color.White);
            b.DrawString(ScreenManager.Font, "You Sure?", new Vector2(640, 360) - ScreenManager.Font.MeasureString("You Sure?") / 2, Color.White);
            Drawing.drawSoftKeys(b, "Cancel", "Yes");
            b.End();
            base.Draw(gameTime);
        }

        public override void HandleInput(InputState input)
        {
            // A or Start confirms the prompt.
            if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi))
            {
                switch (Type)
                {
                    // Giving up closes the target, this prompt and the parent, then clears actors.
                    // If no screen is left, the game exits; otherwise menu music resumes.
                    case CONFIRMATION_TYPE.CLOSE: //giving up
                        screenToAffect.ExitScreen();
                        ExitScreen();
                        parent.ExitScreen();
                        ActorManager.clearAll();
                        if (ScreenManager.GetScreens().Length==0)
                            ScreenManager.Game.Exit();
                        else
                            MusicManager.playMusic("menu", true);
                        break;
                    case CONFIRMATION_TYPE.RESET: //resetting
                        // Reset passes the request to the target through message(1) and closes the
                        // prompt and its parent, leaving the target open.
                        screenToAffect.message(1);
                        parent.ExitScreen();
                        ExitScreen();
                        break;
                }
            }
            // B or Back closes only the prompt, leaving the parent and target as they were.
            if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out pi))
            {
                ExitScreen();
            }
            base.HandleInput(input);
        }


    }

    /// <summary>
    /// A scenery or obstacle actor that wraps horizontally around the view.
    /// </summary>
    class Scroller : Actor
    {
        public float depth;

        public Scroller(Vector2 pos, Vector2 sp, Animation anim)
            : base(pos, sp, anim)
        {
        }

        /// <summary>
        /// Does not call the base update, so it only wraps the position and advances the animation.
        /// A rock moving left past x -640 reappears at 1280 plus its width, and anything past x
        /// 1920 reappears at minus its width.
        /// </summary>
        public override void update(int timer)
        {
            if (Position.X > 1280 + 640)
                Position = new Vector2(-Anim.getModuleWidth(), Position.Y);
            if (Position.X < -640)
                Position = new Vector2(1280 + Anim.getModuleWidth(), Position.Y);
            updateAnim(timer);
        }

    }
}
