/*
 * Keeps shared static pools of actors, bubbles, particles, messages and lightning, and runs their
 * per-frame update and drawing. Most add methods first reuse an idle entry by clearing its IsIdle
 * flag and only grow the list when none is free, so callers retire objects by marking them idle
 * rather than removing them. Units and enemies also have to-add and to-remove queues that update()
 * merges into units and enemies before any loop walks them. update() drives timers, bubbles,
 * carcasses, lightning, messages and particles, while updateActors() moves scrollers, dinos and
 * humans and runs dino-to-human collision. init() seeds the fixed pools, and Draw needs
 * screenManager and rt set first.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace QuabeNix
{
    /// <summary>
    /// All state is public static, so every screen that touches these lists sees the same objects.
    /// clearAll empties most of them, but scrollers, bubbles, bubbles2, messages, backParticles and
    /// frontParticles keep their contents across it.
    /// </summary>
    static class ActorManager
    {


        /// <summary>
        /// Scrollers are drawn by drawScrollers and stepped by updateActors; nothing in this class
        /// adds to the list.
        /// </summary>
        public static List<Scroller> scrollers = new List<Scroller>();

        public static List<Actor> drawActors = new List<Actor>();
        /// <summary>
        /// Grown on demand by addCarcass; entries are enumerated as Carcass, so only Carcass
        /// objects may be stored here.
        /// </summary>
        public static List<Actor> carcases = new List<Actor>();
        /// <summary>
        /// Bubbles spawned near the bottom of the human side; the pool grows with no cap and
        /// entries are recycled once idle.
        /// </summary>
        public static List<Bubble> bubbles = new List<Bubble>();
        /// <summary>
        /// Bubbles spawned near the top of the other side; they are retired in update once they
        /// rise past the top edge.
        /// </summary>
        public static List<Bubble> bubbles2 = new List<Bubble>();
        public static List<Actor> emiters = new List<Actor>();
        public static List<Actor> enemies = new List<Actor>();
        /// <summary>
        /// Enemies queued here are appended to enemies in update, after the unit merge and before
        /// the message and particle updates.
        /// </summary>
        public static List<Actor> enemiesToAdd = new List<Actor>();
        public static List<Actor> enemiesToRemove = new List<Actor>();
        public static List<Actor> powerUps = new List<Actor>();
        public static List<Actor> units = new List<Actor>();
        /// <summary>
        /// addUnit only writes here, so a new unit reaches units on the next update call rather
        /// than immediately.
        /// </summary>
        public static List<Actor> unitsToAdd = new List<Actor>();
        public static List<Actor> unitsToRemove = new List<Actor>();
        public static List<Lightning> lightning = new List<Lightning>();
        /// <summary>
        /// Must be assigned by the caller before Draw runs; Draw uses its GraphicsDevice to switch
        /// render targets.
        /// </summary>
        public static ScreenManager screenManager;
        /// <summary>
        /// Render target that Draw clears and fills each frame; it must exist before the first
        /// Draw.
        /// </summary>
        public static RenderTarget2D rt;
        /// <summary>
        /// After Draw, refers to the same object as rt, so each Draw overwrites what an earlier
        /// reader of tex sees.
        /// </summary>
        public static Texture2D tex;
        public static List<TempMessage> messages = new List<TempMessage>();
        /// <summary>
        /// init fills this with SETTINGS.MAX_PARTICLES entries; the addParticle overloads can
        /// append more when all are busy.
        /// </summary>
        public static List<Particle> particles = new List<Particle>();
        /// <summary>
        /// Starts empty and grows on demand up to 100 or 1000 entries, depending on which
        /// addParticle overload is used.
        /// </summary>
        public static List<Particle> backParticles = new List<Particle>();
        /// <summary>
        /// Snowflake pool, filled by addSnowflake and capped at 100 entries.
        /// </summary>
        public static List<Particle> frontParticles = new List<Particle>();

        /// <summary>
        /// Counts up by update's timer until it reaches at least 500; showMessage passes 1000 minus
        /// this value and resets it to 0. A message shown right after another gets 1000; after a
        /// quiet spell it gets 500. Overshoot lowers it, e.g. 490 + 20 = 510 gives 490.
        /// </summary>
        private static int timeSinceLastMessage = 500;

        /// <summary>
        /// Draws each active scroller's current animation frame. The caller must already have begun
        /// sb.
        /// </summary>
        public static void drawScrollers(SpriteBatch sb)
        {
            foreach (Scroller scroller in scrollers)
            {
                if (!scroller.IsIdle)
                {
                    // The origin is the frame's horizontal middle and bottom edge, so Position
                    // marks the bottom centre of the sprite.
                    sb.Draw(scroller.Anim.texture, scroller.Position, scroller.Anim.getCurrentModuleRect(scroller.animFrame), Color.White, 0, new Vector2(scroller.Anim.getModuleWidth() / 2, scroller.Anim.getModuleHeight()), 1f, SpriteEffects.None, 0);
                }
            }

        }
        /// <summary>
        /// Spawns one bubble on the chosen side, reusing the first idle one if any. It does nothing
        /// while PuyoScreen.bubble is still null, so calls made before that texture loads are
        /// dropped.
        /// </summary>
        public static void addBubble(bool human)
        {
            if (PuyoScreen.bubble == null)
                return;
            if (human)
            {
                foreach (Bubble b in bubbles)
                {
                    if (b.IsIdle)
                    {
                        // The x offset runs from -15 upward by NextRandom(45), and y starts at
                        // 400, the level that update compares against the life line.
                        b.Position = new Vector2(-15 + Game1.NextRandom(15 * 3), 400); ;
                        b.velocity = -Vector2.UnitY;
                        b.IsIdle = false;
                        // A reused bubble gets size NextRandom(20)/20 + 0.2; for example, a draw
                        // of 10 gives 0.7. A new bubble at the end of this method uses
                        // NextRandom(10)/20 + 0.5 instead.
                        b.size = Game1.NextRandom(20) / 20f + 0.2f;
                        // The velocity starts at one pixel upward, and the negative acceleration
                        // keeps speeding the bubble up as it rises.
                        b.acceleration = new Vector2(0, -0.2f);
                        return;
                    }
                }
                // This line runs only when every bubble is active, so the list grows by one.
                bubbles.Add(new Bubble(new Vector2(-15 + Game1.NextRandom(15 * 3), 400), -Vector2.UnitY, new Animation(1, 1, 1, 30, PuyoScreen.bubble), new Vector2(0, -.2f), Game1.NextRandom(10) / 20f + .5f));
            }
            else
            {
                foreach (Actor a in bubbles2)
                {
                    if (a.IsIdle)
                    {

                        a.IsIdle = false;
                        // Bubbles on the other side spawn across a wider band, -15 plus
                        // NextRandom(215), at y = 30.
                        a.Position = new Vector2(-15 + Game1.NextRandom(215), 30);
                        a.velocity = -Vector2.UnitY;
                        a.size = Game1.NextRandom(20) / 20f + 0.2f;

                        a.acceleration = new Vector2(0, -0.2f);
                        return;
                    }
                }
                bubbles2.Add(new Bubble(new Vector2(-15 + Game1.NextRandom(215), 30), -Vector2.UnitY, new Animation(1, 1, 1, 30, PuyoScreen.bubble), new Vector2(0, -.2f), Game1.NextRandom(10) / 20f + .5f));

            }
        }
        /// <summary>
        /// Resets the lists to empty. Because particles and powerUps are emptied too, the fixed
        /// pools that init created are gone until they are refilled. After this, addPowerUp returns
        /// false, and the particle overloads must grow the list again.
        /// </summary>
        public static void clearAll()
        {
            drawActors.Clear();
            carcases.Clear();
            emiters.Clear();
            enemiesToAdd.Clear();
            enemiesToRemove.Clear();
            powerUps.Clear();
            units.Clear();
            lightning.Clear();
            particles.Clear();
            unitsToAdd.Clear();
            unitsToRemove.Clear();
            enemies.Clear();
            // Hit marks belong to PuyoScreen but are cleared here together with the actors.
            PuyoScreen.hitsMarks.Clear();
        }
        /// <summary>
        /// In-place insertion sort. An element moves left only while comparison returns more than
        /// 0, so equal items keep their order. Example with ascending ints on [3,1,2]: j=1 shifts 3
        /// to give [1,3,2]; j=2 shifts 3 again to give [1,2,3]. Lists with 0 or 1 items are left
        /// unchanged.
        /// </summary>
        public static void InsertionSort<T>(IList<T> list, Comparison<T> comparison)
        {
            if (list == null)
                throw new ArgumentNullException("list");
            if (comparison == null)
                throw new ArgumentNullException("comparison");

            int count = list.Count;
            for (int j = 1; j < count; j++)
            {
                T key = list[j];

                int i = j - 1;
                // Shifting right goes on until i drops below 0 or an element is found that is not
                // greater than key; key then goes into the gap at i+1.
                for (; i >= 0 && comparison(list[i], key) > 0; i--)
                {
                    list[i + 1] = list[i];
                }
                list[i + 1] = key;
            }
        }
        /// <summary>
        /// Builds the dino subclass that matches dinoToSpawn and appends it directly to enemies,
        /// not to enemiesToAdd. Every branch, default included, indexes STATS.DINO_SPEED with
        /// dinoToSpawn, so that index has to be valid. The velocity is that speed along +X.
        /// </summary>
        public static void addDino(int dinoToSpawn, Vector2 pos, Animation anim, Animation anim2, int strength)
        {
            switch (dinoToSpawn)
            {
                case (int)DINO_NAME.ICTHIOSTEGA:
                    // On a WATER lane this dino swaps in PuyoScreen's water walk and attack
                    // animations. LAND, BOTH and ERROR all fall back to the anim and anim2 passed
                    // in.
                    if (ActorManager.getDinoLaneTerrain(pos.Y) == LANE_TYPE.WATER)
                        enemies.Add(new Dino(pos, Vector2.UnitX * STATS.DINO_SPEED[dinoToSpawn], dinoToSpawn, PuyoScreen.a_icthiWaterWalk, PuyoScreen.a_icthiWaterAttack));
                    else
                        enemies.Add(new Dino(pos, Vector2.UnitX * STATS.DINO_SPEED[dinoToSpawn], dinoToSpawn, anim, anim2));
                    break;
                case (int)DINO_NAME.BEIPIASAURUS:
                    enemies.Add(new Beipiosaurus(pos, Vector2.UnitX * STATS.DINO_SPEED[dinoToSpawn], dinoToSpawn, anim, anim2));
                    break;
                case (int)DINO_NAME.DIMORPHODON:
                    enemies.Add(new Dimorphodon(pos, Vector2.UnitX * STATS.DINO_SPEED[dinoToSpawn], dinoToSpawn, anim, anim2, PuyoScreen.a_dimoAirWalk, PuyoScreen.a_dimoAirAttack));
                    break;
                case (int)DINO_NAME.EUOPLOCEPHALUS:
                    enemies.Add(new Euoplocephalus(pos, Vector2.UnitX * STATS.DINO_SPEED[dinoToSpawn], dinoToSpawn, anim, anim2));
                    break;
                case (int)DINO_NAME.PATASAUTOLOPHUS:
                    enemies.Add(new Patasautolophus(pos, Vector2.UnitX * STATS.DINO_SPEED[dinoToSpawn], dinoToSpawn, anim, anim2));
                    break;
                case (int)DINO_NAME.ICTHYOSAUR:
                    enemies.Add(new Dino(pos, Vector2.UnitX * STATS.DINO_SPEED[dinoToSpawn], dinoToSpawn, anim, anim2));
                    break;
                case (int)DINO_NAME.DILOPHOSAURUS:
                    enemies.Add(new Dilophosaurus(pos, Vector2.UnitX * STATS.DINO_SPEED[dinoToSpawn], dinoToSpawn, anim, anim2));
                    break;
                case (int)DINO_NAME.PTERODACTYL:
                    // Both flyers ignore pos and always start at (1280, 160).
                    enemies.Add(new Dino(new Vector2(1280, 160), Vector2.UnitX * STATS.DINO_SPEED[dinoToSpawn], dinoToSpawn, anim, anim2));
                    break;
                case (int)DINO_NAME.PTERODON:
                    enemies.Add(new Pterodon(new Vector2(1280, 160), Vector2.UnitX * STATS.DINO_SPEED[dinoToSpawn], dinoToSpawn, anim, anim2));
                    break;
                case (int)DINO_NAME.MASTODON:
                    enemies.Add(new Mastodon(pos, Vector2.UnitX * STATS.DINO_SPEED[dinoToSpawn], dinoToSpawn, anim, anim2));
                    break;
                case (int)DINO_NAME.QUETZALCOATLUS:
                    enemies.Add(new Quetzalcoatlus(pos, Vector2.UnitX * STATS.DINO_SPEED[dinoToSpawn], dinoToSpawn, anim, anim2));
                    break;
                default:
                    enemies.Add(new Dino(pos, Vector2.UnitX * STATS.DINO_SPEED[dinoToSpawn], dinoToSpawn, anim, anim2));
                    break;
            }

        }
        /// <summary>
        /// returns if the lane with the specified height (Pos.Y) is land or water
        /// </summary>
        /// <param name="height"></param>
        /// <returns></returns>
        public static LANE_TYPE getDinoLaneTerrain(float height)
        {
            // Classifies a lane by its Y for dinos. Level types 2 and 5 split at 650, type 3 at
            // 560 and type 7 at 470. Heights at or below the split are LAND. Heights above it are
            // WATER, unless an active empty raft sits at exactly that Y, which gives BOTH. Types 4
            // and 6 are LAND, and type 8 is WATER without any raft check.
            try
            {
                switch (PuyoScreen.currentLevelType)
                {

                    case 4:
                        return LANE_TYPE.LAND;
                    case 2://snow stages
                    case 5:
                        if (height > 650)
                        {
                            // Every entry of units is cast to Human. The && order matters: the
                            // cast to Raft only happens when type is 12, and any cast failure
                            // falls into the catch below.
                            foreach (Human actor in ActorManager.units)
                            {//check if there is an actor that is raft at the height of the actor

                                // The Y test uses exact float equality. In level 3, a raft at 600
                                // makes height 600 BOTH, while height 600.5 stays WATER.
                                if (!actor.IsIdle && ((Human)actor).type == 12 && actor.Position.Y == height && ((Raft)actor).empty)
                                    return LANE_TYPE.BOTH;

                            }

                            return LANE_TYPE.WATER;
                        }
                        else
                            return LANE_TYPE.LAND;
                    case 3: //roman temple lvl
                        if (height > 560)
                        {
                            foreach (Human actor in ActorManager.units)
                            {//check if there is an actor that is raft at the height of the actor

                                if (!actor.IsIdle && ((Human)actor).type == 12 && actor.Position.Y == height && ((Raft)actor).empty)
                                    return LANE_TYPE.BOTH;

                            }

                            return LANE_TYPE.WATER;
                        }
                        else
                            return LANE_TYPE.LAND;
                    case 7: //viking lvls
                        if (height > 470)
                        {
                            foreach (Human actor in ActorManager.units)
                            {//check if there is an actor that is raft at the height of the actor

                                if (!actor.IsIdle && ((Human)actor).type == 12 && actor.Position.Y == height && ((Raft)actor).empty)
                                    return LANE_TYPE.BOTH;

                            }

                            return LANE_TYPE.WATER;

                        }
                        else
                            return LANE_TYPE.LAND;
                    case 8://water levels
                        return LANE_TYPE.WATER;
                    case 6://default outside levels
                        return LANE_TYPE.LAND;

                }
            }
            catch
            {
                // Any exception thrown while scanning units becomes ERROR rather than propagating.
                return LANE_TYPE.ERROR;
            }
            // Level types not listed above leave the switch and also yield ERROR.
            return LANE_TYPE.ERROR;
        }

        /// <summary>
        /// returns if the lane with the specified height (Pos.Y) is land or water
        /// </summary>
        /// <param name="height"></param>
        /// <returns></returns>
        public static LANE_TYPE getLaneTerrain(float height)
        {

            // Same lane rules as getDinoLaneTerrain, except that in level type 8 an active empty
            // raft at this exact Y turns the lane into BOTH instead of plain WATER.
            try
            {
                switch (PuyoScreen.currentLevelType)
                {

                    case 4:
                        return LANE_TYPE.LAND;
                    case 2://snow stages
                    case 5:
                        if (height > 650)
                        {
                            foreach (Human actor in ActorManager.units)
                            {//check if there is an actor that is raft at the height of the actor

                                if (!actor.IsIdle && ((Human)actor).type == 12 && actor.Position.Y == height && ((Raft)actor).empty)
                                    return LANE_TYPE.BOTH;

                            }

                            return LANE_TYPE.WATER;
                        }
                        else
                            return LANE_TYPE.LAND;
                    case 3: //roman temple lvl
                        if (height > 560)
                        {
                            foreach (Human actor in ActorManager.units)
                            {//check if there is an actor that is raft at the height of the actor

                                if (!actor.IsIdle && ((Human)actor).type == 12 && actor.Position.Y == height && ((Raft)actor).empty)
                                    return LANE_TYPE.BOTH;

                            }

                            return LANE_TYPE.WATER;
                        }
                        else
                            return LANE_TYPE.LAND;
                    case 7: //viking lvls
                        if (height > 470)
                        {
                            foreach (Human actor in ActorManager.units)
                            {//check if there is an actor that is raft at the height of the actor

                                if (!actor.IsIdle && ((Human)actor).type == 12 && actor.Position.Y == height && ((Raft)actor).empty)
                                    return LANE_TYPE.BOTH;

                            }

                            return LANE_TYPE.WATER;

                        }
                        else
                            return LANE_TYPE.LAND;
                    case 8://water levels
                        // In level 8 every height counts as water, so only the raft check can
                        // change the answer.
                        foreach (Human actor in ActorManager.units)
                        {//check if there is an actor that is raft at the height of the actor

                            if (!actor.IsIdle && ((Human)actor).type == 12 && actor.Position.Y == height && ((Raft)actor).empty)
                                return LANE_TYPE.BOTH;

                        }

                        return LANE_TYPE.WATER;

                    case 6://default outside levels
                        return LANE_TYPE.LAND;

                }
            }
            catch
            {
                return LANE_TYPE.ERROR;
            }
            return LANE_TYPE.ERROR;


        }
        /// <summary>
        /// Queues a new unit of the given type into unitsToAdd; it joins units on the next update.
        /// Most branches move along +X at unit speed. Food piles and traps stay still, and
        /// projectile types get their own multipliers.
        /// </summary>
        public static void addUnit(int type, Vector2 pos, Animation anim, Animation anim2, int strength)
        {
            switch (type)
            {
                case (int)HUMAN_NAME.BANANAPULT:
                    unitsToAdd.Add(new BananaPult(pos, Vector2.UnitX, type, anim, anim2, strength));
                    break;
                case (int)HUMAN_NAME.RAFT:
                    unitsToAdd.Add(new Raft(pos, Vector2.UnitX, type, anim, anim2, strength));
                    break;
                case (int)HUMAN_NAME.TRAP_BUILDER:
                    unitsToAdd.Add(new TrapBuilder(pos, Vector2.UnitX, type, anim, anim2, PuyoScreen.a_buildTrap, strength));
                    break;
                case (int)HUMAN_NAME.BEAST_MASTER:
                    unitsToAdd.Add(new BeastMaster(pos, Vector2.UnitX, type, anim, anim2, PuyoScreen.a_riding, strength));
                    break;
                case (int)HUMAN_NAME.BOULDER:
                    // The boulder's strength is fixed at 100, whatever strength is passed in.
                    unitsToAdd.Add(new Projectile(pos, Vector2.UnitX, type, anim, anim2, 100));
                    break;
                case (int)HUMAN_NAME.SLINGSHOT:
                    unitsToAdd.Add(new SlingShot(pos, Vector2.UnitX, type, anim, anim2, strength));
                    break;
                case (int)HUMAN_NAME.RAIN_DANCER:
                    unitsToAdd.Add(new RainDancer(pos, Vector2.UnitX, type, anim, anim2, strength));
                    break;
                case (int)HUMAN_NAME.ORNITHOPTER:
                    // The ornithopter keeps the caller's X but is forced onto Y = 160, the same
                    // row the flying dinos use.
                    unitsToAdd.Add(new Human(new Vector2(pos.X, 160), Vector2.UnitX, type, anim, anim2, strength));
                    break;
                case (int)HUMAN_NAME.COCO_PULT:
                    unitsToAdd.Add(new CoconutOpult(pos, Vector2.UnitX, type, anim, anim2, strength));
                    break;
                case (int)HUMAN_NAME.CHEFF:
                    unitsToAdd.Add(new Cook(pos, Vector2.UnitX, type, anim, anim2, strength));
                    break;
                case (int)HUMAN_NAME.FOOD_PILE:
                    unitsToAdd.Add(new Food(pos, Vector2.Zero, type, anim, anim2, strength));
                    break;
                case (int)HUMAN_NAME.TRAP:
                    unitsToAdd.Add(new Trap(pos, Vector2.Zero, type, anim, anim2, strength));
                    break;
                case (int)HUMAN_NAME.JAVALINER:
                    // The javaliner also receives two extra animations built from
                    // PuyoScreen.javalinerw and PuyoScreen.javalinera.
                    unitsToAdd.Add(new Javaliner(pos, Vector2.UnitX, type, anim, anim2, new Animation(8, 6, 44, 30, PuyoScreen.javalinerw), new Animation(4, 4, 16, 30, PuyoScreen.javalinera), strength));
                    break;
                case (int)HUMAN_NAME.MEDIC:
                    unitsToAdd.Add(new Medic(pos, Vector2.UnitX, type, anim, anim2, strength));
                    break;
                case (int)HUMAN_NAME.STONE:
                    unitsToAdd.Add(new Projectile(pos, Vector2.UnitX * 5f, type, anim, anim2, strength));//CAVEMANFIREBALL
                    break;
                case (int)HUMAN_NAME.BANANA:
                    unitsToAdd.Add(new Projectile(pos, Vector2.UnitX * 10f, type, anim, anim2, strength));//ogrefirestick
                    break;
                case (int)HUMAN_NAME.COCO:
                    unitsToAdd.Add(new Projectile(pos, Vector2.UnitX * 6.25f, type, anim, anim2, strength));//beastmaster beamslam
                    break;
                case (int)HUMAN_NAME.JAVELIN:
                    // The javelin spawns 50 pixels to the right of pos before it moves.
                    unitsToAdd.Add(new Projectile(pos + Vector2.UnitX * 50, Vector2.UnitX * 5, type, anim, anim2, strength));//dog rocket
                    break;
                default:
                    unitsToAdd.Add(new Human(pos, Vector2.UnitX, type, anim, anim2, strength));
                    break;
            }
        }
        /// <summary>
        /// Seeds the particle, message and power-up pools. It has to run before showMessage or
        /// addPowerUp can succeed, because those two never grow their lists. Each call appends
        /// another full set of entries.
        /// </summary>
        public static void init()
        {
            for (int i = 0; i < SETTINGS.MAX_PARTICLES; i++)
                particles.Add(new Particle());
            for (int i = 0; i < SETTINGS.MAX_MESSAGES; i++)
                messages.Add(new TempMessage());
            for (int i = 0; i < SETTINGS.MAX_POWER_UPS; i++)
                powerUps.Add(new PowerUp());
        }
        /// <summary>
        /// Milliseconds-style accumulator fed by update's timer; once it passes 200, one bubble is
        /// spawned on each side and it restarts at 0.
        /// </summary>
        static int bubbleTimer = 0;

        /// <summary>
        /// Renders particles and lightning additively into rt, then exposes the result as tex for
        /// later compositing. The render target must be reset to null before rt is used as a texture. rt and
        /// screenManager must be set before the first call.
        /// </summary>
        public static void Draw(SpriteBatch sb)
        {

            // Each active particle is drawn twice: a tinted sprite centred at scale size/10, then
            // a 150-alpha white core at scale size*0.02. A size of 5 gives scales 0.5 and 0.1.
            // Additive blending lets overlaps brighten.
            screenManager.GraphicsDevice.SetRenderTarget(rt);
            screenManager.GraphicsDevice.Clear(Color.Black);
            sb.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            foreach (Particle particle in particles)
            {
                if (!particle.IsIdle)
                {
                    sb.Draw(Game1.particle, particle.Position, new Rectangle(0, 0, Game1.particle.Width, Game1.particle.Height), particle.color, 0, new Vector2(Game1.particle.Width / 2, Game1.particle.Height / 2), particle.size / 10, SpriteEffects.None, 0f);
                    sb.Draw(Game1.particle, particle.Position, new Rectangle(0, 0, Game1.particle.Width, Game1.particle.Height), new Color(255, 255, 255, 150), 0, new Vector2(Game1.particle.Width / 4, Game1.particle.Height / 4), particle.size * 0.02f, SpriteEffects.None, 0f);
                }
            }
            foreach (Lightning light in ActorManager.lightning)
            {
                if (!light.isIdle)
                {
                    foreach (Segment seg in light.segmentList)
                    {
                        Drawing.drawLine(sb, seg.start, seg.end, seg.weight + 2, new Color(255, 255, 0, seg.alpha));
                        Drawing.drawLine(sb, seg.start, seg.end, seg.weight, new Color(255, 255, 255, seg.alpha));
                    }
                }
            }
            sb.End();
            screenManager.GraphicsDevice.SetRenderTarget(null);
            // This is a reference assignment, so tex and rt are the same render target until rt is
            // replaced.
            tex = rt;
        }

        /// <summary>
        /// Reuses the first idle carcass through newCarcass and returns true. Otherwise it appends
        /// a new Carcass and returns false, so false still means a carcass was added.
        /// </summary>
        public static bool addCarcass(Vector2 pos, Animation anim)
        {
            foreach (Carcass carcass in carcases)
            {
                if (carcass.IsIdle)
                {
                    carcass.newCarcass(pos, anim);
                    return true;
                }
            }
            carcases.Add(new Carcass(pos, anim));
            return false;
        }


        /// <summary>
        /// Activates the first idle power-up and returns true, or returns false when all are busy,
        /// because this pool never grows. anim is passed by ref but only read.
        /// </summary>
        public static bool addPowerUp(Vector2 pos, int type, ref Animation anim)
        {
            foreach (PowerUp powerUp in powerUps)
            {
                if (powerUp.IsIdle)
                {
                    powerUp.IsIdle = false;
                    powerUp.Position = pos;
                    powerUp.Anim = anim;
                    // The velocity points away from the screen centre (640, 360) and is then
                    // normalised. A pos of (740, 360) gives (100, 0), which becomes (1, 0).
                    powerUp.velocity = pos - new Vector2(1280f / 2f, 720f / 2f);
                    powerUp.velocity.Normalize();
                    powerUp.type = type;
                    return true;

                }
            }
            return false;
        }

        /// <summary>
        /// Starts the first idle message and returns true, or returns false if all are showing. The
        /// third argument grows with how recently the last message started.
        /// </summary>
        public static bool showMessage(string _msg, int _length)
        {
            foreach (TempMessage msg in messages)
            {
                if (msg.isIdle)
                {
                    msg.newMessage(_msg, _length, 1000 - timeSinceLastMessage);
                    timeSinceLastMessage = 0;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same pooling as the overload above, but it also passes a colour and a screen position to
        /// the message.
        /// </summary>
        public static bool showMessage(string _msg, int _length, Color _col, Vector2 pos)
        {
            foreach (TempMessage msg in messages)
            {
                if (msg.isIdle)
                {
                    msg.newMessage(_msg, _length, _col, pos, 1000 - timeSinceLastMessage);
                    timeSinceLastMessage = 0;
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Emits amount particles from pos. direction is rotated again on each pass, by
        /// NextRandom()*2π − π radians on top of the previous value, so the rotations accumulate,
        /// and the vector is renormalised. direction therefore has to be non-zero.
        /// </summary>
        public static void explosion(Vector2 pos, Vector2 direction, int amount)
        {

            for (int i = 0; i < amount; i++)
            {
                Matrix rotationTransform = Matrix.CreateRotationZ((float)(Game1.NextRandom() * 2 * Math.PI - Math.PI));
                direction = Vector2.Transform(direction, rotationTransform);
                direction.Normalize();

                // The speed is NextRandom() + 0.2, so even a draw of 0 still moves the particle.
                direction *= (float)Game1.NextRandom() + .2f;

                addParticle(pos, direction, new Color(230, (float)Game1.NextRandom(230), (float)Game1.NextRandom(200)), 5);
            }
        }
        /// <summary>
        /// Same spread as above, but the particles are white and the speed is scaled by str; for
        /// example, str 3 with a factor of 0.7 gives length 2.1.
        /// </summary>
        public static void explosion(Vector2 pos, Vector2 direction, int amount, int str)
        {

            for (int i = 0; i < amount; i++)
            {
                Matrix rotationTransform = Matrix.CreateRotationZ((float)(Game1.NextRandom() * 2 * Math.PI - Math.PI));
                direction = Vector2.Transform(direction, rotationTransform);
                direction.Normalize();

                direction *= (float)Game1.NextRandom() + .2f;

                addParticle(pos, direction * str, Color.White, 5);
            }

        }

        /// <summary>
        /// The accumulated rotation uses NextRandom(50)/50 of a full turn. Each particle then gets
        /// a second, independent rotation, and its velocity is a unit vector divided by 7. Sizes
        /// vary through NextRandom(5, 12).
        /// </summary>
        public static void explosion(Vector2 pos, Vector2 direction, int amount, Color col)
        {
            for (int i = 0; i < amount; i++)
            {
                Matrix rotationTransform = Matrix.CreateRotationZ(Game1.NextRandom(50) / 50f * (float)(2 * System.Math.PI));
                direction = Vector2.Transform(direction, rotationTransform);
                direction.Normalize();

                addParticle(pos, Vector2.Normalize(Vector2.Transform(direction, Matrix.CreateRotationZ(Game1.NextRandom(628) / 100 - (float)System.Math.PI))) / 7, col, Game1.NextRandom(5, 12));

            }
        }

        /// <summary>
        /// Same as the colour overload, but with a fixed size and a speed of (0.5 +
        /// NextRandom(15)/10)/7; a draw of 5 gives 1.0/7.
        /// </summary>
        public static void explosion(Vector2 pos, Vector2 direction, int amount, float size, Color col)
        {
            for (int i = 0; i < amount; i++)
            {
                Matrix rotationTransform = Matrix.CreateRotationZ(Game1.NextRandom(50) / 50f * (float)(2 * System.Math.PI));
                direction = Vector2.Transform(direction, rotationTransform);
                direction.Normalize();

                addParticle(pos, (.5f + Game1.NextRandom(15) / 10f) * Vector2.Normalize(Vector2.Transform(direction, Matrix.CreateRotationZ(Game1.NextRandom(628) / 100 - (float)System.Math.PI))) / 7, col, size);

            }
        }
        /// <summary>
        /// Activates the first idle particle with a random grey, where every channel, alpha
        /// included, equals NextRandom(150) + 90.
        /// </summary>
        public static bool addParticle(Vector2 pos, Vector2 direction)
        {
            foreach (Particle particle in particles)
            {
                if (particle.IsIdle)
                {
                    particle.velocity = direction;
                    particle.Position = pos;
                    particle.IsIdle = false;
                    byte grey = (byte)(Game1.NextRandom(150) + 90);
                    particle.color = new Color(grey, grey, grey, grey);
                    return true;
                }

            }
            // When the pool is full, an inactive particle is appended and false is returned. This
            // request is not shown, but the next call can use the new slot.
            particles.Add(new Particle());
            return false;

        }

        public static bool addParticle(Vector2 pos, Vector2 direction, Color color)
        {
            foreach (Particle particle in particles)
            {
                if (particle.IsIdle)
                {
                    particle.velocity = direction;
                    particle.Position = pos;
                    particle.IsIdle = false;
                    // Because rndm is 0, the colour is copied channel for channel.
                    int rndm = 0;
                    particle.color = new Color(color.R + rndm, color.G + rndm, color.B + rndm, color.A + rndm);
                    return true;
                }

            }
            particles.Add(new Particle());
            return false;
        }

        /// <summary>
        /// Like the overload without size, but when the pool is full it appends a particle and
        /// calls itself again. The request therefore lands in the new slot, yet this call still
        /// returns false.
        /// </summary>
        public static bool addParticle(Vector2 pos, Vector2 direction, Color color, float size)
        {
            foreach (Particle particle in particles)
            {
                if (particle.IsIdle)
                {
                    particle.velocity = direction;
                    particle.Position = pos;
                    particle.IsIdle = false;
                    particle.size = size;
                    int rndm = 0;
                    particle.color = new Color(color.R + rndm, color.G + rndm, color.B + rndm, color.A + rndm);
                    return true;
                }

            }
            particles.Add(new Particle());
            addParticle(pos, direction, color, size);
            return false;
        }

        /// <summary>
        /// Activates a falling snowflake in frontParticles with a random phase in q, a downward
        /// speed of 1 plus NextRandom(5), and type 1. When the pool is full and under 100 entries,
        /// it grows by one and retries. At 100 the snowflake is dropped.
        /// </summary>
        public static bool addSnowflake(Vector2 pos, float size)
        {
            foreach (Particle particle in frontParticles)
            {
                if (particle.IsIdle)
                {
                    particle.Position = pos;
                    particle.IsIdle = false;
                    particle.size = size;
                    particle.q = Game1.NextRandom(1000);
                    particle.velocity = new Vector2(0, (float)Game1.NextRandom(5) + 1);
                    particle.type = 1;
                    return true;
                }
            }
            if (frontParticles.Count < 100)
            {
                frontParticles.Add(new Particle());
                addSnowflake(pos, size);
            }
            return false;
        }
        /// <summary>
        /// Only the background flag set to true does anything. False returns false without adding a
        /// particle. backParticles grows by one per full-pool call, up to 100 entries.
        /// </summary>
        public static bool addParticle(Vector2 pos, Vector2 direction, Color color, float size, bool backrgound)
        {
            if (backrgound)
            {
                foreach (Particle particle in backParticles)
                {
                    if (particle.IsIdle)
                    {
                        particle.velocity = direction;
                        particle.Position = pos;
                        particle.IsIdle = false;
                        particle.size = size;
                        int rndm = 0;
                        particle.color = new Color(color.R + rndm, color.G + rndm, color.B + rndm, color.A + rndm);
                        return true;
                    }
                }
                if (backParticles.Count < 100)
                {
                    backParticles.Add(new Particle());
                    addParticle(pos, direction, color, size, true);
                }
            }
            return false;
        }
        /// <summary>
        /// Same as above, but it also stores speed, and backParticles may grow to 1000 entries
        /// here.
        /// </summary>
        public static bool addParticle(Vector2 pos, Vector2 direction, Color color, float size, bool backrgound, int speed)
        {
            if (backrgound)
            {
                foreach (Particle particle in backParticles)
                {
                    if (particle.IsIdle)
                    {
                        particle.velocity = direction;
                        particle.Position = pos;
                        particle.IsIdle = false;
                        particle.size = size;
                        particle.speed = speed;
                        int rndm = 0;
                        particle.color = new Color(color.R + rndm, color.G + rndm, color.B + rndm, color.A + rndm);
                        return true;
                    }

                }
                if (backParticles.Count < 1000)
                {
                    backParticles.Add(new Particle());
                    addParticle(pos, direction, color, size, true, speed);
                }
            }
            return false;
        }
        /// <summary>
        /// A hit needs both actors active and in the same lane (Y within 5), with the human to the
        /// left. The X gap must be under a third of each frame width plus 3; widths of 60 and 90
        /// allow a gap below 53. The ToString test compares the runtime type name to skip
        /// DinoProjectile.
        /// </summary>
        public static bool collideWithDinos(Human human, Dino dino)//true for collision
        {
            if (dino != null && !human.IsIdle && dino.ToString() != "QuabeNix.DinoProjectile" && !dino.IsIdle && Math.Abs(human.Position.Y - dino.Position.Y) < 5
                && human.Position.X < dino.Position.X && Math.Abs(human.Position.X - dino.Position.X) < (human.Anim.getModuleWidth() / 3) + (dino.Anim.getModuleWidth() / 3) + 3)
            {
                // A type 1 human never starts an attack. The dino is pushed to another lane
                // instead and false is returned.
                if (human.type != 1)
                {
                    human.opponent = dino;
                    human.startAttack();
                    return true;
                }
                else
                {
                    dino.changeLane();
                }

            }
            return false;
        }
        /// <summary>
        /// This is the dino-side test: it sets the dino's opponent and starts its attack.
        /// Projectile units are skipped by the same type-name comparison.
        /// </summary>
        private static bool collideWithHuman(Human human, Dino dino)//true for collision
        {
            if (dino.type != 19)
            {
                // Same lane window as collideWithDinos, but without the +3 slack. Widths of 60 and
                // 90 allow a gap below 50.
                if (!human.IsIdle && !dino.IsIdle && human.ToString() != "QuabeNix.Projectile" && Math.Abs(human.Position.Y - dino.Position.Y) < 5
                && human.Position.X < dino.Position.X && Math.Abs(human.Position.X - dino.Position.X) < (human.Anim.getModuleWidth() / 3) + (dino.Anim.getModuleWidth() / 3))
                {
                    // A type 1 human blocks the dino and makes it change lane, except for dino
                    // type 18, which attacks it anyway.
                    if (human.type != 1 || dino.type == 18)
                    {
                        dino.opponent = human;
                        dino.startAttack();
                        return true;
                    }
                    else
                    {
                        dino.changeLane();
                    }

                }
            }
            else
            {
                // Dino type 19 uses a vertical test instead. It has to be above the human, within
                // one human frame height, and horizontally within a third of the human's width
                // plus half of its own.
                if (!human.IsIdle && !dino.IsIdle && human.ToString() != "QuabeNix.Projectile" && Math.Abs(human.Position.Y - dino.Position.Y) < (human.Anim.getModuleHeight())
                && dino.Position.Y < human.Position.Y && Math.Abs(human.Position.X - dino.Position.X) < (human.Anim.getModuleWidth() / 3) + (dino.Anim.getModuleWidth() / 2))
                {
                    dino.opponent = human;
                    dino.startAttack();
                    return true;

                }
            }
            return false;
        }
        /// <summary>
        /// Counts the active entries of enemies; every entry is treated as a Dino.
        /// </summary>
        public static int countDinos()
        {
            int count = 0;
            foreach (Dino dino in enemies)
            {
                if (!dino.IsIdle)
                {
                    count++;
                }
            }
            return count;
        }
        /// <summary>
        /// Per-frame bookkeeping for everything except the movement of scrollers, dinos and humans.
        /// The unit queues are merged before anything else in this method iterates, and
        /// enemiesToAdd and enemiesToRemove are merged just before the messages are updated.
        /// </summary>
        public static void update(int timer)
        {
            // The counter stops increasing once it reaches 500, which caps how large it grows
            // between messages.
            if (timeSinceLastMessage < 500)
                timeSinceLastMessage += timer;
            bubbleTimer += timer;
            if (bubbleTimer > 200)
            {
                addBubble(true);
                addBubble(false);
                bubbleTimer = 0;
            }

            // Merging here, outside any loop over units, keeps addUnit calls made during an update
            // from changing units while it is being enumerated.
            foreach (Human human in unitsToAdd)
                units.Add(human);
            unitsToAdd.Clear();
            foreach (Human human in unitsToRemove)
                units.Remove(human);
            unitsToRemove.Clear();


            // Every human-side bubble is updated, even an idle one. A bubble is retired once it
            // rises above a line that depends on playerLife: life 75 gives (int)(400*0.5) − 15 =
            // 185, and life 150 gives −15.
            foreach (Bubble bubble in bubbles)
            {
                bubble.update(timer);
                if (bubble.Position.Y < (int)(400 * (1f - Score.playerLife / 150f)) - 15f)
                    bubble.IsIdle = true;
            }
            foreach (Bubble bubble in bubbles2)
            {
                bubble.update(timer);
                // A top-side bubble is retired only after its whole texture height has passed
                // above y = 0.
                if (bubble.Position.Y < -bubble.Anim.texture.Height)
                    bubble.IsIdle = true;
            }
            foreach (Emiter em in emiters)
            {
                em.update(timer);
            }

            foreach (Carcass carcas in carcases)
            {
                if (!carcas.IsIdle)
                    carcas.update(timer);
            }
            foreach (Lightning light in lightning)
            {
                if (!light.isIdle)
                    light.update(timer);
            }
            // Enemy queue changes take effect here, so they are visible to the next updateActors
            // pass.
            foreach (Enemy enemy in enemiesToAdd)
                enemies.Add(enemy);
            foreach (Enemy enemy in enemiesToRemove)
                enemies.Remove(enemy);
            enemiesToAdd.Clear();
            enemiesToRemove.Clear();

            // Every message is updated whether it is idle or not; TempMessage handles its own
            // timing.
            foreach (TempMessage msg in messages) //shows a message
            {


                msg.update(timer);
            }

            // Only active particles advance.
            foreach (Particle particle in particles)
            {

                if (!particle.IsIdle)
                    particle.update(timer);

            }


        }
        /// <summary>
        /// Steps scrollers, then dinos, then humans. A dino with no opponent is tested against each
        /// active human, and the loop stops at the first collision so the dino gets exactly one
        /// opponent. This runs before the dino's own update, so an attack starts in the same frame.
        /// Humans move only after all dinos have.
        /// </summary>
        public static void updateActors(int timer) //update only things that shouldn't be paused
        {
            foreach (Scroller scroller in scrollers)
            {
                scroller.update(timer);
            }
            foreach (Dino actor in ActorManager.enemies)
            {
                if (!actor.IsIdle)
                {
                    if (actor.opponent == null)
                    {
                        foreach (Human human in units)
                        {
                            if (!human.IsIdle && collideWithHuman(human, actor)) break;
                        }
                    }
                    actor.update(timer);
                }
            }

            foreach (Human human in units)
            {
                if (!human.IsIdle) human.update(timer);
            }


        }





    }
}
