/*
 * Runs a timed slingshot mini-game. The left thumbstick aims, and A launches a projectile into a
 * pseudo-3D space that is projected around the screen center. Dinos spawn at the right edge into
 * ActorManager.enemies and walk left. Projectiles that reach depth 100 are hit-tested per pixel
 * against dinos and then the mountain. LoadContent must fill the shared PuyoScreen walk-animation
 * cache before Update spawns dinos. A dino reaching x < 0 ends the run as a failure. Otherwise the
 * run ends as a success when levelTime runs out, which also grants unlocks. Either ending pushes a
 * shootDebriefingScreen. slingShotState cycles from 0 (ready) to 1 (patch pulled to the band) to
 * -1 (patch returning) and back to 0.
 */
using System;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace QuabeNix
{
    class ShootScreen : GameScreen
    {   
        /*HUD*/
        private int buttonFrame = 0,animTimer=0;
        /// <summary>
        /// 0 = ready to fire, 1 = patch moving up to the band midpoint, -1 = patch returning to
        /// rest; only state 0 accepts a new shot.
        /// </summary>
        int slingShotState = 0;
        Texture2D back0, back1, back2;
        Texture2D sling, rubberBand, patch, landHit, dinoHit;
        Texture2D mount, sky;
        Actor mountainwall;
        Texture2D bones;
        Texture2D ficha;
        Animation aBones, a_ficha;
        Effect bloomEffect;
        /// <summary>
        /// Run length in milliseconds (40 s); it counts down in Update, and the run succeeds once
        /// it drops below zero.
        /// </summary>
        int levelTime = 40000;
        int level;
        /// <summary>
        /// Starting at the full delay makes the very first Update spawn a dino at once.
        /// </summary>
        int spawnTimer = SHOOTGAME.SPAWN_DELAY;
        /// <summary>
        /// slingPos eases toward targetSlingPos, which is the thumbstick scaled to at most 200
        /// pixels per axis.
        /// </summary>
        Vector2 slingPos, targetSlingPos;
        Vector2 rubberBand1Pos, rubberBand2Pos, patchPosition;
        List<hit> hitsMarks = new List<hit>();
        #region HUD textures y stuffizz
        Texture2D green_button;
        Texture2D aim;
        Animation a_gB, a_aim;
        int thumbstickFrame = 0, thumbstickTimer = 0;
        #endregion
        /*Level*/
        int[] dinosToSpawn = {
                                 0,
                                 2,
                                 3,
                                 4,
                                 11,
                                 16
                             };
        List<shootyThingy> piedritas = new List<shootyThingy>();
        /// <summary>
        /// accuracy stays 0 until a run ends, and then becomes the share of hits among totalShots,
        /// as a percentage.
        /// </summary>
        int totalShots = 0, dinosKilled = 0, accuracy = 0, hits = 0;
        Animation[] aDino = new Animation[3];
        bool calledFromGame = true;
        public ShootScreen(int Level, bool fromGame)
        {
            level = Level;
            calledFromGame = fromGame;
        }
        /// <summary>
        /// Leaves calledFromGame at its default of true.
        /// </summary>
        public ShootScreen(int Level)
        {
            level = Level;
        }
        public ShootScreen()
        {
        }
        public override void  LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
              
            #region loaddad
            aim = content.Load<Texture2D>("llr");
            a_aim = new Animation(2,2,4,120,aim);
            green_button = content.Load<Texture2D>("greenbutton");
            a_gB = new Animation(6, 3, 14, 30, green_button);
            ficha = content.Load<Texture2D>("ficha");
            a_ficha = new Animation(9, 7, 60, 30, ficha);
            sky = content.Load<Texture2D>("shootgame/sky");
            landHit = content.Load<Texture2D>("shootgame/hit1");
            dinoHit = content.Load<Texture2D>("shootgame/hit");
            bloomEffect = content.Load<Effect>("bloom");
            back0=content.Load<Texture2D>("shootgame/ground0");
            back1=content.Load<Texture2D>("shootgame/ground1");
            mount=content.Load<Texture2D>("shootgame/mount");
            // Placed at x = 1280 - width/2 and y = height; Draw uses a bottom-center origin, so
            // the mountain sits flush with the right screen edge and its top is at y = 0.
            mountainwall = new Actor(new Vector2(1280 - mount.Width / 2, mount.Height),Vector2.Zero,new Animation(1,1,1,30,mount));
            back2=content.Load<Texture2D>("shootgame/ground2");
            sling = content.Load<Texture2D>("shootgame/sling");
            rubberBand = content.Load<Texture2D>("shootgame/sling0");
            patch = content.Load<Texture2D>("shootgame/patch");
            bones = content.Load<Texture2D>("death");
            aBones = new Animation(4, 3, 12, 50, bones);
               
            for (int i = 0; i < 6; i++)
            {
                // The walk animations live in static PuyoScreen arrays, so each type is loaded
                // once and reused while its cache entry stays non-null; the texture path uses the
                // index plus one.
                if (PuyoScreen.a_dwalk[dinosToSpawn[i]] == null)
                {
                    PuyoScreen.t_dwalk[dinosToSpawn[i]] = content.Load<Texture2D>("shootgame/dino" + (dinosToSpawn[i] + 1) + "walk");
                    PuyoScreen.a_dwalk[dinosToSpawn[i]] = new Animation(ANIMATION.DINO_WALK_ANIM[dinosToSpawn[i], 0], ANIMATION.DINO_WALK_ANIM[dinosToSpawn[i], 1], ANIMATION.DINO_WALK_ANIM[dinosToSpawn[i], 2], ANIMATION.DINO_WALK_ANIM[dinosToSpawn[i], 3], PuyoScreen.t_dwalk[dinosToSpawn[i]]);
                }
                
            }
            #endregion
            // The patch's rest point is far below the 720-pixel screen; state -1 returns the patch
            // here.
            patchPosition = new Vector2(640, 1440);
            MusicManager.playMusic("monster", true);
            base.LoadContent();
        }
        public override void HandleInput(InputState input)
        {
            PlayerIndex who;
            PlayerIndex p;

           
            // The stick is scaled to ±200 pixels. Thumbstick Y grows upward while screen Y grows
            // downward, and the inverted-axis setting flips Y.
            targetSlingPos = 200.0f * input.getLeftThumbStick(ControllingPlayer, out p);
            if (Score.invertedAxis)
            {
                targetSlingPos = new Vector2(targetSlingPos.X, -targetSlingPos.Y);
            }
            base.HandleInput(input);
            #region button
            // The shot counts toward accuracy as soon as A is pressed, before the projectile
            // exists; the projectile itself is created later, when state 1 finishes.
            if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out p) && slingShotState == 0)
            {
                MusicManager.Play("H_gomera");
                slingShotState = 1;
                totalShots++;
            }
            #endregion
            #region pause
            if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out who))
            {
                base.paused = true;
                // paused is set on this screen, and the in-game menu receives this screen as its
                // argument.
                ScreenManager.AddScreen(new IGMenuScreen(this), ControllingPlayer);
            }
            #endregion
        }
        /// <summary>
        /// Dinos are anchored at the bottom center, so the box spans Position.X ± width/2 and runs
        /// from Position.Y - height up to Position.Y. The projectile point is first checked against
        /// that box, then mapped to frame-local pixels, and it counts only on a non-transparent
        /// pixel. Example: a dino at (600, 435) with a 100x80 frame and a projectile at (610, 400)
        /// gives local (60, 45), which reads pixel index 45*100+60 = 4560.
        /// </summary>
        bool isColliding(shootyThingy piedra, Actor dino)
        {
            Color[] aux = new Color[dino.Anim.getCurrentModuleRect(dino.Frame).Width * dino.Anim.getCurrentModuleRect(dino.Frame).Height];
            dino.Anim.texture.GetData(0, dino.Anim.getCurrentModuleRect(dino.Frame), aux, 0, dino.Anim.getModuleWidth() * dino.Anim.getModuleHeight());
            Vector2 posPunto = new Vector2(piedra.getScreenCoordinates().X - dino.Position.X + dino.Anim.getModuleWidth() / 2,
                                                    piedra.getScreenCoordinates().Y - dino.Position.Y + dino.Anim.getModuleHeight());
            Vector2 upperLeft = new Vector2(dino.Position.X - dino.Anim.getModuleWidth() / 2,
                                                        dino.Position.Y - dino.Anim.getModuleHeight());
            Vector2 lowerRight = new Vector2(dino.Position.X + dino.Anim.getModuleWidth() / 2,
                                                        dino.Position.Y);
            if (piedra.getScreenCoordinates().X > upperLeft.X && piedra.getScreenCoordinates().X < lowerRight.X &&
                piedra.getScreenCoordinates().Y > upperLeft.Y && piedra.getScreenCoordinates().Y < lowerRight.Y)
            {
                if (aux[(int)posPunto.Y * dino.Anim.getModuleWidth() + (int)posPunto.X].A != 0)
                {
                    return true;
                }
            }
            return false;
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sb = ScreenManager.SpriteBatch;
            ActorManager.Draw(sb);
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            sb.Draw(sky, Vector2.Zero, Color.White);
            sb.Draw(back2, new Vector2(0, 720 - back2.Height), Color.White);
            // Formats levelTime as m:ss with a zero-padded second field; for example, 9500 ms
            // shows "0:09".
            sb.DrawString(ScreenManager.Font,(levelTime/60000)+":"+((levelTime / 1000) % 60 < 10?"0":"")+(levelTime / 1000)%60, new Vector2(96,54), Color.Yellow);
            #region mounatin
            sb.Draw(mountainwall.Anim.texture, mountainwall.Position, mountainwall.Anim.getCurrentModuleRect(0), Color.White, 0, new Vector2(mountainwall.Anim.getModuleWidth() / 2, mountainwall.Anim.getModuleHeight()), 1, SpriteEffects.None, 0);
            #endregion
            int i;
            for (i=0;i<piedritas.Count;i++)
            {
                if (!piedritas[i].isIdle)
                {
                    // Projectiles at depth 100 or more are drawn here, behind dinos and foreground
                    // ground, at scale 2/(1+Z/10), which is 2/11 at Z = 100.
                    if (piedritas[i].pos.Z >= 100)
                    {
                        sb.Draw(piedritas[i].anim.texture, piedritas[i].getScreenCoordinates(), piedritas[i].anim.getCurrentModuleRect(piedritas[i].frame), Color.White, 0, new Vector2(piedritas[i].anim.getModuleWidth() / 2, piedritas[i].anim.getModuleHeight() / 2), 2 / (1 + piedritas[i].pos.Z / 10), SpriteEffects.None, 0);
                    }
                }
            }
            foreach (hit a in hitsMarks)
            {
                if (!a.IsIdle)
                {
                    // Ground marks (type 1) are drawn under the dinos; dino-hit marks (type 0) are
                    // drawn later, over them.
                    if (a.type == 1)
                    sb.Draw(landHit, a.Position, new Rectangle(0, 0, landHit.Width, landHit.Height), Color.White, a.Rotation, new Vector2(landHit.Width / 2, landHit.Height / 2), a.size, SpriteEffects.None, 0);
                }
            }
            foreach (Dino a in ActorManager.enemies)
            {
                if (!a.IsIdle)
                {
                    // The frame is taken modulo the animation's frame count, so an ever-growing
                    // Frame never leaves the sheet.
                    sb.Draw(a.Anim.texture, a.Position, a.Anim.getCurrentModuleRect(a.Frame % a.Anim.count), a.color, 0, new Vector2(a.Anim.getModuleWidth() / 2, a.Anim.getModuleHeight()), 1, SpriteEffects.None, 0);
                    PuyoScreen.drawLifeBar(sb, a.lives, STATS.DINO_LIFE[a.type], a.Position);
                }
            }
            foreach (Actor a in ActorManager.carcases)
            {
                if (!a.IsIdle)
                {
                    sb.Draw(a.Anim.texture, a.Position, a.Anim.getCurrentModuleRect(a.Frame), a.color, 0, new Vector2(a.Anim.getModuleWidth()/2,a.Anim.getModuleHeight()), 1, SpriteEffects.None, 0);
                }
            }
            foreach (hit a in hitsMarks)
            {
                if (!a.IsIdle)
                {
                    // Dino-hit marks use their fading alpha, which falls from 255 in hit.update.
                    if(a.type==0)
                        sb.Draw(dinoHit, a.Position, new Rectangle(0, 0, dinoHit.Width, dinoHit.Height), new Color(255, 255, 255, (int)(byte)a.alpha), a.Rotation, new Vector2(dinoHit.Width / 2, dinoHit.Height / 2), a.size, SpriteEffects.None, 0);
                }
            }
            // back1 and back0 are foreground ground layers drawn after the dinos, so far objects
            // appear behind them.
            sb.Draw(back1, new Vector2(1280 - back1.Width, 0), Color.White);
            sb.Draw(back0, new Vector2(0, 720 - back0.Height), Color.White);
            for (i = 0; i < piedritas.Count; i++)
            {
                if (!piedritas[i].isIdle)
                {
                    if (piedritas[i].pos.Z < 100)
                    {
                        // For near projectiles (Z < 100), a dark translucent shadow is drawn
                        // first. Its y uses 360 in place of the projectile's Y, which projects it
                        // onto the ground plane, and it is drawn at half the projectile's scale.
                        sb.Draw(piedritas[i].anim.texture, new Vector2(640 + piedritas[i].pos.X / (1 + piedritas[i].pos.Z / 10), 360 + 360 / (1 + piedritas[i].pos.Z / 10)), piedritas[i].anim.getCurrentModuleRect(piedritas[i].frame), new Color(10, 10, 10, 50), 0, new Vector2(piedritas[i].anim.getModuleWidth() / 2, piedritas[i].anim.getModuleHeight() / 2), 2 / (1 + piedritas[i].pos.Z / 10), SpriteEffects.None, 0);
                        sb.Draw(piedritas[i].anim.texture, piedritas[i].getScreenCoordinates(), piedritas[i].anim.getCurrentModuleRect(piedritas[i].frame), Color.White, 0, new Vector2(piedritas[i].anim.getModuleWidth() / 2, piedritas[i].anim.getModuleHeight() / 2), 4 / (1 + piedritas[i].pos.Z / 10), SpriteEffects.None, 0);
                    }
                }
            }
            #region patch draw
            // The sling hangs from a top-center origin at (640, 180), shifted by slingPos, so
            // aiming moves the whole frame.
            sb.Draw(sling, new Vector2(640, 180) + slingPos, new Rectangle(0, 0, sling.Width, sling.Height), Color.White, 0, new Vector2(sling.Width / 2, 0), 1, SpriteEffects.None, 0);
            
            // The band anchor points follow slingPos and are stored here for Update, where state 1
            // pulls the patch toward their midpoint.
            rubberBand1Pos = new Vector2(510, 280) + slingPos;
            rubberBand2Pos = new Vector2(850, 260) + slingPos;
            // Each band ends at a patch edge moved inward by half the band's thickness, so the
            // band meets the patch inside its outline.
            drawLine(sb, rubberBand1Pos, patchPosition - Vector2.UnitX * (patch.Width / 2 - rubberBand.Height / 2));
            drawLine(sb, rubberBand2Pos, patchPosition + Vector2.UnitX * (patch.Width / 2 - rubberBand.Height / 2));
            sb.Draw(patch, patchPosition, new Rectangle(0, 0, patch.Width, patch.Height), Color.White, 0, new Vector2(patch.Width / 2, patch.Height / 2), 1, SpriteEffects.None, 0);
            #endregion
            // The button icon and " to shoot" are centered as a group: the icon's center is
            // shifted left by half the combined width.
            sb.Draw(a_gB.texture, new Vector2(640 - (a_gB.getModuleWidth() + ScreenManager.Font.MeasureString(" to shoot").X) / 2, 130), a_gB.getCurrentModuleRect(buttonFrame % a_gB.count), Color.White, 0, new Vector2(a_gB.getModuleWidth() / 2, 0), 1, SpriteEffects.None, 0);
            sb.DrawString(ScreenManager.Font, " to shoot", new Vector2(640 - ScreenManager.Font.MeasureString(" to shoot").X / 2, 130), Color.White);
            #region animationRITMO
            sb.Draw(a_aim.texture, new Vector2(640 - (a_aim.getModuleWidth() + ScreenManager.Font.MeasureString(" to aim").X) / 2, 54), a_aim.getCurrentModuleRect(thumbstickFrame % a_aim.count), Color.White, 0, new Vector2(a_aim.getModuleWidth() / 2, 0), 1, SpriteEffects.None, 0);
            sb.DrawString(ScreenManager.Font, " to aim", new Vector2(640 - ScreenManager.Font.MeasureString(" to aim").X / 2, 54), Color.White);
            #endregion
            sb.End();

            base.Draw(gameTime);
        }
        void drawLine(SpriteBatch sb, Vector2 origin, Vector2 dest)
        {
            // The band texture is stretched to the segment's length (truncated to whole pixels)
            // and rotated by its angle. Its origin is the left middle, so the band pivots on the
            // origin point.
            float rot = (float)Math.Atan2((double)(dest.Y - origin.Y), (double)(dest.X - origin.X));
            int length = (int)Vector2.Distance(origin, dest);
            sb.Draw(rubberBand, new Rectangle((int)origin.X, (int)origin.Y, length, rubberBand.Height), new Rectangle(0, 0, rubberBand.Width, rubberBand.Height), Color.White, rot, new Vector2(0, rubberBand.Height / 2), SpriteEffects.None, 0);
        }
        /// <summary>
        /// Pools markers: the first idle one is reset and reused, and the list grows only when
        /// every marker is busy.
        /// </summary>
        public void addMarker(Vector2 pos, int _type, float _size)
        {
            foreach (hit a in hitsMarks)
            {
                if (a.IsIdle)
                {
                    a.newHit(pos, _type, _size);
                    return;
                }
            }
            hitsMarks.Add( new hit(pos, _type, _size));
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            #region animationRITMO
            thumbstickTimer += gameTime.ElapsedGameTime.Milliseconds;
            // The aim icon steps one frame per a_aim.speed milliseconds, and the button icon steps
            // every 30 ms; Draw applies the frame modulo count.
            if (thumbstickTimer > a_aim.speed)
            {
                thumbstickTimer = 0;
                thumbstickFrame++;
            }
            #endregion
            #region button animation
            animTimer+=gameTime.ElapsedGameTime.Milliseconds;
            if (animTimer>30)
            {
                animTimer=0;
                buttonFrame++;
            }
            #endregion
            levelTime -= gameTime.ElapsedGameTime.Milliseconds;
            spawnTimer += gameTime.ElapsedGameTime.Milliseconds;
            foreach (hit a in hitsMarks)
            {
                if (!a.IsIdle)
                    a.update(gameTime.ElapsedGameTime.Milliseconds);
            }
            if (spawnTimer >= SHOOTGAME.SPAWN_DELAY)
            {
                // The roll bound grows with level, so higher levels draw from more entries of
                // dinosToSpawn. Each dino starts at (1180, 435) with a speed along +X taken from
                // STATS.DINO_SPEED for its type.
                int aux = Game1.NextRandom(2 * (level + 1));
                ActorManager.enemies.Add(new Dino(new Vector2(1180, 435), STATS.DINO_SPEED[dinosToSpawn[aux]] * Vector2.UnitX, dinosToSpawn[aux], PuyoScreen.a_dwalk[dinosToSpawn[aux]],PuyoScreen.a_dwalk[dinosToSpawn[aux]]));
                spawnTimer = 0;
            }
            //Si acaba el tiempo.
            if (levelTime < 0)
            {
                // A run with no shots keeps accuracy at 0. Otherwise 7 hits out of 10 shots gives
                // 70.
                if (totalShots != 0)
                    accuracy = (int)(100f * hits / totalShots);
                ScreenManager.AddScreen(new shootDebriefingScreen(null, true, accuracy, dinosKilled, calledFromGame), ControllingPlayer);
                // Levels 0 and 1 unlock mini-game slots 7 and 8. From level 2, achievement 11 is
                // granted once, and its screen is queued in unlockedThings for later display.
                if (level < 2)
                {
                    Score.unlockedMiniGames[6 + level + 1] = true;
                }
                else
                {
                    if (!Score.Achievement[11])
                    {
                        Score.Achievement[11] = true;
                        Game1.screenManager.unlockedThings.Add(new newAchievementScreen(11));
                    }
                }
                // High scores are saved before the screen exits, so the unlocks above are written
                // out.
                Game1.SaveHighScores();
                ExitScreen();
                return;
            }
            // Dinos move only after the timeout check, which ends this update when the run is won.
            TimeSpan sp = gameTime.ElapsedGameTime;
            ActorManager.updateActors(sp.Milliseconds);
            foreach (Dino a in ActorManager.enemies)
            {
                if (!a.IsIdle)
                {
                    // One escaped dino ends the run as a failure, with a single debrief screen.
                    if (a.Position.X < 0)
                    {
                        // Same accuracy rule as the timeout path; the return stops this update
                        // after the first escaped dino.
                        if (totalShots != 0)
                            accuracy = (int)(100f * hits / totalShots);
                        ExitScreen();
                        ScreenManager.AddScreen(new shootDebriefingScreen(null, false, accuracy, dinosKilled, calledFromGame), ControllingPlayer);
                        return;
                    }
                }

            }

            foreach (shootyThingy a in piedritas)
            {
                if (!a.isIdle)
                {
                    a.update(gameTime.ElapsedGameTime.Milliseconds);
                    // Hit tests run only while depth is within 0.1 of 100, the plane of the dinos
                    // and mountain. Z grows by 4 per projectile tick (a Z speed of 2, times 2), so
                    // it lands exactly on 100 after 25 ticks and is 104 on the next.
                    if (Math.Abs(a.pos.Z - 100) < 0.1)
                    {
                        // A projectile damages at most one dino, 40 lives per hit, and the break
                        // stops the search. The list is scanned from the end, so later-spawned
                        // dinos are checked first.
                        for (int i = ActorManager.enemies.Count - 1; i >= 0; i--)
                        {
                            Actor b = ActorManager.enemies[i];

                            if (!b.IsIdle && isColliding(a, b))
                            {

                                a.isIdle = true;
                                hits++;
                                b.lives -= 40;
                                addMarker(a.getScreenCoordinates(), 0, 2 / (1 + a.pos.Z / 10));
                                if (b.lives < 1)
                                {
                                    b.IsIdle = true;
                                    ActorManager.addCarcass(b.Position, aBones);
                                    dinosKilled++;
                                }
                                break;
                            }
                        }
                    }
                    // The mountain is tested only if no dino took the hit, because the projectile
                    // is already idle after a dino hit.
                    if (Math.Abs(a.pos.Z - 100) < 0.1)
                    {
                        if (!a.isIdle && isColliding(a, mountainwall))
                        {
                            addMarker(a.getScreenCoordinates(), 1, 2 / (1 + a.pos.Z / 10));
                            a.isIdle = true;
                        }
                    }
                }
            }
            switch (slingShotState)
            {
                case 1:
                    // The patch covers half the remaining distance to the band midpoint on each
                    // update until it is within 10 pixels (squared distance 100).
                    if (Vector2.DistanceSquared((rubberBand1Pos + rubberBand2Pos) / 2, patchPosition) > 100.0f)
                        patchPosition += ((rubberBand1Pos + rubberBand2Pos) / 2 - patchPosition) / 2;
                    else
                    {
                        slingShotState = -1;
                        MusicManager.Play("SFX_Stretch");
                        // The launch point is relative to the screen center at depth 0. Velocity
                        // is the aim divided by 10, times 2, so a full ±200 stick gives ±40 on X
                        // and Y, and 2 on Z.
                        piedritas.Add(new shootyThingy(new Vector3(patchPosition.X - 640, patchPosition.Y - 360, 0), new Vector3(targetSlingPos.X / 10, targetSlingPos.Y / 10, 1)*2, a_ficha, this));
                    }
                    break;
                case -1:
                    // The patch returns at a fixed 20 pixels per update and snaps back to state 0
                    // once it is within 20 pixels of rest.
                    if (Vector2.DistanceSquared(new Vector2(640, 1440), patchPosition) > 20.0f * 20)
                        patchPosition += Vector2.Normalize(new Vector2(640, 1440) - patchPosition) * 20;
                    else
                    {
                        slingShotState = 0;
                    }
                    break;
            }
            if ((targetSlingPos - slingPos).Length() > 1)
            {
                // The sling moves 1/10 of the remaining gap per update and stops once it is within
                // 1 pixel.
                slingPos += (targetSlingPos - slingPos) / 10;
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }
    /// <summary>
    /// A projectile in pseudo-3D space: X and Y are offsets from the screen center, Z is depth. It
    /// moves only on animation ticks and reports ground impacts to its parent screen.
    /// </summary>
    class shootyThingy
    {
        public bool isIdle = false;
        public Vector3 pos,speed;
        public Animation anim;
        public int animTimer=0,frame=0;
        ShootScreen parent;
        public shootyThingy(Vector3 position, Vector3 direction, Animation animation,ShootScreen par)
        {
            pos = position;
            speed = direction;
            anim = animation;
            parent = par;
        }
        public Vector2 getScreenCoordinates()
        {
            // Perspective divide by (1+Z/10) around (640, 360); for example, pos (200, -100, 100)
            // divides by 11 and gives about (658.2, 350.9).
            return(new Vector2(640 + pos.X / (1 + pos.Z / 10), 360 + pos.Y / (1 + pos.Z / 10)));
        }
        public void update(int timer)
        {
            animTimer += timer;
            if (animTimer > anim.speed)
            {
                speed.Y += 0.1f;
                // The ground test uses the position from before this tick's move. Y above 360
                // means below the ground plane, so the projectile leaves a ground mark and goes
                // idle.
                if (pos.Y > 360)
                {
                    parent.addMarker(getScreenCoordinates(),1, 2 / (1 + pos.Z / 10));
                    isIdle = true;
                }
               
                animTimer = 0;
                // The stored speed is applied doubled on each tick, and gravity adds 0.1 to Y
                // speed per tick.
                pos += speed*2;
                frame++;
                if (frame >= anim.count)
                {
                    frame = 0;
                }
            }
        }
    }
    /// <summary>
    /// Impact marker pooled by ShootScreen.addMarker. Type 0 marks a dino hit; type 1 marks the
    /// ground or mountain.
    /// </summary>
    public class hit :Actor
    {
        public int alpha = 255;
        public hit(Vector2 pos, int _type, float _size)
        {
            alpha = 255;
            IsIdle = false;
            type = _type;
            Position = pos;
            // Dino-hit marks always start at size 1 and grow from there; ground marks take the
            // size passed in.
            if(type==0)
            size = 1;
            else
            size = _size;     
        }
        /// <summary>
        /// Resets a pooled marker with the same rules as the constructor.
        /// </summary>
        public void newHit(Vector2 pos, int _type, float _size)
        {
            alpha = 255;
            IsIdle = false;
            type = _type;
            Position = pos;
            if (type == 0)
                size = 1;
            else
                size = _size;
        }
        public override void update(int timer)
        {
            if (!IsIdle)
            {
                // Only type 0 changes here. Each update spins it 0.1 rad, grows it 0.01 and lowers
                // alpha by 10, so alpha is 5 after 25 updates and the mark goes idle on the 26th.
                if (type == 0)
                {
                    Rotation += 0.1f;
                    size += 0.01f;
                    alpha -= 10;
                    if (alpha <= 0)
                    {
                        IsIdle = true;
                    }
                }
                base.update(timer);
            }
        }

    }
}
