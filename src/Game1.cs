/*
 * Runs the game loop and holds shared state that the rest of the game reaches through static
 * members. The constructor and Initialize register the gamer-services and screen-manager
 * components and push the first screen. Update drives music and the trial-mode purchase prompt.
 * Progress lives in the static Score class: saving copies it into a HighScoreData struct and
 * writes it as XML to a storage container, and loading reads it back. Both go through the Guide's
 * storage-device selector when no connected device is cached. Score.nextLevel advances the level,
 * chooses the next screen, then saves.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.IO.IsolatedStorage;

namespace QuabeNix
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Particle textures loaded in LoadContent; they are null until then, so particle drawing
        /// must come after content loading.
        /// </summary>
        public static Texture2D particle;
        public static Texture2D particle2;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Set once the trial purchase screen has been pushed, so Update shows it at most once per
        /// run.
        /// </summary>
        public static bool purchaseScreenShown = false;
        /// <summary>
        /// Milliseconds of play accumulated in trial mode, compared by Update against 360000 (six
        /// minutes).
        /// </summary>
        public static int demoTimer =0;

        /// <summary>
        /// Static so screens and Score.nextLevel can push screens without a Game1 reference;
        /// assigned in the constructor.
        /// </summary>
        public static ScreenManager screenManager;

        public VertexDeclaration myVertexDeclaration;

        public readonly string HighScoresFilename = "highscore.lst";
        public HighScoreData highScoreData;

        /// <summary>
        /// One generator shared by all NextRandom overloads, so every value comes from a single
        /// sequence.
        /// </summary>
        private static Random rnd = new Random();

        /// <summary>
        /// Set to true when LoadHighScoresCallback has deserialized a save file; it stays false if
        /// no file exists or the load throws.
        /// </summary>
        public static bool highScoresAvailable = false;

        public static IAsyncResult result;
        public static object stateobj;

        /// <summary>
        /// Snapshot of Score that SaveHighScores fills and SaveHighScoresCallback serializes. It is
        /// static because the callback can run later, when the Guide completes.
        /// </summary>
        public static HighScoreData data2save;
        
        /// <summary>
        /// Device cached after a selector finishes; while it stays connected, save and load skip
        /// the selector entirely.
        /// </summary>
        public static StorageDevice device = null;
        /// <summary>
        /// Last loaded save, returned by LoadHighScores; it keeps its previous value until a
        /// callback replaces it.
        /// </summary>
        private static HighScoreData data;

        private MusicManager mManager;

        /// <summary>
        /// Order matters: the ScreenManager must exist before it is added to Components and given
        /// to ActorManager, and ActorManager.init runs only after receiving it. The
        /// GamerServicesComponent is what makes the Guide calls for storage and trial mode usable.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            screenManager = new ScreenManager(this);
            
            Components.Add(new GamerServicesComponent(this));
            Components.Add(screenManager);

            ActorManager.screenManager = screenManager;
            ActorManager.init();
        }
        /// <summary>
        /// Copies every persisted Score field into data2save first, so a write delayed by the
        /// selector still stores this moment's values. With a connected cached device the write
        /// happens immediately on the calling thread; otherwise the selector opens and the callback
        /// writes once a device is chosen.
        /// </summary>
        public static void SaveHighScores()
        {            
            data2save._level = Score.level;
            data2save.Achievement = Score.Achievement;
            data2save.invertedAxis = Score.invertedAxis;
            data2save.maxColors = Score.maxColors;
            data2save.normalLevelCounter = Score.normalLevelCounter;
            data2save.score = Score.score;
            data2save.tutorialViewed = Score.tutorialViewed;
            data2save.unlockedGems = Score.unlockedGems;
            data2save.unlockedMiniGames = Score.unlockedMiniGames;
            data2save._difficulty = Score.difficulty;

            if (device != null && device.IsConnected) //si hay memoria disponible
            {
                SaveHighScoresCallback(null); // guarda
            }
            else //si no
            {
                // As in LoadHighScores, a selector that cannot open leaves this save undone.
                try
                {
                    Guide.BeginShowStorageDeviceSelector(SaveHighScoresCallback, null); //pregunta por el storage device
                }
                catch { }
            }         
        }
        /// <summary>
        /// Called directly with null when a device is cached, or by the Guide with the selector
        /// result, in which case the chosen device replaces the cached one. If no device is chosen
        /// or it is disconnected, nothing is written. File.Create replaces any existing save, and a
        /// serialization error is only printed to the console.
        /// </summary>
        private static void SaveHighScoresCallback(IAsyncResult result)
        {
            if (result != null)
                if (result.IsCompleted)
                    device = Guide.EndShowStorageDeviceSelector(result); //como ha terminado el IAsyncResult, tenemos un storage device
            if (device != null && device.IsConnected)
            {
                StorageContainer container = null;
                try
                {
                    // The container name and file name must match those LoadHighScoresCallback
                    // opens, or saving and loading would use different files.
                    using (container = device.OpenContainer("Jurassic"))
                    {// abrimos un container (archivo) con nombre Jurassic
                        string filename = Path.Combine(container.Path, "save.lst");
                        using (FileStream fs = File.Create(filename)) // encontramos o creamos
                        {
                            try
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
                                serializer.Serialize(fs, data2save); //sobreescribimos
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine(e.ToString());
                            }
                        }
                    }
                }
                catch
                {
                    if (container != null)
                        container.Dispose();
                }
            }
        }
        /// <summary>
        /// Returns data at once. With a connected cached device the file has already been read;
        /// otherwise the selector opens asynchronously and this returns the earlier value, with
        /// Score and highScoresAvailable updated later by the callback.
        /// </summary>
        public static HighScoreData LoadHighScores()
        {
            if (device != null && device.IsConnected) //si esta disponible
            {
                LoadHighScoresCallback(null); // carga
            }
            else
            {
                // Waits until no Guide window is visible, since the storage selector cannot be
                // opened while another Guide window is showing.
                do
                { }
                while (Guide.IsVisible);
                try
                {
                    Guide.BeginShowStorageDeviceSelector(LoadHighScoresCallback, null); //pregunta por el storage device
                }
                catch { }
            }
            return data;
        }
        /// <summary>
        /// Mirrors SaveHighScoresCallback: takes the device from the selector result, then reads
        /// save.lst from the same container. A missing file leaves Score and data unchanged, and
        /// any exception while opening or deserializing is swallowed.
        /// </summary>
        private static void LoadHighScoresCallback(IAsyncResult result)
        {
            if (result != null)
                if (result.IsCompleted)
                    device = Guide.EndShowStorageDeviceSelector(result); //como ha terminado el IAsyncResult, tenemos un storage device
            if (device != null && device.IsConnected)
            {
                    StorageContainer container = null;
                    try
                    {
                       using (container = device.OpenContainer("Jurassic")) //abrimos un container
                        {
                            string filename = Path.Combine(container.Path, "save.lst");
                            if (System.IO.File.Exists(filename))
                            {
                                using (FileStream fs = System.IO.File.Open(filename, FileMode.Open))
                                {
                                    XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
                                    data = (HighScoreData)serializer.Deserialize(fs);
                                    // These fields are the same set SaveHighScores copies out, so
                                    // a field added to the save needs adding here, there and in
                                    // HighScoreData.
                                    Score.Achievement = data.Achievement;
                                    Score.level = data._level;
                                    Score.invertedAxis = data.invertedAxis;
                                    Score.maxColors = data.maxColors;
                                    Score.normalLevelCounter = data.normalLevelCounter;
                                    Score.score = data.score;
                                    Score.tutorialViewed = data.tutorialViewed;
                                    Score.unlockedGems = data.unlockedGems;
                                    Score.unlockedMiniGames = data.unlockedMiniGames;
                                    Score.difficulty = data._difficulty;
                                    highScoresAvailable = true;
                                }
                            }
                            else { container.Dispose(); }
                        }
                    }
                    catch
                    {
                        if (container != null)
                            container.Dispose();
                    }
            }
        }
        
        /// <summary>
        /// Signed shortest turn from angle1 to angle2 for angles in 0..2π, positive being
        /// counter-clockwise. Example: 0.1 to 6.2 gives 6.1, above π, so 6.1 − 2π ≈ −0.18, a short
        /// clockwise turn. Only one wrap is applied, so inputs outside one turn can leave the
        /// result beyond ±π.
        /// </summary>
        public static float getMinDistance(float angle1, float angle2)
        {
            //De 0 a 2pi sentido antihorario
            float diference = (angle2 - angle1);

            if (diference > MathHelper.Pi)
                diference -= MathHelper.TwoPi;
            else if (diference < -MathHelper.Pi)
                diference += MathHelper.TwoPi;

            return diference;
        }
        /// <summary>
        /// Brings an angle into 0..2π by one full turn: 7.0 becomes about 0.72 and −1.0 about 5.28.
        /// Only one turn is corrected, and exactly 2π stays as it is.
        /// </summary>
        public static void adjustAngle(ref float angle)
        {
            if (angle > MathHelper.TwoPi)
                angle = angle - MathHelper.TwoPi;

            if (angle < 0)
                angle = angle + MathHelper.TwoPi;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            mManager = new MusicManager();
            // The logo screen is queued before base.Initialize so the screen manager already holds
            // it when components initialize.
            screenManager.AddScreen(new Logo(), null);
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            Drawing.InitTextures(spriteBatch, Content.Load<Texture2D>("pixel"));
            Drawing.loadContent();
            particle = Content.Load<Texture2D>("particle");
            particle2 = Content.Load<Texture2D>("particle2");
            myVertexDeclaration = VertexPositionColor.VertexDeclaration;            
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            Content.Unload();
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio. 
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Music advances by this frame's elapsed milliseconds.
            if (mManager != null) { mManager.update(gameTime.ElapsedGameTime.Milliseconds); }

            // In trial mode play time accumulates; past 360000 ms the purchase screen is pushed
            // once, guarded by purchaseScreenShown.
            if (Guide.IsTrialMode) 
            {
                demoTimer += gameTime.ElapsedGameTime.Milliseconds;

                if (demoTimer > 360000 && !purchaseScreenShown)
                {
                    purchaseScreenShown = true;
                    screenManager.AddScreen(new purchaseScreen(), null);
                }
            }
            
            base.Update(gameTime);
        }

        /// <summary>
        /// True when num lies strictly between the two bounds in either order: isBetween(5, 10, 0)
        /// is true, while num equal to a bound, or equal bounds, gives false.
        /// </summary>
        public static bool isBetween(float num, float start, float end)
        {
            if (start < num && num < end)
            {
                return true;
            }
            else if (end < num && num < start)
            {
                return true;
            }
            else { return false; }
        }

        /// <summary>
        /// Integer from 0 to val − 1.
        /// </summary>
        public static int NextRandom(int val)
        {
            return rnd.Next(val);
        }

        public static double NextRandom()
        {
            return rnd.NextDouble();
        }

        /// <summary>
        /// Integer from min to max − 1 returned as a float, never fractional: (2, 5) yields 2, 3 or
        /// 4.
        /// </summary>
        public static float NextRandom(int min, int max) 
        {
            return rnd.Next(min, max);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }

    #region Score
    /// <summary>
    /// Serialized form of Score in save.lst. XmlSerializer writes public fields by name, so
    /// renaming one makes older saves load that value as its default.
    /// </summary>
    [Serializable]
    public struct HighScoreData
    {
        public bool invertedAxis;
        public bool[] Achievement;
        public int maxColors;
        public bool tutorialViewed;
        public int normalLevelCounter;
        public int _level;
        public int score;
        public bool[] unlockedGems;
        public bool[] unlockedMiniGames;
        public int _difficulty;

        /// <summary>
        /// The int argument only selects this constructor. this() zeroes every field first, then
        /// the arrays are sized like Score's: one slot per achievement name, 3 gems and 12
        /// mini-games, with maxColors at 4.
        /// </summary>
        public HighScoreData(int unused)
            : this()
        {
            Achievement = new bool[TEXT.ACHIEVE_NAMES.Length];
            unlockedGems = new bool[3];
            invertedAxis = false;
            maxColors = 4;
            tutorialViewed = false;
            normalLevelCounter = 0;
            _level = 0;
            score = 0;
            unlockedMiniGames = new bool[12];
            _difficulty = 0;
        }
    }
    /// <summary>
    /// Global progress plus per-level statistics. resetGame starts a new game, startLevel clears
    /// per-level counters, and nextLevel banks the level score and moves on.
    /// </summary>
    public static class Score
    {
        public static int difficulty = 0;

        public static bool invertedAxis = false;
       
        public static bool[] Achievement = new bool[TEXT.ACHIEVE_NAMES.Length];

        public static int maxColors = 4; //Utilizado para cambiar la dificultad en el modulo puyo.

        public static bool tutorialViewed = false;

        public static int normalLevelCounter = 0;

        private static int _level = 0;

        public static int score = 0; //Score total (en todo el juego)
        
        public static int levelScore;//Score actual del nivel 

        public static int maxCascades = 0;//Numero máximo de cascadas en un nivel

        /// <summary>
        /// Sums dinosKilled starting from element 0, so the array needs at least one entry.
        /// </summary>
        public static int getTotalDinoDeath() { int num = dinosKilled[0]; for (int i = 1; i < dinosKilled.Count(); i++) { num = num + dinosKilled[i]; } return num; }
        public static int[] dinosKilled = new int[STATS.DINO_ATTACK.Count()];//Numero de dinosaurios eliminados por tipo en un nivel

        public static int getTotalHumansSpawned() { int num = humanSpawn[0]; for (int i = 1; i < humanSpawn.Count(); i++) { num = num + humanSpawn[i]; } return num; }
        public static int[] humanSpawn = new int[STATS.HUMAN_LIFE.Count()];//Numero de humanos generados y eliminados por tipo en un nivel

        public static long time = 0; //Tiempo de cada nivel

        public static int playerLife = STATS.PLAYER_LIFE;//Vida de la base del jugador en un nivel

        public static int dinoLife = STATS.DINO_STARTING_LIVES;//Vida de la base de los dinosaurios en un nivel

        public static int totalDinoLife = STATS.DINO_STARTING_LIVES;

        public static bool[] unlockedGems = new bool[3]; 

        public static bool[] unlockedMiniGames = new bool[12];

        public static int level { get { return _level; } set { _level = value; } }

        /// <summary>
        /// Restores new-game values for every persisted field and per-level counter, clearing
        /// arrays in place rather than replacing them. subsequentPerfects, levelScore and
        /// totalPlayerLife keep their values.
        /// </summary>
        public static void resetGame()
        {
            tutorialViewed = false;
            normalLevelCounter = 0;
            maxColors = 4;
            difficulty = 0;
            _level = 0;
            score = 0;
            maxCascades = 0;

            for (int i = 0; i < STATS.DINO_ATTACK.Count(); i++) { dinosKilled[i] = 0; }
            for (int i = 0; i < STATS.HUMAN_LIFE.Count(); i++) { humanSpawn[i] = 0; }

            time = 0;
            playerLife = STATS.PLAYER_LIFE;
            dinoLife = STATS.DINO_STARTING_LIVES;
            totalDinoLife = STATS.DINO_STARTING_LIVES;
            for (int i = 0; i < 3; i++) { unlockedGems[i] = false; }
            for (int i = 0; i < TEXT.ACHIEVE_NAMES.Length; i++) { Achievement[i] = false; }
            for (int i= 0; i < 12; i++) { unlockedMiniGames[i] = false; }
            unitSelectScreen.clear();
        }
        /// <summary>
        /// Per-level reset for the human side: the player base is refilled and dino life grows 2%
        /// per normal level. For example, after 10 normal levels the factor is 1.02^10 ≈ 1.22, and
        /// the int cast truncates the result.
        /// </summary>
        public static void startLevel()
        {
            levelScore = 0;
            for (int i = 0; i < STATS.DINO_ATTACK.Count(); i++) { dinosKilled[i] = 0; }
            for (int i = 0; i < STATS.HUMAN_LIFE.Count(); i++) { humanSpawn[i] = 0; }
            time = 0;
            playerLife = STATS.PLAYER_LIFE;
            dinoLife = (int)(STATS.DINO_STARTING_LIVES * Math.Pow(1.02, normalLevelCounter));
            totalDinoLife = dinoLife;
        }
        /// <summary>
        /// Returns normalLevelCounter, which does not count levels whose code is 11 to 16.
        /// </summary>
        public static int getRealLevel()
        {
            return normalLevelCounter;
        }

        public static void nextLevel(PlayerIndex ControllingPlayer)
        {
            MusicManager.regulatePitch();
            // && binds tighter than ||, so a level is perfect when the played side's base (player
            // for humans, dinos for dinos) still has its full starting life. Three in a row unlock
            // achievement 2 and queue its notice screen.
            if (playerLife == STATS.PLAYER_LIFE && PuyoScreen.PLAY_AS_DINOS == false || dinoLife == STATS.DINO_STARTING_LIVES && PuyoScreen.PLAY_AS_DINOS == true)
                subsequentPerfects++;
            else
                subsequentPerfects = 0;

            if (subsequentPerfects >= 3 && !Achievement[2]) { Achievement[2] = true; Game1.screenManager.unlockedThings.Add(new newAchievementScreen(2)); }

            // Per-level counters are cleared and only the played side is refilled; the opponent's
            // life is set below, and only for normal levels.
            for (int i = 0; i < dinosKilled.Count(); i++) { dinosKilled[i] = 0; }
            for (int i = 0; i < humanSpawn.Count(); i++) { humanSpawn[i] = 0; }
            time = 0;

            if (PuyoScreen.PLAY_AS_DINOS)
            {
                dinoLife = STATS.DINO_STARTING_LIVES;
            }
            else
            {
                playerLife = STATS.PLAYER_LIFE;
            }
            // level is incremented before LevelManager.level is indexed, so the code read below is
            // that of the level being entered.
            _level++;
            score += levelScore;
            // Achievement 0 unlocks the first time the banked total exceeds 10000.
            if (!Achievement[0] && score > 10000) { Achievement[0] = true; Game1.screenManager.unlockedThings.Add(new newAchievementScreen(0)); }

            levelScore = 0;

            // A level is normal when it is past the end of LevelManager.level or its code is not
            // 11 to 16. Normal levels bump normalLevelCounter and give the opponent's base 2% more
            // life per normal level, also recorded as its total.
            if (level >= LevelManager.level.Length || LevelManager.level[level] != 11 && LevelManager.level[level] != 15 && LevelManager.level[level] != 13 && LevelManager.level[level] != 16 && LevelManager.level[level] != 12 && LevelManager.level[level] != 14)
            {
                normalLevelCounter++;
                if (PuyoScreen.PLAY_AS_DINOS)
                {
                    playerLife = (int)(STATS.PLAYER_LIFE * Math.Pow(1.02, normalLevelCounter));
                    totalPlayerLife = playerLife;
                }
                else
                {
                    dinoLife = (int)(STATS.DINO_STARTING_LIVES * Math.Pow(1.02, normalLevelCounter));
                    totalDinoLife = dinoLife;
                }
            }

            // Past the end of LevelManager.level the switch receives 327, which matches no case
            // and takes default. Codes 11, 12, 14 and 16 push a mini-game screen and mark it
            // unlocked. Code 13 pushes its screen without unlocking anything, and code 15 has no
            // case, so it also takes default.
            switch (level < LevelManager.level.Length ? LevelManager.level[level] : 327)
            {
                case 14:
                    Game1.screenManager.AddScreen(new ShootScreen(0, true), ControllingPlayer);
                    unlockedMiniGames[6] = true;
                    break;
                case 11:
                    Game1.screenManager.AddScreen(new feedScreen(0), ControllingPlayer);
                    unlockedMiniGames[9] = true;
                    break;
                case 13:
                    Game1.screenManager.AddScreen(new PumpItGameScreen(0), ControllingPlayer);
                    break;
                case 12:
                    Game1.screenManager.AddScreen(new runScreen(0), ControllingPlayer);
                   unlockedMiniGames[0] = true;
                    break;
                case 16:
                    Game1.screenManager.AddScreen(new puzzleScreen(0, true), ControllingPlayer);
                    unlockedMiniGames[3] = true;
                    break;
                default:
                    if (level < LevelManager.level.Length && LevelManager.level[level] == 9 || level < LevelManager.level.Length && LevelManager.level[level] == 10)
                    {
                        // Codes 9 and 10 preset time to 20000 per level number, so entering level
                        // 5 gives 100000.
                        time = 20000 * level;
                    }
                    // More than 8 colors routes through a selection screen for the played side;
                    // otherwise the puzzle screen opens directly.
                    if (PuyoScreen.PLAY_AS_DINOS)
                    {
                        if (maxColors > 8)
                            Game1.screenManager.AddScreen(new dinoSelectScreen(), ControllingPlayer);
                        else
                            Game1.screenManager.AddScreen(new PuyoScreen(true), ControllingPlayer);
                    }
                    else
                        if (maxColors > 8)
                            Game1.screenManager.AddScreen(new unitSelectScreen(), ControllingPlayer);
                        else
                            Game1.screenManager.AddScreen(new PuyoScreen(false), ControllingPlayer);
                    break;
            }
            // Saving after the screen is pushed stores the incremented level, the banked score and
            // any unlocks.
            Game1.SaveHighScores();
        }
        /// <summary>
        /// Count of consecutive perfect levels, read and reset only within nextLevel.
        /// </summary>
        private static int subsequentPerfects = 0;
        public static int totalPlayerLife = 0;
    }
    #endregion
}
