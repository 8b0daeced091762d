/*
 * Runs the animated main menu. LoadContent fills the texture and animation fields and then sets
 * doneLoading; Update and Draw do nothing until that flag is set. Update advances a day-night
 * blend, shared frame counters and the drifting background creatures, while Draw layers several
 * sprite batches that switch the effect between its Plano and Night techniques. HandleInput turns
 * the held direction into one of seven egg indices in curItem, and confirming stores a follow-up
 * screen in screenToAdd and an opening edge in directionToOpen. Update then grows crackRectangle
 * on each call until it passes the egg size, adds screenToAdd and sets directionToOpen back to -1,
 * which lets input be read again.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace QuabeNix
{
    class mainMenu : GameScreen
    {

        /// <summary>
        /// Bloom sheets, drawn red over the stem sheets in tallos at the same spots. flowerFrame
        /// counts up without wrapping and is reduced modulo each animation's count when drawn.
        /// </summary>
        Texture2D[] flowers = new Texture2D[3];
        int flowerFrame = 0;
        Animation[] a_flowers = new Animation[3];

        Texture2D[] tallos = new Texture2D[3];
        Animation[] a_tallos = new Animation[3];

        /// <summary>
        /// Ground spots for the near palms, indexed by palm kind and then slot; Draw reads slots 0
        /// to 2 for each of the three kinds.
        /// </summary>
        Microsoft.Xna.Framework.Vector2[,] palmPosition = new Microsoft.Xna.Framework.Vector2[3, 4];
        Texture2D[] tree = new Texture2D[4];
        Animation[] a_tree = new Animation[3];

        /// <summary>
        /// Index of the egg that is shown and opened; HandleInput sets it to 2 when no direction is
        /// held.
        /// </summary>
        int curItem = 2;

        Texture2D[] background = new Texture2D[4];
        /// <summary>
        /// Player index written by each input query in HandleInput and later passed to AddScreen
        /// when the opening finishes.
        /// </summary>
        PlayerIndex pi;
        Texture2D[] eggs = new Texture2D[7];
        Texture2D[] crack = new Texture2D[7];
        /// <summary>
        /// -1 while no egg is opening; otherwise 0 to 3 names the edge the crack grows from, as set
        /// up in initRectangle.
        /// </summary>
        int directionToOpen = -1;
        int eggToCrack = -1;
        /// <summary>
        /// Part of the crack overlay shown over the egg, in the egg's own pixel space; a zero-area
        /// rectangle shows no crack.
        /// </summary>
        Rectangle crackRectangle = new Rectangle(0, 0, 0, 0);
        List<MenuOption> options = new List<MenuOption>();
        /// <summary>
        /// Screen picked on confirm; it is added only when the crack animation completes.
        /// </summary>
        GameScreen screenToAdd;
        List<Actor> dinos = new List<Actor>();
        /// <summary>
        /// Walking background creatures, kept apart from the shared ActorManager.scrollers list
        /// that the constructor clears.
        /// </summary>
        List<Scroller> scrollers = new List<Scroller>();
        /// <summary>
        /// dayState is -1 while night fades in, 1 while it fades out and 0 while holding; dayTimer
        /// counts the milliseconds spent holding.
        /// </summary>
        int dayState = 0, dayTimer = 0;
        int flyingFrame = 0;
        int brontoFrame = 0;
        int treeFrame = 0;
        Effect Plano;
        Texture2D flyingDino, title, nightBackground, moon, stars;
        /// <summary>
        /// Night blend from 0 (day) to 1 (full night). It is the alpha for the night sky layers and
        /// is also passed to the shader.
        /// </summary>
        float nightPercentaje = 0;
        Animation aFlyingDino;
        /// <summary>
        /// Star field rotation in radians, lowered a little on each Update.
        /// </summary>
        float rot = 0;

        Texture2D bronto;
        Animation brontoAnim;
        /// <summary>
        /// Milliseconds since the shared frame counters last advanced.
        /// </summary>
        int animTimer = 0;


        public mainMenu()
        {
            // Empties the scroller list shared through ActorManager; this screen draws and moves
            // its own scrollers field instead.
            ActorManager.scrollers.Clear();
        }
        public override void LoadContent()
        {
            options.Add(new MenuOption(8, 3, 1, 2, 2, 2, 3, 6));//0
            options.Add(new MenuOption(0, 0, 8, 2, 1, 5));//1
            options.Add(new MenuOption(0, 3, 8, 4, 7, 5, 6, 1, 5, 0));//2
            options.Add(new MenuOption(6, 0, 2, 2, 7, 4));//3
            options.Add(new MenuOption(5, 3, 6, 2, 7, 6));//4
            options.Add(new MenuOption(3, 1, 5, 2, 0, 4, 8, 6));//5
            options.Add(new MenuOption(5, 4, 3, 2, 6, 5, 1, 0));//6


            // The content manager is made only when missing, so a second load reuses it.
            if (content == null)
            {
                content = new Microsoft.Xna.Framework.Content.ContentManager(ScreenManager.Game.Services, "Content");
            }

            //grass and flowers
            for (int i = 0; i < a_flowers.Length; i++)
            {
                // Each of the three flower kinds has a stem sheet and a bloom sheet built with the
                // same animation settings, so one frame index fits both.
                tallos[i] = content.Load<Texture2D>("menu\\flower" + i);
                flowers[i] = content.Load<Texture2D>("menu\\flower" + i +"a");

                a_tallos[i] = new Animation(9, 7, 60, 30, tallos[i]);
                a_flowers[i] = new Animation(9, 7, 60, 30, flowers[i]);
            }
            for (int i = 0; i < tree.Length; i++)
            {
                tree[i] = content.Load<Texture2D>("menu\\palm" + i);
            }


            //tree
            a_tree[0] = new Animation(9, 9, 81, 30, tree[0]);
            a_tree[1] = new Animation(10, 8, 79, 30, tree[1]);
            a_tree[2] = new Animation(10, 9, 83, 30, tree[2]);
            // Three ground spots per palm kind, all at y 451, which is the base point for the
            // bottom-centred origin used in Draw.
            palmPosition[0, 0] = new Microsoft.Xna.Framework.Vector2(210, 451);
            palmPosition[0, 1] = new Microsoft.Xna.Framework.Vector2(416, 451);
            palmPosition[0, 2] = new Microsoft.Xna.Framework.Vector2(580, 451);

            palmPosition[1, 0] = new Microsoft.Xna.Framework.Vector2(163, 451);
            palmPosition[1, 1] = new Microsoft.Xna.Framework.Vector2(312, 451);
            palmPosition[1, 2] = new Microsoft.Xna.Framework.Vector2(657, 451);

            palmPosition[2, 0] = new Microsoft.Xna.Framework.Vector2(121, 451);
            palmPosition[2, 1] = new Microsoft.Xna.Framework.Vector2(263, 451);
            palmPosition[2, 2] = new Microsoft.Xna.Framework.Vector2(510, 451);

            stars = content.Load<Texture2D>("menu/stars");
            // Effect whose Plano and Night techniques Draw switches between; Plano is chosen first
            // here.
            Plano = content.Load<Effect>("bnw");
            Plano.CurrentTechnique = Plano.Techniques["Plano"];

            bronto = content.Load<Texture2D>("dino4walk");
            brontoAnim = new Animation(9, 7, 60, 33, bronto);
            // Ten brontos at random x on the y 450 line, each with velocity -0.25 along x.
            for (int i = 0; i < 10; i++)
            {
                scrollers.Add(new Scroller(new Vector2(Game1.NextRandom(1280), 450), -Vector2.UnitX * 0.25f, brontoAnim));
            }



            for (int i = 0; i < 4; i++)
            {
                background[i] = content.Load<Texture2D>("menu/back" + i);
            }
            nightBackground = content.Load<Texture2D>("menu/backA");
            moon = content.Load<Texture2D>("menu/moon");
            title = content.Load<Texture2D>("menu/title");

            // Egg i and its crack overlay, named with the sel suffix, are loaded into the same
            // index so curItem picks both.
            for (int i = 0; i < eggs.Count(); i++)
            {
                eggs[i] = content.Load<Texture2D>("menu/" + i);
                crack[i] = content.Load<Texture2D>("menu/" + i + "sel");
            }

            flyingDino = content.Load<Texture2D>("dino6walk");
            aFlyingDino = new Animation(6, 4, 22, 10, flyingDino);
            // Five flyers start to the right of x 1280 at random heights, moving left and slightly
            // upward.
            for (int i = 0; i < 5; i++)
            {
                dinos.Add(new Actor(new Vector2(1280 + Game1.NextRandom(1280), Game1.NextRandom(10, 360)), -Vector2.UnitX / 2 - Vector2.UnitY / 30, aFlyingDino));
            }

            // doneLoading is set only after every asset is loaded, because Update, Draw and
            // initRectangle check it before touching them.
            base.LoadContent();
            doneLoading = true;

            //play music
            MusicManager.playMusic("menu", true);
        }

        /// <summary>
        /// Sets the crack to a zero-area strip on the edge it grows from: 0 starts at the bottom
        /// edge, 1 at the right edge, 2 at the top edge and 3 at the left edge. Sizes come from
        /// eggs[0] whichever egg is shown. Any other value leaves crackRectangle unchanged.
        /// </summary>
        private void initRectangle(int dir)
        {
            if (doneLoading)
            {
                switch (dir)
                {
                    case 0://up
                        crackRectangle = new Rectangle(0, eggs[0].Height, eggs[0].Width, 0);
                        break;
                    case 1://right
                        crackRectangle = new Rectangle(eggs[0].Width, 0, 0, eggs[0].Height);
                        break;
                    case 2://down
                        crackRectangle = new Rectangle(0, 0, eggs[0].Width, 0);
                        break;
                    case 3://left
                        crackRectangle = new Rectangle(0, 0, 0, eggs[0].Height);
                        break;
                }
            }
        }


        /// <summary>
        /// Grows crackRectangle by 10 pixels per call away from its starting edge; for 0 and 1 the
        /// origin also moves back by 10 so the far edge stays put. Once the growing side passes the
        /// egg size, screenToAdd is added, directionToOpen returns to -1 and the crack is cleared.
        /// Example: opening with 2 on a 100 pixel tall egg reaches height 100 after ten calls and
        /// finishes on the eleventh, at 110.
        /// </summary>
        private void updateRectangle(int dir)
        {
            switch (dir)
            {
                case 0://up
                    crackRectangle.Y -= 10;
                    crackRectangle.Height += 10;

                    if (crackRectangle.Height > eggs[0].Height)
                    {
                        ScreenManager.AddScreen(screenToAdd, pi);
                        directionToOpen = -1;
                        crackRectangle = new Rectangle(0, 0, 0, 0);
                    }
                    break;
                case 2://down
                    crackRectangle.Height += 10;

                    if (crackRectangle.Height > eggs[0].Height)
                    {
                        ScreenManager.AddScreen(screenToAdd, pi);
                        directionToOpen = -1;
                        crackRectangle = new Rectangle(0, 0, 0, 0);
                    }
                    break;
                case 3://left
                    crackRectangle.Width += 10;

                    if (crackRectangle.Width > eggs[0].Width)
                    {
                        ScreenManager.AddScreen(screenToAdd, pi);
                        directionToOpen = -1;
                        crackRectangle = new Rectangle(0, 0, 0, 0);

                    }
                    break;

                case 1://right
                    crackRectangle.X -= 10;
                    crackRectangle.Width += 10;

                    if (crackRectangle.Width > eggs[0].Width)
                    {
                        ScreenManager.AddScreen(screenToAdd, pi);
                        directionToOpen = -1;
                        crackRectangle = new Rectangle(0, 0, 0, 0);
                    }
                    break;

            }
        }

        /// <summary>
        /// Draws in five batches so the effect technique can change between them: the unshaded sky,
        /// the Night-shaded back layer, the Plano-shaded creatures and palms, the Night-shaded
        /// foreground with egg and title, and last the messages and trial prompt.
        /// </summary>
        public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {

            if (doneLoading)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
                byte fade = TransitionAlpha;
                ScreenManager.GraphicsDevice.Clear(new Color(15, 140, 186));

                spriteBatch.Begin(
                    SpriteSortMode.Deferred,
                    BlendState.NonPremultiplied);


                //backgrounds
                spriteBatch.Draw(background[0], Microsoft.Xna.Framework.Vector2.Zero, Color.White);

                // The night sky fades in over the day sky; nightPercentaje 0.5 gives alpha 127.
                spriteBatch.Draw(nightBackground, Microsoft.Xna.Framework.Vector2.Zero, new Color(255, 255, 255, (int)(byte)(nightPercentaje * 255)));

                // Stars turn about their own centre at (640, 200), scaled 1.5, with the same fade
                // as the night sky.
                spriteBatch.Draw(stars, new Vector2(640, 200), new Rectangle(0, 0, stars.Width, stars.Height), new Color(255, 255, 255, (int)(byte)(255 * nightPercentaje)), rot, new Vector2(stars.Width / 2, stars.Height / 2), 1.5f, SpriteEffects.None, 0);

                // The moon sinks as night fades: y is 320 times (1 - n) squared, so n 1 gives 0
                // and n 0.5 gives 80. x sits 100 times (1 - n) left of 900 while night fades in,
                // and right of 900 otherwise.
                spriteBatch.Draw(moon, new Vector2(900 + (dayState < 0 ? -1 : 1) * 100 * (1 - nightPercentaje), 320 * (1 - nightPercentaje) * (1 - nightPercentaje)), Color.White);

                // The technique is switched here because the next batch's passes are read from
                // CurrentTechnique.
                Plano.CurrentTechnique = Plano.Techniques["Night"];
                spriteBatch.End();

                spriteBatch.Begin(
                    SpriteSortMode.Deferred,
                    BlendState.NonPremultiplied);
                foreach (Microsoft.Xna.Framework.Graphics.EffectPass pass in Plano.CurrentTechnique.Passes)
                {
                    pass.Apply();

                    // Bottom-aligned to a 720 pixel tall screen.
                    spriteBatch.Draw(background[1], new Microsoft.Xna.Framework.Vector2(0, 720 - background[1].Height), Color.White);

                }
                spriteBatch.End();

                Plano.CurrentTechnique = Plano.Techniques["Plano"];
                spriteBatch.Begin(
                    SpriteSortMode.Deferred,
                    BlendState.NonPremultiplied);
                foreach (Microsoft.Xna.Framework.Graphics.EffectPass pass in Plano.CurrentTechnique.Passes)
                {
                    pass.Apply();

                    //dinos
                    foreach (Actor a in dinos)
                    {
                        // Each flyer's frame is offset by 27 per list index so they flap out of
                        // step; they are tinted brown and drawn at scale .3.
                        spriteBatch.Draw(a.Anim.texture, a.Position, a.Anim.getCurrentModuleRect((flyingFrame + dinos.IndexOf(a) * 27) % a.Anim.count), new Color(122, 48, 17), .1f, Vector2.Zero, .3f, SpriteEffects.None, 0);
                    }
                    // Brontos use an offset of 12 per index and a bottom-centre origin, so
                    // Position marks their feet.
                    foreach (Scroller s in scrollers)
                        spriteBatch.Draw(s.Anim.texture, s.Position, s.Anim.getCurrentModuleRect((brontoFrame + scrollers.IndexOf(s) * 12) % brontoAnim.count), new Color(122, 48, 17), .1f, new Vector2(brontoAnim.getModuleWidth() / 2, brontoAnim.getModuleHeight()), .5f, SpriteEffects.None, 0);

                    //drawing the trees
                    for (int i = 0; i < a_tree.Length; i++)
                    {

                        for (int j = 0; j < 3; j++)
                        {
                            // treeFrame wraps at the product of the three counts, so treeFrame
                            // modulo each count steps one frame at a time with no jump at the
                            // wrap.
                            spriteBatch.Draw(a_tree[i].texture, palmPosition[i, j], a_tree[i].getCurrentModuleRect(treeFrame % a_tree[i].count), Color.White, 0, new Vector2(a_tree[i].getModuleWidth() / 2, a_tree[i].getModuleHeight()), .7f, SpriteEffects.None, 0);

                        }
                    }
                }
                Plano.CurrentTechnique = Plano.Techniques["Night"];
                spriteBatch.End();
                spriteBatch.Begin(
                    SpriteSortMode.Deferred,
                    BlendState.NonPremultiplied);

                foreach (Microsoft.Xna.Framework.Graphics.EffectPass pass in Plano.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    // nightPercent gives the Night technique the same 0 to 1 blend used for the
                    // sky alpha.
                    Plano.Parameters["nightPercent"].SetValue(nightPercentaje);
                    //--------night object-----------------------------

                    //background with the palm trees
                    for (int i = 0; i < a_tree.Length; i++)
                    {
                        // Far palms stand at x 120, 240 and 360 at the y of palmPosition[i, i],
                        // drawn at full scale and darkened.
                        spriteBatch.Draw(a_tree[i].texture, new Vector2(120 * i + 120, palmPosition[i, i].Y), a_tree[i].getCurrentModuleRect(treeFrame % a_tree[i].count), Color.DarkGray, 0, new Vector2(a_tree[i].getModuleWidth() / 2, a_tree[i].getModuleHeight()), 1f, SpriteEffects.None, 0);
                    }

                    spriteBatch.Draw(background[3], new Vector2(0, 390), Color.White);
                    //------------------------------------

                    spriteBatch.Draw(background[2], new Microsoft.Xna.Framework.Vector2(0, 720 - background[2].Height), Color.White);

                    //flowers
                    for (int i = 0; i < MENU_FLOWERS.POSITIONS.Length; i++)
                    {
                        for (int j = 0; j < MENU_FLOWERS.POSITIONS[i].Length; j++)
                        {
                            // Stem and bloom share one frame index. The offset j * i * 12 staggers
                            // the flowers within a kind, while kind 0 gets no offset, so its
                            // flowers move in unison.
                            spriteBatch.Draw(a_tallos[i].texture, MENU_FLOWERS.POSITIONS[i][j], a_tallos[i].getCurrentModuleRect((flowerFrame + j * i * 12) % a_tallos[i].count), Color.White);
                            spriteBatch.Draw(a_flowers[i].texture, MENU_FLOWERS.POSITIONS[i][j], a_flowers[i].getCurrentModuleRect((flowerFrame + j * i * 12) % a_flowers[i].count), Color.Red);
                        }
                    }
                    //egg in the middle        
                    spriteBatch.Draw(eggs[curItem], new Vector2(650, 200), Color.White);
                    // Only the crackRectangle part of the overlay is drawn, at the same offset
                    // from the egg's top left (650, 200), so the crack seems to spread across the
                    // egg.
                    spriteBatch.Draw(crack[curItem], new Vector2(650 + crackRectangle.X, 200 + crackRectangle.Y), crackRectangle, Color.White);

                    spriteBatch.Draw(title, new Vector2(96, 54), Color.White);

                }


                spriteBatch.End();

                //message
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

                // Messages come from ActorManager's shared list and show only while active and
                // once their delay is below zero; an origin of half the measured text centres each
                // one on its position.
                for (int i = 0; i < ActorManager.messages.Count; i++)
                {
                    TempMessage tmp = ActorManager.messages[i];
                    if (!tmp.isIdle && tmp.delay < 0)
                        spriteBatch.DrawString(ScreenManager.Font, tmp.message, tmp.position, tmp.color, 0, ScreenManager.Font.MeasureString(tmp.message) / 2, tmp.size, SpriteEffects.None, 0);

                }

                // The buy prompt shows only in trial mode and only while this screen has focus.
                if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode && ScreenManager.focusScreen == this)
                {
                    Drawing.drawSoftKey(spriteBatch, "BUY FULL GAME", false);
                }

                spriteBatch.End();
                base.Draw(gameTime);
            }

        }


        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (doneLoading)
            {
                if (directionToOpen != -1)
                {
                    // Advances the crack while an egg is opening; when it completes, this adds
                    // screenToAdd.
                    updateRectangle(directionToOpen);
                }
                rot -= 0.0005f;

                ActorManager.updateActors(gameTime.ElapsedGameTime.Milliseconds);
                animTimer += gameTime.ElapsedGameTime.Milliseconds;
                dayTimer += gameTime.ElapsedGameTime.Milliseconds;

                // After 50 seconds of holding, a full day starts dusk and a full night starts
                // dawn. The exact comparisons work because the fades clamp to exactly 0 or 1.
                if (dayTimer > 50000)
                {
                    if (nightPercentaje == 0)
                        dayState = -1;
                    if (nightPercentaje == 1)
                        dayState = 1;
                }
                switch (dayState)
                {
                    // Each call moves the blend by 0.001, so a full fade takes about 1000 Update
                    // calls. Reaching the end clamps the blend, stops fading and restarts the hold
                    // timer.
                    case -1:
                        nightPercentaje += .001f;
                        if (nightPercentaje > 1)
                        {
                            nightPercentaje = 1;
                            dayState = 0;
                            dayTimer = 0;
                        }

                        break;
                    case 1:
                        nightPercentaje -= .001f;
                        if (nightPercentaje < 0)
                        {
                            nightPercentaje = 0;
                            dayState = 0;
                            dayTimer = 0;
                        }
                        break;
                    default:
                        break;

                }

                // All four frame counters advance together once more than 33 ms have built up; the
                // timer resets to 0, so any leftover time is dropped.
                if (animTimer > 33)
                {
                    animTimer = 0;
                    flyingFrame++;
                    brontoFrame++;
                    treeFrame++;
                    flowerFrame++;
                }
                if (flyingFrame >= aFlyingDino.count)
                    flyingFrame = 0;
                if (brontoFrame >= brontoAnim.count)
                    brontoFrame = 0;
                if (treeFrame >= a_tree[0].count * a_tree[1].count * a_tree[2].count)
                    treeFrame = 0;

                foreach (Actor a in dinos)
                {
                    a.update(gameTime.ElapsedGameTime.Milliseconds);
                    // A flyer that leaves past the left or top edge respawns to the right of x
                    // 1280 at a new random height.
                    if (a.Position.X < -50)
                    {
                        a.Position = new Vector2(1280 + Game1.NextRandom(1280), Game1.NextRandom(10, 360));
                    }
                    if (a.Position.Y < -50)
                    {
                        a.Position = new Vector2(1280 + Game1.NextRandom(1280), Game1.NextRandom(10, 360));
                    }
                }

                // Brontos respawn to the right of x 1280 on their own row, keeping their y.
                foreach (Actor a in scrollers)
                {
                    a.update(gameTime.ElapsedGameTime.Milliseconds);
                    if (a.Position.X < -50)
                    {
                        a.Position = new Vector2(1280 + Game1.NextRandom(1280), a.Position.Y);
                    }
                }



                base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            }
        }
        public override void HandleInput(InputState input)
        {
            // Input is read only while no egg is opening.
            if (directionToOpen == -1)
            {
                // Directions are checked in order and a later match replaces an earlier one; for
                // example, LEFT and BOTTOM_RIGHT held together give 0. With no direction held the
                // result is 2. Each query also rewrites pi.
                int newDir = -1;

                if (input.isDirectional(DIRECTION.LEFT, ControllingPlayer, out pi))
                {
                    newDir = 3;
                }
                if (input.isDirectional(DIRECTION.RIGHT, ControllingPlayer, out pi))
                {
                    newDir = 1;
                }
                if (input.isDirectional(DIRECTION.DOWN, ControllingPlayer, out pi))
                {
                    newDir = 0;
                }
                if (input.isDirectional(DIRECTION.UP, ControllingPlayer, out pi))
                {
                    newDir = 6;
                }
                if (input.isDirectional(DIRECTION.TOP_LEFT, ControllingPlayer, out pi))
                {
                    newDir = 4;
                }
                if (input.isDirectional(DIRECTION.TOP_RIGHT, ControllingPlayer, out pi))
                {
                    newDir = 5;
                }

                if (input.isDirectional(DIRECTION.BOTTOM_LEFT, ControllingPlayer, out pi))
                {
                    newDir = 1;
                }
                if (input.isDirectional(DIRECTION.BOTTOM_RIGHT, ControllingPlayer, out pi))
                {
                    newDir = 0;
                }
                if (newDir == -1)
                {
                    newDir = 2;
                }
                // A change of selection plays the sound once, not on every frame the direction is
                // held.
                if (curItem != newDir)
                {
                    curItem = newDir;
                    MusicManager.Play("Menu_change");
                }
                if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                {


                    // In trial mode, B from any player opens the marketplace for that player when
                    // they can buy, unless the guide is already showing; otherwise a five second
                    // message appears.
                    if (input.IsNewButtonPress(Buttons.B, null, out pi))
                    {
                        if (pi.CanBuyGame())
                        {
                            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
                                Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace(pi);
                        }
                        else
                        {
                            ActorManager.showMessage("please sign in with a valid \nuser to buy the game", 5000);
                        }
                    }
                }
                // A or Start confirms, and pi becomes the pressing player, which is used for
                // AddScreen and the signed-in gamer lookup.
                if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pi) || input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out pi))
                {
                    //open
                    eggToCrack = curItem;
                    switch (curItem)
                    {
                        //case 0
                        case 0:
                            // Eggs 0 and 1 open from edge 3 in the full version only; in trial
                            // mode they just show a message.
                            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                            {
                                screenToAdd = new RaceSelectScreen(); directionToOpen = 3; initRectangle(directionToOpen); MusicManager.Play("Menu_select");
                            }
                            else
                            {
                                ActorManager.showMessage("Only available in full version", 1500);
                            }
                            break;
                        //case 1
                        case 1:
                            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                            {
                                screenToAdd = new MiniGameScreen(); directionToOpen = 3; initRectangle(directionToOpen); MusicManager.Play("Menu_select");
                            }
                            else
                            {
                                ActorManager.showMessage("Only available in full version", 1500);
                            }
                            break;
                        //case start
                        case 2:
                            // Start proceeds while Game1.demoTimer is under 360000; otherwise it
                            // only stores a purchase screen in screenToAdd.
                            if (Game1.demoTimer < 360000)
                            {
                                ScreenManager.gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[pi];

                                // The tutorial comes first until Score.tutorialViewed is set, and
                                // in that case actors are not cleared.
                                if (!Score.tutorialViewed)
                                {
                                    screenToAdd = new inGameTutorialScreen();
                                }
                                else
                                {
                                    ActorManager.clearAll();
                                    // A level past the end of LevelManager.level uses 327, which
                                    // matches no case and falls to default.
                                    switch (Score.level<LevelManager.level.Length?LevelManager.level[Score.level]:327)
                                    {
                                        case 14:
                                            screenToAdd = new ShootScreen(0, true);
                                            break;
                                        case 11:
                                            screenToAdd = new feedScreen(0);
                                            break;
                                        case 13:
                                            screenToAdd = new PumpItGameScreen(0);
                                            break;
                                        case 12:
                                            screenToAdd = new runScreen(0);
                                            break;
                                        case 16:
                                            screenToAdd = new puzzleScreen(0, true);
                                            break;
                                        default:

                                            // Level kinds 9 and 10 set Score.time to 20000 per
                                            // level; level 3 gives 60000.
                                            if (Score.level < LevelManager.level.Length && LevelManager.level[Score.level] == 9)
                                                Score.time = 20000 * Score.level;
                                            if (Score.level < LevelManager.level.Length && LevelManager.level[Score.level] == 10)
                                                Score.time = 20000 * Score.level;

                                            // A real level below 30 picks unitSelectScreen or
                                            // PuyoScreen(false), and 30 or more picks
                                            // dinoSelectScreen or PuyoScreen(true); more than 8
                                            // colours chooses the select screen.
                                            if (Score.getRealLevel() < 30)
                                            {
                                                if (Score.maxColors > 8)
                                                    screenToAdd = new unitSelectScreen();
                                                else
                                                    screenToAdd = new PuyoScreen(false);
                                            }
                                            else
                                                if (Score.maxColors > 8)
                                                    screenToAdd = new dinoSelectScreen();
                                                else
                                                    screenToAdd = new PuyoScreen(true);
                                            break;

                                    }
                                    
                                }
                                // Tutorial and level starts both open from edge 1 and reset
                                // Score.playerLife to 150.
                                directionToOpen = 1; initRectangle(directionToOpen); MusicManager.Play("Menu_select"); Score.playerLife = 150;
                            }
                            else
                            {
                                screenToAdd = new purchaseScreen();
                            }
                            break;
                        //case options

                        case 3:
                            // Help, options and trophies all open from edge 2.
                            screenToAdd = new HelpScreen(); directionToOpen = 2; initRectangle(directionToOpen); MusicManager.Play("Menu_select");
                            break;

                        case 4:
                            screenToAdd = new OptionScreen(); directionToOpen = 2; initRectangle(directionToOpen); MusicManager.Play("Menu_select");
                            break;

                        case 5:
                            screenToAdd = new TrophyScreen(); directionToOpen = 2; initRectangle(directionToOpen); MusicManager.Play("Menu_select");
                            break;
                        //case exit

                        case 6:
                            MusicManager.Play("Menu_select");
                            // In trial mode a purchase screen is added at once, alongside the
                            // close confirmation that is added when the crack finishes.
                            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                            {
                                ScreenManager.AddScreen(new purchaseScreen(), ControllingPlayer);
                            }

                            screenToAdd = new ConfirmationScreen(this, this, CONFIRMATION_TYPE.CLOSE); directionToOpen = 1; initRectangle(directionToOpen);


                            break;

                    }
                }

            }



            base.HandleInput(input);
        }

        /// <summary>
        /// Unloads graphics content for this screen.
        /// </summary>
        public override void UnloadContent()
        {

            // Unloading the content manager releases the assets LoadContent loaded through it.
            if (content != null)
                content.Unload();

            base.UnloadContent();
        }
    }

}
