/*
 * Runs one match of a falling-pair stone puzzle that drives a lane battle. Each group of
 * same-coloured stones cleared on a 6 by 12 grid spawns a human or dino unit, while the other
 * side's units arrive on a timer or come from a second board. Three modes share the code, chosen
 * by the constructor and the static VS and PLAY_AS_DINOS flags. The human campaign drives the left
 * board (playfield). The dino campaign drives only the right board (P2playfield) with the first
 * controller. VS runs both boards, with a second controller on the right. LoadContent loads most
 * assets on a background thread while Update and Draw show an egg animation; after that, Update
 * runs each active board's state machine, actors, win or loss and timers, and Draw paints
 * background, actors, boards and HUD.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace QuabeNix
{
    public class PuyoScreen : GameScreen
    {
        /// <summary>
        /// Pool of particles burst where stones clear. explosion reuses idle entries before adding
        /// new ones, Update advances the entries that are not idle, and UnloadContent empties the
        /// pool.
        /// </summary>
        private static List<Particle> rockPieces = new List<Particle>();
        /// <summary>
        /// Hit marks, updated while not idle and drawn with the dinoHit texture at each mark's own
        /// alpha, rotation and size.
        /// </summary>
        public static List<hit> hitsMarks = new List<hit>();
        /// <summary>
        /// Sky fade state read by Update: -1 darkens, 1 brightens back, and 0 holds. Setting it to
        /// -1 starts a fade cycle, and every constructor and clearAll put it back to 0.
        /// </summary>
        public static int skyState = 0;
        /// <summary>
        /// Brightness byte applied as an equal red, green and blue tint to the sky, mountain and
        /// background on level types 4 and 9. Update moves it 2 per frame during a fade and clamps
        /// it at 255.
        /// </summary>
        private static int dark_factor = 255;
        /// <summary>
        /// Human sprite textures and animations indexed by unit type, sized by STATS.HUMAN_LIFE; a
        /// null slot means that type is not loaded yet. loadUnit fills a slot on first use, and
        /// UnloadContent disposes the textures and nulls the animations. Because the arrays are
        /// static, the next screen starts from whatever that cleanup left.
        /// </summary>
        public static Texture2D[] t_hwalk = new Texture2D[STATS.HUMAN_LIFE.Length];
        public static Texture2D[] t_hattack = new Texture2D[STATS.HUMAN_LIFE.Length];
        public static Animation[] a_hwalk = new Animation[STATS.HUMAN_LIFE.Length];
        public static Animation[] a_hattack = new Animation[STATS.HUMAN_LIFE.Length];
        /// <summary>
        /// Same arrangement for dino types, sized by the number of STATS.DINO_SPEED entries and
        /// filled by loadDino. Much of the code takes a type modulo a_hattack's or a_dattack's
        /// length before indexing these arrays.
        /// </summary>
        public static Texture2D[] t_dwalk = new Texture2D[STATS.DINO_SPEED.Count()];
        public static Texture2D[] t_dattack = new Texture2D[STATS.DINO_SPEED.Count()];
        public static Animation[] a_dwalk = new Animation[STATS.DINO_SPEED.Count()];
        public static Animation[] a_dattack = new Animation[STATS.DINO_SPEED.Count()];
        /// <summary>
        /// Point where the left board's units enter the field. HandleInput moves its Y in steps of
        /// 90 between 300 and 660. A combo spawns its unit here only if the lane's terrain allows
        /// that unit.
        /// </summary>
        public static Vector2 spawnPoint = new Vector2(450, 660);
        /// <summary>
        /// Entry point for units from the right board, moved in the same 90-pixel steps by
        /// whichever controller drives that board.
        /// </summary>
        public static Vector2 P2spawnPoint = new Vector2(830, 660);

        //VS
        public static bool VS = false;

        //campaign
        public static bool PLAY_AS_DINOS = false;
        
        /// <summary>
        /// Set by the loader thread once every asset and the first preview pairs are ready. Until
        /// then the egg animation keeps looping, so the game cannot start on half-loaded content.
        /// </summary>
        private bool finishedLoading = false;

        /// <summary>
        /// Level type code, taken from LevelManager.level or given directly to the VS constructor.
        /// It is static so the static drawBackground can switch on it. It picks the music,
        /// background assets, snow, the time-limit rule and the screen that follows the level.
        /// </summary>
        public static int currentLevelType;

        //water
        private static Effect waterEffect;
        /// <summary>
        /// Render target the size of the back buffer. drawBackground paints the water texture into
        /// it and then draws it back through the wave effect.
        /// </summary>
        private static RenderTarget2D rt;
        private static Texture2D water;
        private static Texture2D background1;
        /// <summary>
        /// Clock for the wave shader's fTimer and for the loading text. Update adds elapsed
        /// milliseconds divided by 10 using integer division, so a 16 ms frame adds 1 and a frame
        /// under 10 ms adds nothing.
        /// </summary>
        private static float m_timer;

        //banana
        public static Texture2D bubble;
        public static Texture2D t_banana;

        //icthio
        public static Texture2D spawnPos;
        public static Texture2D dinoHit;
        public static Animation a_spawnPos;
        private RenderTarget2D leftChannel;
        private RenderTarget2D rightChannel;
        public static Texture2D t_rockAnim;
        public static Texture2D t_dimoAirAttack;
        public static Texture2D t_dimoAirWalk;
        public static Texture2D t_icthiWaterWalk;
        public static Texture2D t_icthiWaterAttack;
        public static Texture2D t_waterWaves;
        public static Animation a_rockAnim;
        public static Animation a_dimoAirAttack;
        public static Animation a_dimoAirWalk;
        public static Animation a_icthiWaterWalk;
        public static Animation a_icthiWaterAttack;
        public static Animation a_waterWaves;

        protected Effect bloomEffect;
        protected Effect bnw;
        protected float speedMod;

        //hud
        public static Texture2D hud;
        public static Texture2D hudBack;
        public static Texture2D energy;
        public static Texture2D bones;
        public static Texture2D t_stone;
        public static Texture2D t_javelin;
        public static Texture2D t_coco;
        public static Texture2D t_spit;
        public static Texture2D t_rock;
        public static Animation aBones;
        public static Animation a_coco;
        public static Animation a_spit;
        public static Animation a_rock;
        public static Texture2D Hbones;
        public static Animation aHBones;

        //puyo
        public static Texture2D ficha;
        /// <summary>
        /// Colour codes of the pair shown in the preview. chooseNextBalls first deals the current
        /// values into the live pair and only then draws new ones here, so the preview stays one
        /// pair ahead of play.
        /// </summary>
        protected int nextPairLeft;
        protected int nextPairRight;
        protected int P2nextPairLeft;
        protected int P2nextPairRight;
        /// <summary>
        /// Number of combo waves in the current chain on the left board. removeCombos raises it,
        /// and the NEEDS_CHECK state zeroes it once a check finds nothing. It multiplies combo
        /// scores through the factor (cascades + 2).
        /// </summary>
        protected int cascades;
        public static Texture2D board;
        public static Texture2D multi;
        public static Texture2D flash;
        public static Texture2D bomb;
        /// <summary>
        /// Shared frame counter for stones, special gems and spawn markers. Update steps it
        /// whenever animTimer passes a_bomb.speed and wraps it at a_bomb.count times a_ficha.count.
        /// Each user takes it modulo its own frame count.
        /// </summary>
        public static int puyoFrame = 0;
        public static Texture2D t_trap;
        public static Texture2D t_food;
        public static Texture2D t_riding;
        public static Texture2D t_buildTrap;
        public static Animation a_trap;
        public static Animation a_food;
        public static Animation a_riding;
        public static Animation a_buildTrap;

        public static Animation a_bomb;
        public static Animation a_multi;
        public static Animation a_flash;

        public static Texture2D javalinerw;
        public static Texture2D javalinera;

        protected static Texture2D background;
        protected static Texture2D mountain;
        protected static Texture2D sky;
        public static Animation a_ficha;

        /// <summary>
        /// Left board state machine. READY_FOR_NEW_PAIR deals a pair. GEMS_DROPPING waits until the
        /// pair and every loose stone have landed. NEEDS_CHECK clears combos, then goes back to
        /// dropping if anything cleared or to dealing if not.
        /// </summary>
        private int boardState = BOARD.STATE_READY_FOR_NEW_PAIR;
        private Texture2D blood;
        protected int P2cascades;
        private int P2boardState = BOARD.STATE_READY_FOR_NEW_PAIR;
        private PlayerIndex secondPlayer;
        private Emiter waterfall;

        /// <summary>
        /// Colour codes the left board deals. A constructor fills it with up to the last eight
        /// unlocked types or takes a list from a selection screen, and the loader thread loads each
        /// listed type's sprites.
        /// </summary>
        private List<int> humansToUse = new List<int>();
        /// <summary>
        /// Colour codes the right board deals, filled and loaded the same way as humansToUse.
        /// </summary>
        private List<int> dinosToUse = new List<int>();

        /// <summary>
        /// Milliseconds since the stone animation last stepped. The loading branch of Update never
        /// resets it, so once it passes 30 the egg frame advances on every Update.
        /// </summary>
        private int animTimer = 0;
        private static int waterFrame = 0;
        private int waterTimer = 0;

        /// <summary>
        /// Milliseconds counted toward the next timed spawn, scaled by speedMod. spawnDino and
        /// spawnHuman both use it, and each mode runs at most one of them.
        /// </summary>
        protected int dinoSpawnTimer = 0;
        private Texture2D[] cloud = new Texture2D[4];
        private List<Scroller> clouds = new List<Scroller>();
        /// <summary>
        /// Stones falling freely: both halves of a landed pair and stones lifted by removeCombos.
        /// Each stone leaves the list in the frame it lands, after writing its colour into
        /// playfield.
        /// </summary>
        protected List<Puyo> puyoList = new List<Puyo>();
        /// <summary>
        /// Stones that landed this frame. They are collected during the foreach and removed
        /// afterwards, because a List cannot be changed while it is being enumerated.
        /// </summary>
        private List<Puyo> puyosToRemove = new List<Puyo>();
        /// <summary>
        /// The pair the player steers. Position is in board pixels at 50 per cell, and rightOffset
        /// places the second stone relative to the first.
        /// </summary>
        protected PuyoPair pair = new PuyoPair(false);
        /// <summary>
        /// Left board, indexed [column 0 to 5, row 0 to 11] with row 0 at the bottom and -1 meaning
        /// empty. Row r is drawn at y = (11 - r) * 50, so a stone at pixel y lands in row 11 - y /
        /// 50.
        /// </summary>
        protected int[,] playfield = new int[6, 12];
        /// <summary>
        /// Animation frame each settled stone had when it landed. Draw uses it for that stone, and
        /// so does removeCombos when it lifts the stone to fall again.
        /// </summary>
        protected int[,] lastFrame = new int[6, 12];
        /// <summary>
        /// Scratch marks for a single flood fill in checkSurroundingGems, cleared before each start
        /// cell is tried.
        /// </summary>
        private bool[,] checkedPosition = new bool[6, 12];
        /// <summary>
        /// Cells to clear in the next removeCombos call. confirmBallsToRemove, bombExplode and
        /// removeColor set them, and checkForCombos clears them all before it scans.
        /// </summary>
        protected bool[,] confirmedPosition = new bool[6, 12];

        //player2
        private bool[,] P2checkedPosition = new bool[6, 12];
        /// <summary>
        /// Right-board copies of the confirm marks, stone lists, pair, grid and frame table, used
        /// the same way by the P2 methods.
        /// </summary>
        protected bool[,] P2confirmedPosition = new bool[6, 12];
        protected List<Puyo> P2puyoList = new List<Puyo>();
        private List<Puyo> P2puyosToRemove = new List<Puyo>();
        protected PuyoPair P2pair = new PuyoPair(true);
        protected int[,] P2playfield = new int[6, 12];
        protected int[,] P2lastFrame = new int[6, 12];
        /// <summary>
        /// Screen origin of each board's grid. removeCombos adds it to burst positions, and Draw
        /// adds it when placing stones.
        /// </summary>
        protected Vector2 puyoOffset = new Vector2(70, 70);
        protected Vector2 P2puyoOffset = new Vector2(910, 70);

        /// <summary>
        /// Rotation of the loading background, increased by 0.01 radians per Update while loading.
        /// </summary>
        private float rot = 0;

        //loading
        private int loadFrame = 0;
        /// <summary>
        /// Loading-screen art, loaded on the calling thread in LoadContent so it can be drawn while
        /// the worker thread loads everything else.
        /// </summary>
        private Texture2D loadBackground;
        private Texture2D loadEgg;
        private Animation loadAnim;

        /// <summary>
        /// Sets up a campaign level where both rosters come from the unlocked types. It stops both
        /// boards' shake, picks music by level type, resets the sky fade, and scatters snow on
        /// level types 6 and 2. It then empties both grids and their marks, and starts level
        /// scoring. secondPlayer is copied from ControllingPlayer only when that is already set at
        /// this point.
        /// </summary>
        public PuyoScreen(bool dinoCampaign)
        {
            PLAY_AS_DINOS = dinoCampaign;
            if (PLAY_AS_DINOS)
                if (ControllingPlayer != null)
                    secondPlayer = (PlayerIndex)ControllingPlayer;

            // The range runs from max(0, maxColors - 8) to maxColors - 1, so at most eight types
            // are dealt. For example, maxColors 10 gives types 2 to 9 and maxColors 4 gives types
            // 0 to 3.
            for (int i = Math.Max(0, Score.maxColors - 8); i < Score.maxColors; i++)
                humansToUse.Add(i);

            for (int i = Math.Max(0, Score.maxColors - 8); i < Score.maxColors; i++)
                dinosToUse.Add(i);

            Board.stopShake();
            P2Board.stopShake();
            // The level type picks the track: 7 and 8 play "Air-dino", 2 and 6 "DinoMatic", 5, 10
            // and 3 "Water-dino", and every other type "monster".
            currentLevelType = LevelManager.level[Score.level];
            switch (currentLevelType)
            {
                case 7:
                case 8:
                    MusicManager.playMusic("Air-dino", true);
                    break;
                case 2:
                case 6:
                    MusicManager.playMusic("DinoMatic", true);
                    break;
                case 5:
                case 10:
                case 3:
                    MusicManager.playMusic("Water-dino", true);
                    break;
                default:
                    MusicManager.playMusic("monster", true);
                    break;
            }

            skyState = 0;
            dark_factor = 255;
            // Adds 100 snowflakes at random points of the 1280 by 720 screen; Game1.NextRandom(4)
            // supplies the last argument.
            if (currentLevelType == 6 || currentLevelType == 2)
            {
                for (int i = 0; i < 100; i++)
                    ActorManager.addSnowflake(new Vector2(Game1.NextRandom(1280), Game1.NextRandom(720)), Game1.NextRandom(4));
            }

            // Checks that the human attack table and the description table list the same number of
            // types; construction throws otherwise.
            if (STATS.HUMAN_ATTACK.Length != TEXT.HUMAN_DESCRIP.Length)
                throw new Exception();

            // Every cell starts at -1. The combo, height and landing code all read -1 as empty.
            for (int i = 0; i < 6; i++)
                for (int j = 0; j < 12; j++)
                {
                    playfield[i, j] = -1;
                    P2playfield[i, j] = -1;

                }

            resetConfirmMatrix();
            resetCheckMatrix();
            resetCheckMatrixP2();
            resetConfirmMatrixP2();

            // Starts the level's scoring for this match.
            Score.startLevel();
        }

        /// <summary>
        /// Used after a selection screen. hToUse becomes the roster of the side being played, and
        /// the other side gets the default range of up to the last eight unlocked types. Apart from
        /// that, each branch repeats the campaign constructor's setup. The human branch clears only
        /// the left grid's cells and marks; the dino branch clears both grids.
        /// </summary>
        public PuyoScreen(List<int> hToUse, bool dinoCampaign)
        {
            if (dinoCampaign)
            {
                PLAY_AS_DINOS = true;
                if (ControllingPlayer != null)
                    secondPlayer = (PlayerIndex)ControllingPlayer;

                // Keeps a reference to the caller's list rather than a copy, so later changes to
                // that list show up here.
                dinosToUse = hToUse;
                for (int i = Math.Max(0, Score.maxColors - 8); i < Score.maxColors; i++)
                    humansToUse.Add(i);

                Board.stopShake();
                P2Board.stopShake();
                currentLevelType = LevelManager.level[Score.level];
                switch (currentLevelType)
                {
                    case 7:
                    case 8:
                        MusicManager.playMusic("Air-dino", true);
                        break;
                    case 2:
                    case 6:
                        MusicManager.playMusic("DinoMatic", true);
                        break;
                    case 5:
                    case 10:
                    case 3:
                        MusicManager.playMusic("Water-dino", true);
                        break;
                    default:
                        MusicManager.playMusic("monster", true);
                        break;
                }

                skyState = 0;
                dark_factor = 255;
                if (currentLevelType == 6 || currentLevelType == 2)
                {
                    for (int i = 0; i < 100; i++)
                        ActorManager.addSnowflake(new Vector2(Game1.NextRandom(1280), Game1.NextRandom(720)), Game1.NextRandom(4));
                }

                if (STATS.HUMAN_ATTACK.Length != TEXT.HUMAN_DESCRIP.Length)
                    throw new Exception();

                // The right board is emptied first here because it is the one the dino campaign
                // plays.
                for (int i = 0; i < 6; i++)
                    for (int j = 0; j < 12; j++)
                        P2playfield[i, j] = -1;

                resetConfirmMatrixP2();
                resetCheckMatrixP2();

                for (int i = 0; i < 6; i++)
                    for (int j = 0; j < 12; j++)
                        playfield[i, j] = -1;

                resetConfirmMatrix();
                resetCheckMatrix();

                Score.startLevel();
            }
            else
            {
                PLAY_AS_DINOS = false;
                // Same reference sharing as the dino branch, this time for the human roster.
                humansToUse = hToUse;
                for (int i = Math.Max(0, Score.maxColors - 8); i < Score.maxColors; i++)
                    dinosToUse.Add(i);

                Board.stopShake();
                P2Board.stopShake();
                currentLevelType = LevelManager.level[Score.level];
                switch (currentLevelType)
                {
                    case 7:
                    case 8:
                        MusicManager.playMusic("Air-dino", true);
                        break;
                    case 2:
                    case 6:
                        MusicManager.playMusic("DinoMatic", true);
                        break;
                    case 5:
                    case 10:
                    case 3:
                        MusicManager.playMusic("Water-dino", true);
                        break;
                    default:
                        MusicManager.playMusic("monster", true);
                        break;
                }

                skyState = 0;
                dark_factor = 255;
                if (currentLevelType == 6 || currentLevelType == 2)
                {
                    for (int i = 0; i < 100; i++)
                        ActorManager.addSnowflake(new Vector2(Game1.NextRandom(1280), Game1.NextRandom(720)), Game1.NextRandom(4));
                }

                if (STATS.HUMAN_ATTACK.Length != TEXT.HUMAN_DESCRIP.Length)
                    throw new Exception();

                for (int i = 0; i < 6; i++)
                    for (int j = 0; j < 12; j++)
                        playfield[i, j] = -1;

                resetConfirmMatrix();
                resetCheckMatrix();

                Score.startLevel();
            }
        }

        /// <summary>
        /// Sets up a two-player match. player2 drives the right board, both rosters come from the
        /// caller, and currentLevel is used directly as the level type instead of being looked up
        /// through Score.level. It turns on the static VS flag, which ExitScreen turns off again.
        /// No snow is added in this mode.
        /// </summary>
        public PuyoScreen(PlayerIndex player2, List<int> hToUse, List<int> dToUse, int currentLevel)
        {
            currentLevelType = currentLevel;
            Score.startLevel();

            // The "monster" track starts here, and the switch below can replace it according to
            // the level type.
            MusicManager.playMusic("monster", true);

            VS = true;
            humansToUse = hToUse;
            dinosToUse = dToUse;
            secondPlayer = player2;

            skyState = 0;
            dark_factor = 255;

            if (STATS.HUMAN_ATTACK.Length != TEXT.HUMAN_DESCRIP.Length)
                throw new Exception();

            switch (currentLevelType)
            {
                case 7:
                case 8:
                    MusicManager.playMusic("Air-dino", true);
                    break;
                case 2:
                case 6:
                    MusicManager.playMusic("DinoMatic", true);
                    break;
                case 5:
                case 10:
                case 3:
                    MusicManager.playMusic("Water-dino", true);
                    break;
                default:
                    MusicManager.playMusic("monster", true);
                    break;
            }
            for (int i = 0; i < 6; i++)
                for (int j = 0; j < 12; j++)
                    playfield[i, j] = -1;

            for (int i = 0; i < 6; i++)
                for (int j = 0; j < 12; j++)
                    P2playfield[i, j] = -1;

            resetConfirmMatrix();
            resetCheckMatrix();

            resetConfirmMatrixP2();
            resetCheckMatrixP2();
        }

        /// <summary>
        /// Stops both drop sounds at once and clears the static VS flag before the base class exits
        /// the screen, so the next screen does not start in VS mode.
        /// </summary>
        public override void ExitScreen()
        {
            MusicManager.puyoDrop.Stop(AudioStopOptions.Immediate);
            MusicManager.puyoDrop2.Stop(AudioStopOptions.Immediate);
            VS = false;
            base.ExitScreen();
        }

        /// <summary>
        /// Clears the flood-fill marks. checkForCombos calls this before each start cell so that
        /// every group count begins fresh.
        /// </summary>
        public void resetCheckMatrix()
        {
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    checkedPosition[i, j] = false;
                }
            }
        }

        /// <summary>
        /// Right-board version of resetCheckMatrix.
        /// </summary>
        public void resetCheckMatrixP2()
        {
            for (int i = 0; i < 6; i++)
                for (int j = 0; j < 12; j++)
                    P2checkedPosition[i, j] = false;
        }

        /// <summary>
        /// Clears the left board's removal marks.
        /// </summary>
        public void resetConfirmMatrix()
        {
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    confirmedPosition[i, j] = false;
                }
            }
        }

        /// <summary>
        /// Clears the right board's removal marks.
        /// </summary>
        public void resetConfirmMatrixP2()
        {
            for (int i = 0; i < 6; i++)
                for (int j = 0; j < 12; j++)
                    P2confirmedPosition[i, j] = false;
        }

        /// <summary>
        /// Loads the egg art synchronously, then starts a background thread for the rest and
        /// returns at once. The worker loads both rosters' sprites, the effects, the background for
        /// the level type, clouds, and water assets. On first load it also loads the shared HUD,
        /// gem and projectile textures. It then fills both previews and sets finishedLoading last.
        /// </summary>
        public override void LoadContent()
        {
            // The ContentManager is created on first need. loadUnit and loadDino apply the same
            // check, since they can run before or during loading.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            loadEgg = content.Load<Texture2D>("loadingegg");
            loadBackground = content.Load<Texture2D>("loadingbackground");
            // Egg animation that Update steps through and Draw shows until the game starts.
            loadAnim = new Animation(7, 7, 49, 30, loadEgg);

            Thread oThread = new Thread(new ThreadStart(delegate
            {
                blood = content.Load<Texture2D>("blood");

                // Sprites are loaded only for the types on the rosters. Other types load on demand
                // through loadUnit or loadDino when a flash, unlock or spawn first needs them.
                foreach (int u in humansToUse)
                    loadUnit(u);

                foreach (int u in dinosToUse)
                    loadDino(u);

                bloomEffect = content.Load<Effect>("bloom");
                bnw = content.Load<Effect>("bnw");

                // Background and wave animation for each level type. Types without a case keep
                // whatever image the static background field already holds.
                switch (currentLevelType)
                {
                    case 4:
                    case 9:
                        background = content.Load<Texture2D>("landlevel/background0");
                        break;
                    case 5:
                    case 10:
                        background = content.Load<Texture2D>("waterbackground");
                        t_waterWaves = content.Load<Texture2D>("waterwaves");
                        a_waterWaves = new Animation(1, 68, 68, 100, t_waterWaves);
                        break;
                    case 3:
                        background = content.Load<Texture2D>("background3");
                        t_waterWaves = content.Load<Texture2D>("waterwaves");
                        a_waterWaves = new Animation(1, 68, 68, 100, t_waterWaves);
                        break;
                    case 7:
                        background = content.Load<Texture2D>("background4");
                        t_waterWaves = content.Load<Texture2D>("waterwaves");
                        a_waterWaves = new Animation(1, 68, 68, 100, t_waterWaves);
                        break;
                    case 8:
                        background = content.Load<Texture2D>("background5");
                        t_waterWaves = content.Load<Texture2D>("waterwaves");
                        a_waterWaves = new Animation(1, 68, 68, 100, t_waterWaves);
                        break;
                    case 6:
                        background = content.Load<Texture2D>("background6");
                        break;
                    case 2:
                        background = content.Load<Texture2D>("background7");
                        t_waterWaves = content.Load<Texture2D>("waterwaves");
                        a_waterWaves = new Animation(1, 68, 68, 100, t_waterWaves);
                        break;
                }

                for (int i = 0; i < cloud.Length; i++)
                    cloud[i] = content.Load<Texture2D>("cloud" + i);

                // Cloud creation is skipped when the list already holds clouds, so a repeated call
                // does not add another 20. Each scroller gets a random spot in the top 180 pixels,
                // a rightward speed of a random value times 2, and a random cloud texture.
                if (clouds.Count < 1)
                    for (int i = 0; i < 20; i++)
                        clouds.Add(new Scroller(new Vector2(Game1.NextRandom(1280), Game1.NextRandom(180)), Vector2.UnitX * (float)Game1.NextRandom() * 2.0f, new Animation(1, 1, 1, 30, cloud[Game1.NextRandom(cloud.Length)])));

                background1 = content.Load<Texture2D>("waterBackground1");
                // The render target matches the back buffer's size, so the wave pass can draw it
                // across the full screen width.
                rt = new RenderTarget2D(Game1.screenManager.GraphicsDevice, Game1.screenManager.GraphicsDevice.PresentationParameters.BackBufferWidth, Game1.screenManager.GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Color, DepthFormat.None);
                water = content.Load<Texture2D>("water");
                waterEffect = content.Load<Effect>("wave");

                mountain = content.Load<Texture2D>("landlevel/background1");
                sky = content.Load<Texture2D>("landlevel/background2");

                // Particle emitter for the waterfall; Update advances it only on level types 4 and
                // 9.
                waterfall = new Emiter(new Vector2(-1f, -0.01f), new Vector2(1113f, 30), 3f, 1.5f, Color.DarkBlue);

                // A null javalinera marks that the shared static assets below have not been loaded
                // yet. They are loaded only then, so later screens reuse the textures already in
                // place.
                if (javalinera == null)
                {
                    //ICHTIO
                    t_icthiWaterAttack = content.Load<Texture2D>("dino10attack1");
                    t_icthiWaterWalk = content.Load<Texture2D>("dino10walk1");
                    a_icthiWaterAttack = new Animation(5, 3, 14, 30, t_icthiWaterAttack);
                    a_icthiWaterWalk = new Animation(7, 8, 52, 30, t_icthiWaterWalk);

                    t_banana = content.Load<Texture2D>("banana");

                    //rockAnim
                    t_rockAnim = content.Load<Texture2D>("particleAnim");
                    a_rockAnim = new Animation(8, 7, 50, 30, t_rockAnim);


                    //javalin
                    javalinera = content.Load<Texture2D>("h12attack1");
                    javalinerw = content.Load<Texture2D>("h12walk1");
                    t_stone = content.Load<Texture2D>("stone");

                    t_rock = content.Load<Texture2D>("pterorock");
                    a_rock = new Animation(6, 5, 28, 30, t_rock);

                    t_spit = content.Load<Texture2D>("spit");
                    a_spit = new Animation(4, 3, 10, 30, t_spit);

                    t_javelin = content.Load<Texture2D>("javelin1");

                    bubble = content.Load<Texture2D>("bubble");

                    spawnPos = content.Load<Texture2D>("spawnposition");
                    a_spawnPos = new Animation(9, 7, 61, 30, spawnPos);

                    dinoHit = content.Load<Texture2D>("shootgame/hit");


                    t_coco = content.Load<Texture2D>("coco");
                    a_coco = new Animation(5, 3, 15, 33, t_coco);


                    hud = content.Load<Texture2D>("hud0");
                    hudBack = content.Load<Texture2D>("hud1");
                    energy = content.Load<Texture2D>("energy");

                    t_food = content.Load<Texture2D>("food");
                    a_food = new Animation(3, 1, 3, 0, t_food);
                    t_trap = content.Load<Texture2D>("trap");
                    a_trap = new Animation(4, 3, 11, 33, t_trap);

                    bones = content.Load<Texture2D>("death");
                    aBones = new Animation(4, 3, 12, 50, bones);
                    Hbones = content.Load<Texture2D>("death2");
                    aHBones = new Animation(5, 3, 14, 50, Hbones);

                    board = content.Load<Texture2D>("board");
                    multi = content.Load<Texture2D>("multi");
                    flash = content.Load<Texture2D>("flash");
                    bomb = content.Load<Texture2D>("bomb");

                    a_bomb = new Animation(9, 7, 60, 30, bomb);
                    a_multi = new Animation(9, 7, 60, 30, multi);
                    a_flash = new Animation(9, 7, 60, 30, flash);

                    rightChannel = new RenderTarget2D(ScreenManager.GraphicsDevice, 1280, 720, false, SurfaceFormat.Color, DepthFormat.None);
                    leftChannel = new RenderTarget2D(ScreenManager.GraphicsDevice, 1280, 720, false, SurfaceFormat.Color, DepthFormat.None);

                    ficha = content.Load<Texture2D>("ficha");
                    a_ficha = new Animation(9, 7, 60, 30, ficha);

                    t_dimoAirAttack = content.Load<Texture2D>("dino15attack1");
                    t_dimoAirWalk = content.Load<Texture2D>("dino15walk1");
                    a_dimoAirAttack = new Animation(5, 4, 17, 30, t_dimoAirAttack);
                    a_dimoAirWalk = new Animation(5, 4, 19, 30, t_dimoAirWalk);

                    t_riding = content.Load<Texture2D>("h14action");
                    a_riding = new Animation(7, 5, 31, 30, t_riding);

                    t_buildTrap = content.Load<Texture2D>("h10action");
                    a_buildTrap = new Animation(11, 10, 101, 30, t_buildTrap);
                }
                // Both previews get real values before play starts. Update's READY state then
                // deals them into the live pairs.
                chooseNextBalls();
                chooseNextBallsP2();
                base.LoadContent();
                // Set only after every load above and base.LoadContent have finished, so the
                // loading animation cannot hand over to the game before the assets exist.
                finishedLoading = true;
            }));

            // As a background thread, the loader does not keep the process alive if the game exits
            // during loading.
            oThread.IsBackground = true;
            oThread.Start();
        }

        /// <summary>
        /// Moves on from this level. In VS it returns to race selection. Otherwise, level types 14,
        /// 11, 13, 12 and 16 open their own game screens, and every other type opens a new puzzle
        /// level. The next screen is added before this one exits.
        /// </summary>
        public override void message(int message)
        {
            // Actors are static and shared, so they are cleared before the next screen is added.
            ActorManager.clearAll();
            if (VS)
            {
                ScreenManager.AddScreen(new RaceSelectScreen(), ControllingPlayer);
            }
            else
                switch (currentLevelType)
                {
                    case 14:
                        Game1.screenManager.AddScreen(new ShootScreen(0, true), ControllingPlayer);
                        break;
                    case 11:
                        Game1.screenManager.AddScreen(new feedScreen(0), ControllingPlayer);
                        break;
                    case 13:
                        Game1.screenManager.AddScreen(new PumpItGameScreen(0), ControllingPlayer);
                        break;
                    case 12:
                        Game1.screenManager.AddScreen(new runScreen(0), ControllingPlayer);
                        break;
                    case 16:
                        Game1.screenManager.AddScreen(new puzzleScreen(0, true), ControllingPlayer);
                        break;

                    default:
                        // Timed level types 9 and 10 get 20000 ms per level index. For example,
                        // Score.level 5 gives 100000 ms, shown as 1:40.
                        if (LevelManager.level[Score.level] == 9 || LevelManager.level[Score.level] == 10)
                            Score.time = 20000 * Score.level;

                        // Level indices up to 33 belong to the human campaign and the rest to the
                        // dino campaign. Past 8 unlocked types, a selection screen chooses the
                        // roster first.
                        if (Score.level <= 33)
                            if (Score.maxColors > 8)
                                ScreenManager.AddScreen(new unitSelectScreen(), ControllingPlayer);
                            else
                                ScreenManager.AddScreen(new PuyoScreen(false), ControllingPlayer);
                        else
                            if (Score.maxColors > 8)
                                ScreenManager.AddScreen(new dinoSelectScreen(), ControllingPlayer);
                            else
                                ScreenManager.AddScreen(new PuyoScreen(true), ControllingPlayer);
                        break;
                }

            // Exit runs after the next screen has been added, so there is always a screen to hand
            // over to.
            ExitScreen();

            base.message(message);
        }

        /// <summary>
        /// Clears all actors and, outside VS, stacks the new-level intro screen above this one
        /// before the base initialisation runs.
        /// </summary>
        public override void Initialize()
        {
            ActorManager.clearAll();

            if (VS == false)
                Game1.screenManager.AddScreen(new newLevelScreen(), ControllingPlayer);

            base.Initialize();
        }

        /// <summary>
        /// Finds every group on the left board that reaches its break point, spawns one unit per
        /// group and clears the groups. Non-empty, unconfirmed, non-MULTI cells start a flood fill;
        /// cells already confirmed are skipped so that no group is counted twice. It returns
        /// whether anything cleared, and by then removeCombos has already run.
        /// </summary>
        public virtual bool checkForCombos()
        {
            bool haveCombo = false;
            int group = 0;
            resetConfirmMatrix();

            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    // The flood-fill marks are reset for every start cell. Only confirmedPosition
                    // carries information from one group to the next.
                    resetCheckMatrix();
                    if (playfield[i, j] != -1 && !confirmedPosition[i, j]&& playfield[i,j]!=COLORS.MULTI)
                    {
                        // group is the number of cells in the connected group. A lone cell gives
                        // 0, as explained in checkSurroundingGems.
                        group = checkSurroundingGems(i, j, playfield[i, j]);
                        // powerBreak is how far the group exceeds its colour's break point plus
                        // difficulty. With break point 4, difficulty 0 and a group of 5 it is 1,
                        // which shows "PowerBreak x1".
                        int powerBreak = group - COLORS.COLOR_BREAK_POINT[playfield[i, j]] - Score.difficulty;
                        if (powerBreak >= 0)
                        {
                            if (powerBreak > 0)
                                ActorManager.messages.Add(new TempMessage("PowerBreak x" + powerBreak, 3000));
                            // Score grows with the square of (powerBreak + 2) and with the chain
                            // length. powerBreak 1 at cascades 0 adds 3 * 3 * 2 = 18; at cascades
                            // 2 the same group adds 36.
                            Score.levelScore += (powerBreak + 2) * (powerBreak + 2) * (cascades + 2);
                            MusicManager.Play("SFX_Break");
                            // The unit's animations may not be loaded yet, for example for a type
                            // outside the roster that was reached through a special stone, so they
                            // are loaded before spawning.
                            if (a_hattack[playfield[i, j] % a_hattack.Count<Animation>()] == null)
                                loadUnit(playfield[i, j] % a_hattack.Count<Animation>());

                            // The unit spawns if the lane at spawnPoint allows both terrains, the
                            // unit's terrain matches the lane, or the unit goes on both. Otherwise
                            // the controller rumbles and a red warning shows, but the stones still
                            // clear.
                            if (ActorManager.getLaneTerrain(spawnPoint.Y) == LANE_TYPE.BOTH ||
                                STATS.UNIT_TERRAIN[playfield[i, j]] == ActorManager.getLaneTerrain(spawnPoint.Y) || STATS.UNIT_TERRAIN[playfield[i, j]] == LANE_TYPE.BOTH)
                                ActorManager.addUnit(playfield[i, j] % a_hattack.Count<Animation>(), spawnPoint, a_hwalk[playfield[i, j] % a_hattack.Count<Animation>()], a_hattack[playfield[i, j] % a_hattack.Count<Animation>()], powerBreak);
                            else
                            {
                                ScreenManager.addRumble((PlayerIndex)ControllingPlayer, 500, 1f, 0f);
                                ActorManager.showMessage("That caveman does not go there", 3000, Color.Red, new Vector2(640, 360));
                            }
                            Console.WriteLine("spawned human of type " + (playfield[i, j] % a_hattack.Count<Animation>()));

                            // The left board tallies its spawns in Score.humanSpawn only in the
                            // human campaign; the right board tallies there in the dino campaign.
                            if (!PLAY_AS_DINOS)
                                Score.humanSpawn[playfield[i, j] % a_hattack.Count<Animation>()]++;

                            // Copies this flood fill's marks into the removal marks, so later
                            // start cells in the same group are skipped and removeCombos clears
                            // the whole group.
                            confirmBallsToRemove();
                            haveCombo = true;
                        }
                    }
                }
            }

            // All confirmed groups clear together in one removeCombos call, which counts as a
            // single cascade step.
            if (haveCombo)
                removeCombos();

            return haveCombo;
        }

        /// <summary>
        /// Right-board counterpart of checkForCombos. It uses the dino break points, P2cascades and
        /// P2spawnPoint, and spawns dinos. Combos always add to levelScore here, and in the dino
        /// campaign they also add to Score.score.
        /// </summary>
        public virtual bool checkForCombosP2()
        {
            bool haveCombo = false;
            int group = 0;
            resetConfirmMatrixP2();

            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    resetCheckMatrixP2();
                    if (P2playfield[i, j] != -1 && !P2confirmedPosition[i, j]&&P2playfield[i,j]!=COLORS.MULTI)
                    {
                        group = checkSurroundingGemsP2(i, j, P2playfield[i, j]);
                        int powerBreak = group - COLORS.DINO_COLOR_BREAK_POINT[P2playfield[i, j]] - Score.difficulty;
                        if (powerBreak >= 0)
                        {
                            Score.levelScore += (powerBreak + 2) * (powerBreak + 2) * (P2cascades + 2);
                            if (powerBreak > 0)
                                ActorManager.messages.Add(new TempMessage("PowerBreak x" + powerBreak, 3000));
                            if (PLAY_AS_DINOS)
                                Score.score += (powerBreak + 2) * (powerBreak + 2) * (P2cascades + 2);
                            MusicManager.Play("SFX_Break");
                            if (a_hattack[P2playfield[i, j] % a_dattack.Count<Animation>()] == null)
                                loadUnit(P2playfield[i, j] % a_dattack.Count<Animation>());

                            // A dino spawns when it goes on both terrains or its terrain matches
                            // the dino lane terrain at P2spawnPoint. Unlike the human test, a lane
                            // that allows both terrains is not enough on its own.
                            if (STATS.DINO_TERRAIN[P2playfield[i, j] % a_hattack.Count<Animation>()] == LANE_TYPE.BOTH ||
                                STATS.DINO_TERRAIN[P2playfield[i, j]] == ActorManager.getDinoLaneTerrain(P2spawnPoint.Y))
                                ActorManager.addDino(P2playfield[i, j] % a_hattack.Count<Animation>(), P2spawnPoint, a_dwalk[P2playfield[i, j] % a_hattack.Count<Animation>()], a_dattack[P2playfield[i, j] % a_hattack.Count<Animation>()], powerBreak);
                            else
                            {
                                // The rumble is skipped when no controlling player is set, which
                                // keeps the cast below from failing.
                                if (ControllingPlayer != null)
                                    ScreenManager.addRumble((PlayerIndex)ControllingPlayer, 500, 1f, 0f);

                                ActorManager.showMessage("That dino does not go there", 3000, Color.Red, new Vector2(640, 360));
                            }

                            if (PLAY_AS_DINOS)
                                Score.humanSpawn[P2playfield[i, j] % a_hattack.Count<Animation>()]++;

                            // Marks this fill's cells on the right board for removal, as on the
                            // left.
                            confirmBallsToRemoveP2();
                            haveCombo = true;
                        }
                    }
                }
            }

            if (haveCombo)
                removeCombosP2();

            return haveCombo;
        }

        /// <summary>
        /// Marks every cell the last flood fill visited for removal. That set includes the start
        /// cell whenever the group has more than one cell, because a neighbour's recursion reaches
        /// back and marks it.
        /// </summary>
        public void confirmBallsToRemove()
        {
            for (int i = 0; i < 6; i++)
                for (int j = 0; j < 12; j++)
                {
                    if (checkedPosition[i, j])
                        confirmedPosition[i, j] = true;
                }
        }

        /// <summary>
        /// Right-board version of confirmBallsToRemove.
        /// </summary>
        public void confirmBallsToRemoveP2()
        {
            for (int i = 0; i < 6; i++)
                for (int j = 0; j < 12; j++)
                {
                    if (P2checkedPosition[i, j])
                        P2confirmedPosition[i, j] = true;
                }
        }

        /// <summary>
        /// Marks the 3 by 3 block centred on (X, Y) for removal and always returns true. Neighbours
        /// outside the 6 by 12 grid throw IndexOutOfRangeException, which is caught and ignored, so
        /// a bomb landing in a corner such as (0, 0) marks only the 4 cells inside the grid. The
        /// bomb itself is never written into playfield; Update calls removeCombos right after this.
        /// </summary>
        public bool bombExplode(int X, int Y)
        {
            for (int i = -1; i < 2; i++)
                for (int j = -1; j < 2; j++)
                    try
                    {
                        confirmedPosition[X + i, Y + j] = true;
                    }
                    catch
                    {
                    }

            return true;
        }

        /// <summary>
        /// Right-board version of bombExplode, with the same edge handling.
        /// </summary>
        public bool bombExplodeP2(int X, int Y)
        {
            for (int i = -1; i < 2; i++)
                for (int j = -1; j < 2; j++)
                    try
                    {
                        P2confirmedPosition[X + i, Y + j] = true;
                    }
                    catch
                    {
                    }

            return true;
        }

        /// <summary>
        /// Flash effect on the left board. It marks every cell holding col for removal and scores
        /// total squared times 10, so 5 stones give 250. If col is a normal type and the count
        /// reaches its break point plus difficulty, one unit of that type spawns with power total
        /// minus break point, under the same terrain test as checkForCombos. Update calls
        /// removeCombos afterwards to clear the marked cells.
        /// </summary>
        public virtual bool removeColor(int col)
        {
            int total = 0;
            int au = 0;
            int hu = 0;
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    if (playfield[i, j] == col)
                    {
                        confirmedPosition[i, j] = true;
                        au += i;
                        hu += j;
                        total++;
                    }
                }
            }
            au /= total;
            hu /= total;
            Score.levelScore += total * total * 10;
            // Colour codes at or beyond the break-point table's length spawn nothing, though they
            // still score and clear.
            if (col < COLORS.COLOR_BREAK_POINT.Length)
                if (total >= COLORS.COLOR_BREAK_POINT[col] + Score.difficulty)
                {
                    // The walk animation is checked here, and loadUnit fills walk and attack
                    // together.
                    if (a_hwalk[col % a_hattack.Count<Animation>()] == null)
                        loadUnit(col % a_hattack.Count<Animation>());

                    if (ActorManager.getLaneTerrain(spawnPoint.Y) == LANE_TYPE.BOTH ||
                                STATS.UNIT_TERRAIN[col] == ActorManager.getLaneTerrain(spawnPoint.Y) || STATS.UNIT_TERRAIN[col] == LANE_TYPE.BOTH)
                        ActorManager.addUnit(col % a_hattack.Count<Animation>(), spawnPoint, a_hwalk[col % a_hattack.Count<Animation>()], a_hattack[col % a_hattack.Count<Animation>()], total - COLORS.COLOR_BREAK_POINT[col]);
                    else
                    {
                        ScreenManager.addRumble((PlayerIndex)ControllingPlayer, 500, 1f, 0f);
                        ActorManager.showMessage("That caveman does not go there", 3000, Color.Red, new Vector2(640, 360));
                    }
                }

            // The tally counts the flash as one spawn of col whether or not a unit was placed.
            if (!PLAY_AS_DINOS)
                Score.humanSpawn[col % a_hattack.Count<Animation>()]++;
            return true;
        }

        /// <summary>
        /// Flash effect on the right board. It scores only in the dino campaign and uses the dino
        /// break points without a table-length check. When the terrain does not fit, it rumbles
        /// whichever controller drives the right board: the first in the dino campaign, otherwise
        /// the second.
        /// </summary>
        public virtual bool removeColorP2(int col)
        {
            int total = 0;
            int au = 0;
            int hu = 0;
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    if (P2playfield[i, j] == col)
                    {
                        P2confirmedPosition[i, j] = true;
                        au += i;
                        hu += j;
                        total++;
                    }
                }
            }
            au /= total;
            hu /= total;
            if(PLAY_AS_DINOS)
                Score.levelScore += total * total * 10;

            if (total >= COLORS.DINO_COLOR_BREAK_POINT[col] + Score.difficulty)
            {
                if (a_dattack[col % a_dattack.Count<Animation>()] == null)
                    loadDino(col % a_hattack.Count<Animation>());

                if (STATS.DINO_TERRAIN[col] == LANE_TYPE.BOTH ||
                                STATS.DINO_TERRAIN[col] == ActorManager.getDinoLaneTerrain(P2spawnPoint.Y))
                    ActorManager.addDino(col % a_hattack.Count<Animation>(), P2spawnPoint, a_dwalk[col % a_dattack.Count<Animation>()], a_dattack[col % a_dattack.Count<Animation>()], total - COLORS.DINO_COLOR_BREAK_POINT[col]);

                else
                {
                    ScreenManager.addRumble((PlayerIndex)(PLAY_AS_DINOS ? ControllingPlayer : secondPlayer), 500, 1f, 0f);
                    ActorManager.showMessage("That dino does not go there", 3000, Color.Red, new Vector2(640, 360));
                }
            }
            if (PLAY_AS_DINOS)
            Score.humanSpawn[col % a_hattack.Count<Animation>()]++;
            return true;
        }

        /// <summary>
        /// Returns -1 for a loss, 1 for a win, or 0 to keep playing. Tests run in order and the
        /// first one that matches decides. A stone in the left board's top row (row 11) loses
        /// first, even in VS. Player life at 0 wins in the dino campaign and loses otherwise. Timed
        /// types 9 and 10 lose when time reaches 0. In VS a full right board wins, while in the
        /// dino campaign it loses. Dino life at 0 wins for humans and loses for dinos.
        /// </summary>
        public int checkWinLooseCondition()
        {
            for (int i = 0; i < 6; i++)
                if (playfield[i, 11] != -1)
                    return -1;

            // In the dino campaign Score.playerLife is the human side's life, which the player's
            // dinos wear down, so emptying it is a win.
            if (Score.playerLife <= 0)
                if (PLAY_AS_DINOS)
                    return 1;
                else
                    return -1;

            if(currentLevelType==9||currentLevelType==10)
                if (Score.time <= 0)
                    return -1;

            if (VS)
                for (int i = 0; i < 6; i++)
                    if (P2playfield[i, 11] != -1)
                        return 1;

            if (PLAY_AS_DINOS)
                for (int i = 0; i < 6; i++)
                    if (P2playfield[i, 11] != -1)
                        return -1;

            if (!PLAY_AS_DINOS && Score.dinoLife <= 0)
                return 1;

            if (PLAY_AS_DINOS && Score.dinoLife <= 0)
                return -1;

            return 0;
        }

        /// <summary>
        /// Clears every confirmed cell on the left board and lifts stones so they fall again. Each
        /// call is one cascade step: cascades rises, the best chain so far is recorded, a chain of
        /// 2 or more shows "Cascade of n", and 3 or more unlocks achievement 3 once. Louder sounds
        /// are added at 3, 4 and 5.
        /// </summary>
        public void removeCombos()
        {
            cascades++;
            if (cascades > Score.maxCascades)
                Score.maxCascades = cascades;

            if (cascades > 1)
            {
                ActorManager.messages.Add(new TempMessage("Cascade of " + cascades, 3000));
                MusicManager.Play("SFX_casc");
            }
            if (cascades > 2)
            {
                if (Score.Achievement[3] == false)
                {
                    Score.Achievement[3] = true;
                    Game1.screenManager.unlockedThings.Add(new newAchievementScreen(3));
                }
                MusicManager.Play("SFX_casc_3");
            }
            if (cascades > 3)
            {
                MusicManager.Play("SFX_casc_4");
            }
            if (cascades > 4)
            {
                MusicManager.Play("SFX_casc_5");
            }
            // The scan goes column by column, each from the bottom row up. combo is not reset
            // between columns, so after the first cleared cell every stone visited later is
            // lifted, whether higher in that column or anywhere in a later column. A lifted stone
            // becomes a falling Puyo and its cell is emptied, so it lands again through Update.
            bool combo = false;
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    if (confirmedPosition[i, j])
                    {
                        // Bursts 3 particles at the cell's centre: column i gives x = 50i + 25 and
                        // row j gives y = (12 - j) * 50 - 25, plus the board offset. Codes beyond
                        // the colour list burst in white.
                        if (playfield[i, j] != -1)
                            explosion(new Vector2(50 * i + 25, (12 - j) * 50 - 25) + puyoOffset, 1, 3, playfield[i, j] < COLORS.COLORLIST.Length ? COLORS.COLORLIST[playfield[i, j]] : Color.White);
                        playfield[i, j] = -1;
                        combo = true;
                    }
                    else if (combo && playfield[i, j] != -1)
                    {
                        // A lifted stone starts at its cell's pixel position, (i * 50, (11 - j) *
                        // 50), and takes its saved frame minus one.
                        puyoList.Add(new Puyo(false, playfield[i, j], new Vector2(i * 50, (11 - j) * 50), a_ficha, false,lastFrame[i, j]-1));
                        playfield[i, j] = -1;
                    }
                }
            }
            combo = false;

            // A short, light rumble marks each clear when a controller is set.
            if (ControllingPlayer != null)
                ScreenManager.addRumble((PlayerIndex)ControllingPlayer, 50, 0.2f, 1f);
        }

        /// <summary>
        /// Right-board counterpart of removeCombos. It shares Score.maxCascades and achievement 3
        /// with the left board, and rumbles the right board's controller.
        /// </summary>
        public void removeCombosP2()
        {
            P2cascades++;
            if (P2cascades > Score.maxCascades)
                Score.maxCascades = P2cascades;

            if (P2cascades > 1)
            {
                ActorManager.messages.Add(new TempMessage("Cascade of " + P2cascades, 3000));
                MusicManager.Play("SFX_casc");
            }
            if (P2cascades > 2)
            {
                if (Score.Achievement[3] == false)
                {
                    Score.Achievement[3] = true;
                    Game1.screenManager.unlockedThings.Add(new newAchievementScreen(3));
                }
                MusicManager.Play("SFX_casc_3");
            }
            if (P2cascades > 3)
                MusicManager.Play("SFX_casc_4");

            if (P2cascades > 4)
                MusicManager.Play("SFX_casc_5");

            bool combo = false;
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    if (P2confirmedPosition[i, j])
                    {
                        if (P2playfield[i, j] != -1)
                            explosion(new Vector2(50 * i + 25, (12 - j) * 50 - 25) + P2puyoOffset, 1, 3, P2playfield[i, j] < COLORS.DINO_COLORLIST.Length ? COLORS.DINO_COLORLIST[P2playfield[i, j]] : Color.White);
                        P2playfield[i, j] = -1;
                        combo = true;
                    }
                    else if (combo && P2playfield[i, j] != -1)
                    {
                        P2puyoList.Add(new Puyo(true, P2playfield[i, j], new Vector2(i * 50, (11 - j) * 50), a_ficha, false,P2lastFrame[i, j]-1));
                        P2playfield[i, j] = -1;
                    }
                }
            }
            combo = false;
            ScreenManager.addRumble((PlayerIndex)(PLAY_AS_DINOS ? ControllingPlayer : secondPlayer), 50, 0.2f, 1f);
        }

        // recursively check gems
        public int checkSurroundingGems(int x, int y, int type)
        {
            // Depth-first count of the cells connected to (x, y) that hold type or MULTI, so a
            // MULTI stone joins a group of any colour. Each neighbour is counted once, when it is
            // first marked. The start cell is not marked beforehand, so it gets counted when a
            // neighbour's recursion reaches back to it. For two same-coloured cells side by side,
            // starting at the left one counts the right (1), which counts the left (1), giving 2.
            // A lone cell gives 0, and a group of n (n of at least 2) gives n.
            int group = 0;

            // Bounds tests keep every probe inside columns 0 to 5 and rows 0 to 11.
            if (x > 0)
                if (!checkedPosition[x - 1, y])
                    if (playfield[x - 1, y] == type || playfield[x - 1, y] == COLORS.MULTI)
                    {
                        group++;
                        checkedPosition[x - 1, y] = true;
                        group += checkSurroundingGems(x - 1, y, type);
                    }
            if (x < 5)
                if (!checkedPosition[x + 1, y])
                    if (playfield[x + 1, y] == type || playfield[x + 1, y] == COLORS.MULTI)
                    {
                        group++;
                        checkedPosition[x + 1, y] = true;
                        group += checkSurroundingGems(x + 1, y, type);
                    }
            if (y > 0)
                if (!checkedPosition[x, y - 1])
                    if (playfield[x, y - 1] == type || playfield[x, y - 1] == COLORS.MULTI)
                    {
                        group++;
                        checkedPosition[x, y - 1] = true;
                        group += checkSurroundingGems(x, y - 1, type);
                    }
            if (y < 11)
                if (!checkedPosition[x, y + 1])
                    if (playfield[x, y + 1] == type || playfield[x, y + 1] == COLORS.MULTI)
                    {
                        group++;
                        checkedPosition[x, y + 1] = true;
                        group += checkSurroundingGems(x, y + 1, type);
                    }

            return group;
        }

        // recursively check gems
        public int checkSurroundingGemsP2(int x, int y, int type)
        {
            // Right-board version of the same flood fill, using P2checkedPosition and P2playfield.
            int group = 0;

            if (x > 0)
                if (!P2checkedPosition[x - 1, y])
                    if (P2playfield[x - 1, y] == type || P2playfield[x - 1, y] == COLORS.MULTI)
                    {
                        group++;
                        P2checkedPosition[x - 1, y] = true;
                        group += checkSurroundingGemsP2(x - 1, y, type);
                    }
            if (x < 5)
                if (!P2checkedPosition[x + 1, y])
                    if (P2playfield[x + 1, y] == type || P2playfield[x + 1, y] == COLORS.MULTI)
                    {
                        group++;
                        P2checkedPosition[x + 1, y] = true;
                        group += checkSurroundingGemsP2(x + 1, y, type);
                    }
            if (y > 0)
                if (!P2checkedPosition[x, y - 1])
                    if (P2playfield[x, y - 1] == type || P2playfield[x, y - 1] == COLORS.MULTI)
                    {
                        group++;
                        P2checkedPosition[x, y - 1] = true;
                        group += checkSurroundingGemsP2(x, y - 1, type);
                    }
            if (y < 11)
                if (!P2checkedPosition[x, y + 1])
                    if (P2playfield[x, y + 1] == type || P2playfield[x, y + 1] == COLORS.MULTI)
                    {
                        group++;
                        P2checkedPosition[x, y + 1] = true;
                        group += checkSurroundingGemsP2(x, y + 1, type);
                    }

            return group;
        }

        /// <summary>
        /// Sends amount particles out from position in random directions at speed force, each
        /// tinted color and starting on a random frame of a_rockAnim. An idle pool entry is reused
        /// when one exists. When none is idle, the pool gains a new Particle and the whole call is
        /// repeated.
        /// </summary>
        private void explosion(Vector2 position, float force, int amount, Color color)
        {
            bool done = true;
            for (int i = 0; i < amount; i++)
            {
                foreach (Particle p in rockPieces)
                {
                    if (p.IsIdle)
                    {
                        p.Position = position;
                        // The unit X vector is rotated by a random angle to give the direction,
                        // and force then sets its length.
                        Matrix m = Matrix.CreateRotationZ((float)(Game1.NextRandom() * Math.PI * 2 - Math.PI));
                        p.velocity = Vector2.Transform(Vector2.UnitX, m);
                        p.velocity *= force;
                        p.Frame = Game1.NextRandom(a_rockAnim.count);
                        done = false;
                        p.Anim = a_rockAnim;
                        p.color = color;
                        p.IsIdle = false;
                        break;
                    }
                }
                if (done)
                {
                    rockPieces.Add(new Particle());
                    explosion(position, force, amount, color);
                }
            }
        }

        /// <summary>
        /// Deals the preview colours into the live pair, then draws a new preview from humansToUse.
        /// LoadContent calls this once before play so the first dealt pair is a real one.
        /// </summary>
        public void chooseNextBalls()
        {
            pair.Reset(nextPairLeft, nextPairRight);
            nextPairLeft = humansToUse[Game1.NextRandom(humansToUse.Count)];
            nextPairRight = humansToUse[Game1.NextRandom(humansToUse.Count)];
            // Each preview half may become a special stone when unlocked: k of 0 to 1 gives FLASH,
            // 2 to 4 MULTI, and 5 BOMB. A locked special lets a low k fall through to the next
            // test, so with FLASH locked and MULTI unlocked, k 0 gives MULTI.
            int k = Game1.NextRandom(200);
            if (k <= 1 && Score.unlockedGems[1])
                nextPairLeft = COLORS.FLASH;
            else if (k <= 4 && Score.unlockedGems[0])
                nextPairLeft = COLORS.MULTI;
            else if (k <= 5 && Score.unlockedGems[2])
                nextPairLeft = COLORS.BOMB;

            k = Game1.NextRandom(200);
            if (k <= 1 && Score.unlockedGems[1])
                nextPairRight = COLORS.FLASH;
            else if (k <= 4 && Score.unlockedGems[0])
                nextPairRight = COLORS.MULTI;
            else if (k <= 5 && Score.unlockedGems[2])
                nextPairRight = COLORS.BOMB;
        }

        /// <summary>
        /// Right-board version of chooseNextBalls, drawing from dinosToUse with the same
        /// special-stone odds.
        /// </summary>
        public void chooseNextBallsP2()
        {
            P2pair.Reset(P2nextPairLeft, P2nextPairRight);
            P2nextPairLeft = dinosToUse[Game1.NextRandom(dinosToUse.Count)];
            P2nextPairRight = dinosToUse[Game1.NextRandom(dinosToUse.Count)];
            int k = Game1.NextRandom(200);
            if (k <= 1 && Score.unlockedGems[1])
                P2nextPairLeft = COLORS.FLASH;
            else if (k <= 4 && Score.unlockedGems[0])
                P2nextPairLeft = COLORS.MULTI;
            else if(k<=5&&Score.unlockedGems[2])
                P2nextPairLeft = COLORS.BOMB;

            k = Game1.NextRandom(200);
            if (k <= 1 && Score.unlockedGems[1])
                P2nextPairRight = COLORS.FLASH;
            else if (k <= 4 && Score.unlockedGems[0])
                P2nextPairRight = COLORS.MULTI;
            else if(k<=5&&Score.unlockedGems[2])
                P2nextPairRight = COLORS.BOMB;
        }

        /// <summary>
        /// Resets the battlefield and the left board. Actors, emitters, carcasses and rock pieces
        /// are set idle rather than removed, so their pools keep their entries. Falling stones are
        /// dropped, the left grid is emptied, the pair is reset, the sky fade is stopped, and the
        /// board is set to deal a new pair.
        /// </summary>
        public void clearAll()
        {
            foreach (Actor a in ActorManager.enemies)
                a.IsIdle = true;

            foreach (Actor a in ActorManager.units)
                a.IsIdle = true;

            foreach (Actor a in ActorManager.particles)
                a.IsIdle = true;

            foreach (Actor e in ActorManager.emiters)
                e.IsIdle = true;

            foreach (Actor c in ActorManager.carcases)
                c.IsIdle = true;

            foreach (Actor p in rockPieces)
                p.IsIdle = true;

            puyoList.Clear();
            foreach (Actor p in puyosToRemove)
                p.IsIdle = true;

            // speedMod restarts at 0, which resets both the drop speed bonus and the spawn
            // acceleration.
            speedMod = 0;

            for (int i = 0; i < 6; i++)
                for (int j = 0; j < 12; j++)
                    playfield[i, j] = -1;

            pair.reset();
            dark_factor = 255;
            skyState = 0;
            boardState = BOARD.STATE_READY_FOR_NEW_PAIR;
        }

        /// <summary>
        /// Runs once per frame. Water waves, particles, m_timer and board shake advance in both
        /// phases. Before loading ends, only the egg animation moves. After that it handles clouds,
        /// hit marks and actors, units leaving the field, stone animation, the sky fade, win or
        /// loss, the clock and spawns, and then each active board's state machine and landings.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            animTimer += gameTime.ElapsedGameTime.Milliseconds;
            waterTimer += gameTime.ElapsedGameTime.Milliseconds;
            // Steps the wave frame every a_waterWaves.speed ms and wraps it to 0. On level types
            // that never load waves, a_waterWaves stays null and this is skipped.
            if (a_waterWaves != null)
                if (waterTimer > a_waterWaves.speed)
                {
                    waterTimer = 0;
                    waterFrame += 1;
                    if (waterFrame >= a_waterWaves.count)
                        waterFrame = 0;
                }

            // Only level types 4 and 9 run the waterfall emitter.
            if (waterfall != null)
                if (currentLevelType == 4 || currentLevelType == 9)
                    waterfall.update(gameTime.ElapsedGameTime.Milliseconds);

            foreach (Particle p in ActorManager.backParticles)
                p.update(gameTime.ElapsedGameTime.Milliseconds);
            foreach (Particle p in ActorManager.frontParticles)
                p.update(gameTime.ElapsedGameTime.Milliseconds);
            foreach (Particle p in rockPieces)
                if (!p.IsIdle)
                    p.update(gameTime.ElapsedGameTime.Milliseconds);

            m_timer += gameTime.ElapsedGameTime.Milliseconds / 10;

            // Board shake runs even during loading, so a shake started by a previous event still
            // winds down.
            Board.update(gameTime.ElapsedGameTime.Milliseconds);
            P2Board.update(gameTime.ElapsedGameTime.Milliseconds);
            if (doneLoading)
            {
                foreach (var s in clouds)
                    s.update(gameTime.ElapsedGameTime.Milliseconds);

                // On timed types 9 and 10 the music pitch is raised every frame once less than 10
                // seconds remain.
                if (LevelManager.level[Score.level] == 9 || LevelManager.level[Score.level] == 10)
                    if (Score.time < 10000)
                        MusicManager.raisePitch();

                foreach (var h in hitsMarks)
                    if (!h.IsIdle)
                        h.update(gameTime.ElapsedGameTime.Milliseconds);

                ActorManager.updateActors(gameTime.ElapsedGameTime.Milliseconds);
                foreach (Dino d in ActorManager.enemies)
                {
                    if (!d.IsIdle)
                    {
                        // In the dino campaign, a dino that leaves past the left edge by half its
                        // frame width goes idle and takes its damage from Score.playerLife. In the
                        // human campaign, a dino reaching x 350 does the same damage and also
                        // rumbles the controller and shakes the left board.
                        if (PLAY_AS_DINOS)
                        {
                            if (d.Position.X < -d.Anim.getModuleWidth() / 2)
                            {
                                d.IsIdle = true;
                                Score.playerLife -= d.damage;
                            }
                        }
                        else
                            if (d.Position.X < 350)
                            {
                                d.IsIdle = true;
                                Score.playerLife -= d.damage;
                                if (ControllingPlayer != null)
                                {
                                    ScreenManager.addRumble((PlayerIndex)ControllingPlayer, 200, 1f, 0f);
                                    Board.startShake(1000, 5);
                                }
                            }

                        // On level types 6 and 2, a dino that is walking (not attacking, state 0)
                        // and not of type 12, 7, 5, 10, 16, 19 or 18 gets its velocity added once
                        // more here.
                        if (currentLevelType == 6 || currentLevelType == 2)
                        {
                            if (!d.attacking && d.state == 0 && d.type != 12 && d.type != 7 && d.type != 5 && d.type != 10 && d.type != 16 && d.type != 19 && d.type != 18)
                                d.Position += d.velocity;
                        }
                    }
                }

                foreach (Human u in ActorManager.units)
                {
                    if (!u.IsIdle)
                    {
                        // A unit past the right edge leaves the field. The edge is 800 in the dino
                        // campaign and VS and 1280 otherwise, plus the unit's frame width. It
                        // costs Score.dinoLife unless it is type 17 or 11, and in the dino
                        // campaign or VS it also rumbles the right board's controller and shakes
                        // that board.
                        if (u.Position.X > (PLAY_AS_DINOS || VS ? 800 : 1280) + u.Anim.getModuleWidth())
                        {
                            if (u.type != 17 && u.type != 11)
                                Score.dinoLife -= u.damage;
                            if (PLAY_AS_DINOS)
                            {
                                ScreenManager.addRumble((PlayerIndex)ControllingPlayer, 200, 1f, 0f);
                                P2Board.startShake(1000, 5);
                            }
                            if (VS)
                            {
                                ScreenManager.addRumble((PlayerIndex)secondPlayer, 200, 1f, 0f);
                                P2Board.startShake(1000, 5);
                            }

                            u.IsIdle = true;
                        }
                    }

                    // On level types 6 and 2, walking humans not of type 9, 22, 20, 5, 19, 12 or
                    // 15 get their velocity added once more, the same extra move dinos get above.
                    if (currentLevelType == 6 || currentLevelType == 2)
                    {
                        if (!u.attacking && u.state == 0 && u.type != 9 && u.type != 22 && u.type != 20 && u.type != 5 && u.type != 19 && u.type != 12 && u.type != 15)
                            u.Position += u.velocity;
                    }
                }

                if (a_bomb != null)
                    if (animTimer > a_bomb.speed)
                    {
                        // animTimer is zeroed only here, so stone animation speed follows
                        // a_bomb.speed.
                        puyoFrame++;
                        animTimer = 0;
                    }
                if (a_bomb != null && a_ficha != null)
                    if (puyoFrame >= a_bomb.count * a_ficha.count)
                        puyoFrame = 0;

                // A fade from 255 drops by 2 per frame and first goes below 50 after 103 frames,
                // at 49. It then rises by 2 and reaches 255 after another 103 frames, where it
                // stops.
                switch (skyState)
                {
                    case -1:
                        dark_factor -= 2;
                        if (dark_factor < 50)
                            skyState = 1;

                        break;
                    case 1:
                        dark_factor += 2;
                        if (dark_factor >= 255)
                            skyState = 0;

                        break;
                }

                if (dark_factor > 255)
                    dark_factor = 255;

                // The check runs every frame, and any non-zero result exits this screen in the
                // same frame.
                int winLoose = checkWinLooseCondition();
                switch (winLoose)
                {
                    case -1 :
                        //loose
                        if (VS)
                        {
                            // In VS, a loss for the left board opens the VS debriefing with a
                            // false result, owned by the second player.
                            ScreenManager.AddScreen(new VsDebriefingScreen(false, (PlayerIndex)ControllingPlayer, secondPlayer), secondPlayer);
                        }
                        else if (PLAY_AS_DINOS)
                            ScreenManager.AddScreen(new dinoDebriefingScreen(false), ControllingPlayer);
                        else
                            ScreenManager.AddScreen(new debriefingScreen(false), ControllingPlayer);

                        ExitScreen();
                        ActorManager.clearAll();
                        break;
                    case 1:
                        //win
                        if (VS)
                        {
                            ScreenManager.AddScreen(new VsDebriefingScreen(true, (PlayerIndex)ControllingPlayer, secondPlayer), ControllingPlayer);
                        }
                        else
                        {
                            // Real levels 29 and 59 end a campaign and open the congratulation
                            // screen instead of a debriefing. Winning level 29 also drops the
                            // unlocked types to 4, switches to the dino campaign, and unlocks
                            // achievement 4 once.
                            if (Score.getRealLevel() != 29 && Score.getRealLevel() != 59)
                                if (PLAY_AS_DINOS)
                                    ScreenManager.AddScreen(new dinoDebriefingScreen(true), ControllingPlayer);
                                else
                                    ScreenManager.AddScreen(new debriefingScreen(true), ControllingPlayer);
                            else
                            {
                                if (Score.getRealLevel() == 29)
                                {
                                    Score.maxColors = 4;
                                    PLAY_AS_DINOS = true;
                                    if (Score.Achievement[4] == false)
                                    {
                                        Score.Achievement[4] = true;
                                        Game1.screenManager.unlockedThings.Add(new newAchievementScreen(4));
                                    }
                                }
                                ScreenManager.AddScreen(new congratulationScreen(), ControllingPlayer);
                            }

                            // Winning an odd real level other than 29 unlocks one more type while
                            // the count is below the number of human descriptions. maxColors
                            // rises, the new type's human and dino sprites load, and the matching
                            // unlock screen is queued. For example, winning level 3 with maxColors
                            // 5 unlocks type 5.
                            if (Score.getRealLevel() % 2 == 1 &&
                                Score.maxColors < TEXT.HUMAN_DESCRIP.Length &&
                                Score.getRealLevel() != 29)
                            {
                                Score.maxColors++;
                                loadUnit(Score.maxColors - 1);
                                loadDino(Score.maxColors - 1);
                                if (PLAY_AS_DINOS)
                                    ScreenManager.unlockedThings.Add(new newDinoScreen(Score.maxColors - 1));
                                else
                                    ScreenManager.unlockedThings.Add(new newUnitScreen(Score.maxColors - 1));
                            }

                            // Levels 7, 14 and 21 unlock the special stones. chooseNextBalls reads
                            // unlockedGems[0] for MULTI, [1] for FLASH and [2] for BOMB.
                            if (Score.getRealLevel() == 7)
                            {
                                Score.unlockedGems[0] = true;
                                ScreenManager.unlockedThings.Add(new newGemScreen(this, 0));
                            }
                            if (Score.getRealLevel() == 14)
                            {
                                Score.unlockedGems[1] = true;
                                ScreenManager.unlockedThings.Add(new newGemScreen(this, 1));
                            }
                            if (Score.getRealLevel() == 21)
                            {
                                Score.unlockedGems[2] = true;
                                ScreenManager.unlockedThings.Add(new newGemScreen(this, 2));
                            }
                        }
                        ExitScreen();
                        ActorManager.clearAll();
                        break;
                }

                // speedMod grows by 1 per 500 seconds of play. It raises both pairs' drop speed
                // and scales the spawn timer.
                speedMod += gameTime.ElapsedGameTime.Milliseconds / 500000f;
                // The clock counts down on timed types 9 and 10 and counts up everywhere else.
                if (LevelManager.level[Score.level] == 9 || LevelManager.level[Score.level] == 10)
                    Score.time -= gameTime.ElapsedGameTime.Milliseconds;
                else
                    Score.time += gameTime.ElapsedGameTime.Milliseconds;


                // Timed enemy spawns: dinos arrive in the human campaign except on level types 0
                // and 1, and humans arrive in the dino campaign. VS has no timed spawns, since
                // both sides come from the boards.
                if (!VS && !PLAY_AS_DINOS && LevelManager.level[Score.getRealLevel()] != 0 && LevelManager.level[Score.getRealLevel()] != 1)
                    spawnDino(gameTime.ElapsedGameTime.Milliseconds);
                if (PLAY_AS_DINOS)
                    spawnHuman(gameTime.ElapsedGameTime.Milliseconds);

                // The left board runs in the human campaign and in VS.
                if (!PLAY_AS_DINOS || VS)
                {
                    switch (boardState)
                    {
                        case BOARD.STATE_READY_FOR_NEW_PAIR:
                            chooseNextBalls();
                            boardState = BOARD.STATE_GEMS_DROPPING;
                            break;
                        case BOARD.STATE_GEMS_DROPPING:
                            // The board leaves the dropping state only when the pair has landed
                            // and no stone in puyoList is still falling. Landed stones leave the
                            // list in the frame they land, so an empty list also means the drop is
                            // done.
                            if (pair.IsIdle)
                            {
                                foreach (Puyo p in puyoList)
                                {
                                    if (p.Landed == false)
                                    {
                                        boardState = BOARD.STATE_GEMS_DROPPING;
                                        break;
                                    }
                                    else
                                        boardState = BOARD.STATE_NEEDS_CHECK;
                                }
                                if (puyoList.Count == 0)
                                    boardState = BOARD.STATE_NEEDS_CHECK;
                            }
                            break;
                        case BOARD.STATE_NEEDS_CHECK:
                            // A combo means removeCombos has just lifted stones, so the board
                            // waits for them to fall and then checks again. That loop is what
                            // builds cascades.
                            if (!checkForCombos())
                            {
                                boardState = BOARD.STATE_READY_FOR_NEW_PAIR;
                                cascades = 0;
                            }
                            else
                                boardState = BOARD.STATE_GEMS_DROPPING;
                            break;
                    }

                    // The left pair updates every frame, even while idle.
                    pair.update(gameTime.ElapsedGameTime.Milliseconds);
                    if (pair.IsIdle == false)
                    {
                        // The pair stops when either stone passes the top of its column. For a
                        // column of height h the limit is y > 50 * (11 - h): 550 on an empty
                        // column and 450 with one stone. The +1 moves a position just under a
                        // multiple of 50 into the next column before dividing.
                        if (pair.Position.Y > 50 * (11 - getHeightofColum((int)(pair.Position.X / 50f))) ||
                            pair.Position.Y + pair.rightOffset.Y > 50 * (11 - getHeightofColum((int)((pair.Position.X + pair.rightOffset.X + 1) / 50))))
                        {
                            pair.IsIdle = true;
                            // Both halves become independent falling stones on the animation frame
                            // shared at that moment, so a half over a lower column keeps dropping
                            // on its own.
                            puyoList.Add(new Puyo(false, pair.Left, pair.Position, a_ficha, true,puyoFrame % a_ficha.count));
                            puyoList.Add(new Puyo(false, pair.Right, pair.Position + pair.rightOffset, a_ficha, true, puyoFrame % a_ficha.count));
                        }
                    }

                    bool combo = false;
                    foreach (Puyo p in puyoList)
                    {
                        p.update(gameTime.ElapsedGameTime.Milliseconds);
                        if (p.Landed == false)
                        {
                            // A stone lands when it passes the floor (y over 550) or the top of
                            // its column. Its cell is column x / 50 and row 11 - y / 50, so y 553
                            // gives row 0.
                            if (p.Position.Y > 550 || p.Position.Y > 50 * (11 - getHeightofColum((int)(p.Position.X / 50f))))
                            {
                                int i = ((int)p.Position.X / 50);
                                int j = 11 - ((int)p.Position.Y / 50);
                                p.Landed = true;
                                MusicManager.Play("SFX_land");
                                // FLASH clears every stone of the colour directly beneath it and
                                // does nothing on the floor row. BOMB marks its 3 by 3 area.
                                // Neither is stored in the grid, while any other code is written
                                // into the cell along with its current frame.
                                switch (p.color_type)
                                {
                                    case COLORS.FLASH:
                                        MusicManager.Play("SFX_flash");
                                        if (j > 0)
                                        {
                                            removeColor(playfield[i, j - 1]);
                                            combo = true;
                                        }
                                        break;
                                    case COLORS.BOMB:
                                        bombExplode(i, j);
                                        MusicManager.Play("SFX_expl");
                                        combo = true;
                                        break;
                                    default:
                                        playfield[i, j] = p.color_type;
                                        lastFrame[i,j]=p.Frame % a_ficha.count;
                                        break;
                                }
                                puyosToRemove.Add(p);
                            }
                        }
                    }
                    // A single removeCombos call covers every special stone that landed this
                    // frame.
                    if (combo)
                        removeCombos();

                    combo = false;
                    // Landed stones are removed only after the loop, since puyoList cannot change
                    // while it is enumerated.
                    foreach (Puyo p in puyosToRemove)
                        puyoList.Remove(p);
                    puyosToRemove.Clear();
                }

                // The right board runs in VS and in the dino campaign.
                if (VS || PLAY_AS_DINOS)
                {
                    switch (P2boardState)
                    {
                        case BOARD.STATE_READY_FOR_NEW_PAIR:
                            chooseNextBallsP2();
                            P2boardState = BOARD.STATE_GEMS_DROPPING;
                            break;
                        case BOARD.STATE_GEMS_DROPPING:
                            if (P2pair.IsIdle)
                            {
                                foreach (Puyo p in P2puyoList)
                                {
                                    if (p.Landed == false)
                                    {
                                        P2boardState = BOARD.STATE_GEMS_DROPPING;
                                        break;
                                    }
                                    else
                                        P2boardState = BOARD.STATE_NEEDS_CHECK;
                                }
                                if (P2puyoList.Count == 0)
                                    P2boardState = BOARD.STATE_NEEDS_CHECK;
                            }
                            break;
                        case BOARD.STATE_NEEDS_CHECK:
                            if (!checkForCombosP2())
                            {
                                P2boardState = BOARD.STATE_READY_FOR_NEW_PAIR;
                                P2cascades = 0;
                            }
                            else
                                P2boardState = BOARD.STATE_GEMS_DROPPING;
                            break;
                    }

                    // Unlike the left pair, the right pair is updated only while it is active.
                    if (P2pair.IsIdle == false)
                    {
                        P2pair.update(gameTime.ElapsedGameTime.Milliseconds);
                        if (P2pair.Position.Y > 50 * (11 - getHeightofColumP2((int)(P2pair.Position.X / 50f))) ||
                            P2pair.Position.Y + P2pair.rightOffset.Y > 50 * (11 - getHeightofColumP2((int)((P2pair.Position.X + P2pair.rightOffset.X + 1) / 50))))
                        {
                            P2pair.IsIdle = true;
                            P2puyoList.Add(new Puyo(true,P2pair.Left, P2pair.Position, a_ficha, true,puyoFrame % a_ficha.count));
                            P2puyoList.Add(new Puyo(true,P2pair.Right, P2pair.Position + P2pair.rightOffset, a_ficha, true,puyoFrame % a_ficha.count));
                        }
                    }

                    bool combo = false;
                    foreach (Puyo p in P2puyoList)
                    {
                        p.update(gameTime.ElapsedGameTime.Milliseconds);
                        if (p.Landed == false)
                        {
                            if (p.Position.Y > 550 || p.Position.Y > 50 * (11 - getHeightofColumP2((int)(p.Position.X / 50f))))
                            {
                                int i = ((int)p.Position.X / 50);
                                int j = 11 - ((int)p.Position.Y / 50);
                                p.Landed = true;
                                MusicManager.Play("SFX_land");
                                switch (p.color_type)
                                {
                                    // On the right board, a flash landing on the floor row bursts
                                    // particles upward instead of clearing a colour.
                                    case COLORS.FLASH:
                                        MusicManager.Play("SFX_flash");
                                        if (j > 0)
                                        {
                                            removeColorP2(P2playfield[i, j - 1]);
                                            combo = true;
                                        }
                                        else
                                            ActorManager.explosion(p.Position, -Vector2.UnitY * 10, 5);
                                        break;
                                    case COLORS.BOMB:
                                        bombExplodeP2(i, j);
                                        MusicManager.Play("SFX_expl");
                                        combo = true;
                                        break;
                                    default:
                                        P2playfield[i, j] = p.color_type;
                                        P2lastFrame[i, j] = p.Frame % a_ficha.count;
                                        break;
                                }
                                P2puyosToRemove.Add(p);
                            }
                        }

                    }
                    if (combo)
                        removeCombosP2();

                    combo = false;
                    foreach (Puyo p in P2puyosToRemove)
                        P2puyoList.Remove(p);
                    P2puyosToRemove.Clear();
                }

                // The base update runs only after loading has finished.
                base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            }
            else
            {
                // While loading, loadFrame loops over frames 0 to 16 until the worker thread
                // finishes. After that it runs on to the animation's last frame, which sets
                // doneLoading and starts the game.
                rot += 0.01f;
                if (animTimer > 30)
                    loadFrame += 1;
                if (loadFrame == 17 && !finishedLoading)
                    loadFrame = 0;
                if (loadFrame == loadAnim.count - 1)
                    doneLoading = true;
            }
        }

        /// <summary>
        /// Returns the index of the lowest empty row, which is read as the column's stack height,
        /// or 12 when the column is full. A column holding stones in rows 0 and 1 returns 2.
        /// </summary>
        public int getHeightofColum(int column)
        {
            for (int i = 0; i < 12; i++)
                if (playfield[column, i] == -1)
                    return i;

            return 12;
        }

        /// <summary>
        /// Right-board version of getHeightofColum.
        /// </summary>
        public int getHeightofColumP2(int column)
        {
            for (int i = 0; i < 12; i++)
                if (P2playfield[column, i] == -1)
                    return i;

            return 12;
        }

        /// <summary>
        /// Adds the elapsed time scaled by 1 + speedMod / 10 to the spawn timer. Past 6000 ms it
        /// spawns one dino and resets the timer. At speedMod 1 the timer runs 1.1 times faster, so
        /// a spawn comes about every 5455 ms of play.
        /// </summary>
        public virtual void spawnDino(int time)
        {
            dinoSpawnTimer += (int)(time * (speedMod / 10 + 1));
            if (dinoSpawnTimer > 6000)
            {
                // Picks a type by weight among the first min(maxColors, dino type count) types.
                // With break points 3, 4 and 5, the running sums are 3, 5 and 6, and random comes
                // from NextRandom(5). A random of 0 to 2 gives type 0, 3 to 4 gives type 1, and
                // anything higher falls to the last type, which is the default below.
                int random = Game1.NextRandom(getSummedProbabilities(Math.Min(Score.maxColors, a_dattack.Count<Animation>()) - 1) - 1);
                int type = Math.Min(Score.maxColors, a_dattack.Count<Animation>()) - 1;

                for (int i = 0; i < Math.Min(Score.maxColors, a_dattack.Count<Animation>()) - 1; i++)
                {
                    if (random < getSummedProbabilities(i))
                    {
                        type = i;
                        break;
                    }
                }

                // pos is the chosen lane's y, or -1 when no lane fits the type.
                int pos = getValidDinoSpawnPoint(type, 0);

                if (type < a_dwalk.Count<Animation>())
                    if (a_dwalk[type] == null)
                        loadDino(type);

                // With no lane found, the method calls itself to draw another type. The timer is
                // still above 6000 at that point, so the retry spawns immediately.
                if (pos > 0)
                {
                    // The x position comes from getSpawnPositionX, so the new dino queues behind
                    // dinos still entering that lane.
                    ActorManager.addDino(type, new Vector2(getSpawnPositionX(pos), pos), a_dwalk[type], a_dattack[type], 1);
                }
                else
                    spawnDino(time);

                dinoSpawnTimer = 0;
            }
        }

        /// <summary>
        /// Dino-campaign counterpart of spawnDino, using the same timer and weighting but with the
        /// human break points. Humans enter at x 0 in a lane their terrain allows. The type cap
        /// uses a_dattack's length here too.
        /// </summary>
        public virtual void spawnHuman(int time)
        {
            dinoSpawnTimer += (int)(time * (speedMod / 10 + 1));
            if (dinoSpawnTimer > 6000)
            {
                int random = Game1.NextRandom(getSummedHumanProbabilities(Math.Min(Score.maxColors, a_dattack.Count<Animation>()) - 1) - 1);
                int type = Math.Min(Score.maxColors, a_dattack.Count<Animation>()) - 1;

                for (int i = 0; i < Math.Min(Score.maxColors, a_dattack.Count<Animation>()) - 1; i++)
                {
                    if (random < getSummedHumanProbabilities(i))
                    {
                        type = i;
                        break;
                    }
                }

                int pos = getValidHumanSpawnPoint(type, 0);

                if (type < a_hwalk.Count<Animation>())
                    if (a_hwalk[type] == null)
                        loadUnit(type);

                if (pos > 0)
                    ActorManager.addUnit(type, new Vector2(0, pos), a_hwalk[type], a_hattack[type], 1);
                else
                    spawnHuman(time);

                dinoSpawnTimer = 0;
            }
        }

        /// <summary>
        /// Starts at 1280 plus half the board width and moves right past any active dino within 10
        /// pixels of lane Y, up to that dino's right edge. With a 400-pixel board the start is
        /// 1480, and a dino at x 1500 with a 100-pixel frame moves it to 1550.
        /// </summary>
        protected int getSpawnPositionX(int Y)
        {
            int min = 1280 + board.Width / 2;
            foreach (Dino d in ActorManager.enemies)
                if (!d.IsIdle && Math.Abs(d.Position.Y - Y) < 10)
                    if (d.Position.X + d.Anim.getModuleWidth() / 2 > min)
                        min = (int)d.Position.X + d.Anim.getModuleWidth() / 2;
            return min;
        }

        /// <summary>
        /// Tries random lanes at y = 660 - 90 * NextRandom(5), such as 660, 570 or 480. It accepts
        /// a lane whose terrain matches the dino's, or any lane when the dino goes on both. After
        /// 11 tries (iterations 0 to 10) it returns -1.
        /// </summary>
        public int getValidDinoSpawnPoint(int dinoType, int iterations)
        {
            if (iterations > 10)
                return -1;

            int dinoLane = 660 - 90 * Game1.NextRandom(5);

            if (ActorManager.getLaneTerrain(dinoLane) == STATS.DINO_TERRAIN[dinoType] || STATS.DINO_TERRAIN[dinoType] == LANE_TYPE.BOTH)
                return dinoLane;

            return getValidDinoSpawnPoint(dinoType, iterations + 1);
        }

        /// <summary>
        /// Same search for humans. A lane that allows both terrains is also accepted for any type
        /// except 16 and 11.
        /// </summary>
        public int getValidHumanSpawnPoint(int humanType, int iterations)
        {
            if (iterations > 10)
                return -1;

            int humanLane = 660 - 90 * Game1.NextRandom(5);

            if (ActorManager.getLaneTerrain(humanLane) == STATS.UNIT_TERRAIN[humanType] || STATS.UNIT_TERRAIN[humanType] == LANE_TYPE.BOTH ||
                (ActorManager.getLaneTerrain(humanLane) == LANE_TYPE.BOTH && humanType != 16 && humanType != 11))
                return humanLane;

            return getValidHumanSpawnPoint(humanType, iterations + 1);
        }

        /// <summary>
        /// Running sum of spawn weights for dino types 0 to maxDino, each weighted 6 minus its
        /// break point, so types that break with fewer stones come up more often. Break points 3
        /// and 4 give 3 + 2 = 5 for maxDino 1.
        /// </summary>
        public int getSummedProbabilities(int maxDino)
        {
            int val = 0;
            for (int i = 0; i <= maxDino; i++)
                val += 6 - COLORS.DINO_COLOR_BREAK_POINT[i];

            return val;
        }

        /// <summary>
        /// Human version of the weight sum, using COLORS.COLOR_BREAK_POINT.
        /// </summary>
        public int getSummedHumanProbabilities(int MaxHuman)
        {
            int val = 0;
            for (int i = 0; i <= MaxHuman; i++)
                val += 6 - COLORS.COLOR_BREAK_POINT[i];

            return val;
        }

        /// <summary>
        /// Ignored until loading ends. The first controller drives the left board in the human
        /// campaign and the right board in the dino campaign, and in VS the second controller
        /// drives the right board. Start opens the in-game menu, and isNewDirectionalRight up and
        /// down move the spawn lane. Left and right shift the pair one column, A or up rotates it,
        /// and holding down speeds the drop.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (doneLoading)
            {
                PlayerIndex playerIndex;
                if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out playerIndex))
                    ScreenManager.AddScreen(new IGMenuScreen(this), ControllingPlayer);

                if (VS)
                {
                    if (input.IsNewButtonPress(Buttons.Start, secondPlayer, out playerIndex))
                        ScreenManager.AddScreen(new IGMenuScreen(this), secondPlayer);
                }

                if (input.isNewDirectionalRight(DIRECTION.UP, ControllingPlayer, out playerIndex))
                {
                    if (PLAY_AS_DINOS)
                    {
                        // The spawn lane steps by 90: up stops at 300, reached from 390, and down
                        // stops at 660, reached from 570.
                        if (P2spawnPoint.Y > 360)
                            P2spawnPoint.Y -= 90;
                    }
                    else
                        if (spawnPoint.Y > 360)
                            spawnPoint.Y -= 90;
                }

                if (input.isNewDirectionalRight(DIRECTION.DOWN, ControllingPlayer, out playerIndex))
                {
                    if (PLAY_AS_DINOS)
                    {
                        if (P2spawnPoint.Y < 630)
                            P2spawnPoint.Y += 90;
                    }
                    else
                        if (spawnPoint.Y < 630)
                            spawnPoint.Y += 90;
                }

                if (input.isNewDirectional(DIRECTION.LEFT, ControllingPlayer, out playerIndex) ||
                    input.IsRepeatingDirectional(DIRECTION.LEFT, ControllingPlayer, out playerIndex))
                {
                    // A left move is allowed only while the pair is active, both stones are at x
                    // of at least 50, and the cells to the left of both stones are empty. Rows use
                    // 10 - y / 50, the lower of the two rows a stone overlaps when it sits between
                    // grid lines. At y 120 a stone spans 120 to 170, covering rows 9 and 8, and
                    // this checks row 8.
                    if (PLAY_AS_DINOS)
                    {
                        if (!P2pair.IsIdle && P2pair.Position.X >= 50 && P2pair.Position.X + P2pair.rightOffset.X >= 50 && P2playfield[(int)P2pair.Position.X / 50 - 1, 10 - (int)P2pair.Position.Y / 50] == -1)
                            if (P2playfield[(int)(P2pair.Position.X + P2pair.rightOffset.X) / 50 - 1, 10 - (int)(P2pair.Position.Y + P2pair.rightOffset.Y) / 50] == -1)
                            {
                                P2pair.Position -= new Vector2(50, 0);
                                MusicManager.Play("SFX_move_left");
                            }
                    }
                    else
                        if (!pair.IsIdle && pair.Position.X >= 50 && pair.Position.X + pair.rightOffset.X >= 50 && playfield[(int)pair.Position.X / 50 - 1, 10 - (int)pair.Position.Y / 50] == -1)
                            if (playfield[(int)(pair.Position.X + pair.rightOffset.X) / 50 - 1, 10 - (int)(pair.Position.Y + pair.rightOffset.Y) / 50] == -1)
                            {
                                pair.Position -= new Vector2(50, 0);
                                MusicManager.Play("SFX_move_left");
                            }
                }

                if (input.isNewDirectional(DIRECTION.RIGHT, ControllingPlayer, out playerIndex) ||
                   input.IsRepeatingDirectional(DIRECTION.RIGHT, ControllingPlayer, out playerIndex))
                {
                    if (PLAY_AS_DINOS)
                    {
                        // The x < 250 limit keeps both stones within columns 0 to 5 after a right
                        // move.
                        if (!P2pair.IsIdle && P2pair.Position.X < 250 && P2pair.Position.X + P2pair.rightOffset.X < 250 && P2playfield[(int)P2pair.Position.X / 50 + 1, 10 - (int)P2pair.Position.Y / 50] == -1)
                            if (P2playfield[(int)(P2pair.Position.X + P2pair.rightOffset.X) / 50 + 1, 10 - (int)(P2pair.Position.Y + P2pair.rightOffset.Y) / 50] == -1)
                            {
                                P2pair.Position += new Vector2(50, 0);
                                MusicManager.Play("SFX_move_right");
                            }
                    }
                    else
                        if (!pair.IsIdle && pair.Position.X < 250 && pair.Position.X + pair.rightOffset.X < 250 && playfield[(int)pair.Position.X / 50 + 1, 10 - (int)pair.Position.Y / 50] == -1)
                            if (playfield[(int)(pair.Position.X + pair.rightOffset.X) / 50 + 1, 10 - (int)(pair.Position.Y + pair.rightOffset.Y) / 50] == -1)
                            {
                                pair.Position += new Vector2(50, 0);
                                MusicManager.Play("SFX_move_right");
                            }
                }

                if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex) ||
                    input.isNewDirectional(DIRECTION.UP, ControllingPlayer, out playerIndex) ||
                    input.IsRepeatingDirectional(DIRECTION.UP, ControllingPlayer, out playerIndex))
                {
                    // Rotates the second stone's offset by 90 degrees around the first, so (50, 0)
                    // becomes (0, 50), then (-50, 0), then (0, -50), then back. When the swung
                    // stone's target is off the board or taken, the pair shifts one column away
                    // from it. The change is kept only if both stones' cells are empty. Any
                    // out-of-range index throws and is swallowed, leaving the pair as it was.
                    if (PLAY_AS_DINOS)
                        try
                        {
                            Vector2 pos = P2pair.Position;
                            Vector2 rO = Vector2.Transform(P2pair.rightOffset, Matrix.CreateRotationZ((float)Math.PI / 2));
                            // Float rotation leaves a tiny X such as a cosine error instead of 0,
                            // so it is snapped to 0 before being used as a column offset.
                            if (Math.Abs(rO.X) < 0.5f)
                                rO.X = 0;

                            // X is the change in the second stone's horizontal offset. A negative
                            // value means it swings left, which is the case for (50, 0) to (0, 50)
                            // and for (0, 50) to (-50, 0).
                            int X = (int)rO.X - (int)P2pair.rightOffset.X;

                            if (X < 0)
                            {
                                // Swinging left into a wall or a stone kicks the whole pair one
                                // column right before the cell test.
                                if (pos.X + rO.X < 0 || P2playfield[(int)((pos.X + rO.X) / 50), 11 - (int)((pos.Y + rO.Y) / 50)] != -1)
                                    pos.X += 50;

                                if (P2playfield[(int)(pos.X / 50), 10 - (int)(pos.Y / 50)] == -1 && P2playfield[(int)((pos.X + rO.X) / 50), 10 - (int)((pos.Y + rO.Y) / 50)] == -1)
                                {
                                    P2pair.Position = pos;
                                    P2pair.rightOffset = rO;
                                    MusicManager.Play("SFX_rotate");
                                }
                            }
                            else
                            {
                                // Swinging right past x 250 or into a stone kicks the pair one
                                // column left.
                                if (pos.X + rO.X > 250 || P2playfield[(int)((pos.X + rO.X) / 50), 11 - (int)((pos.Y + rO.Y) / 50)] != -1)
                                    pos.X -= 50;

                                if (P2playfield[(int)(pos.X / 50), 10 - (int)(pos.Y / 50)] == -1 && P2playfield[(int)((pos.X + rO.X) / 50), 10 - (int)((pos.Y + rO.Y) / 50)] == -1)
                                {
                                    P2pair.Position = pos;
                                    P2pair.rightOffset = rO;
                                    MusicManager.Play("SFX_rotate");
                                }
                            }
                        }
                        catch
                        {
                        }
                    else
                        try
                        {
                            Vector2 pos = pair.Position;
                            Vector2 rO = Vector2.Transform(pair.rightOffset, Matrix.CreateRotationZ((float)Math.PI / 2));
                            if (Math.Abs(rO.X) < 0.5f)
                                rO.X = 0;

                            int X = (int)rO.X - (int)pair.rightOffset.X;

                            if (X < 0)
                            {
                                if (pos.X + rO.X < 0 || playfield[(int)((pos.X + rO.X) / 50), 11 - (int)((pos.Y + rO.Y) / 50)] != -1)
                                    pos.X += 50;

                                if (playfield[(int)(pos.X / 50), 10 - (int)(pos.Y / 50)] == -1 && playfield[(int)((pos.X + rO.X) / 50), 10 - (int)((pos.Y + rO.Y) / 50)] == -1)
                                {
                                    pair.Position = pos;
                                    pair.rightOffset = rO;
                                    MusicManager.Play("SFX_rotate");
                                }
                            }
                            else
                            {
                                if (pos.X + rO.X > 250 || playfield[(int)((pos.X + rO.X) / 50), 11 - (int)((pos.Y + rO.Y) / 50)] != -1)
                                    pos.X -= 50;

                                if (playfield[(int)(pos.X / 50), 10 - (int)(pos.Y / 50)] == -1 && playfield[(int)((pos.X + rO.X) / 50), 10 - (int)((pos.Y + rO.Y) / 50)] == -1)
                                {
                                    pair.Position = pos;
                                    pair.rightOffset = rO;
                                    MusicManager.Play("SFX_rotate");
                                }
                            }
                        }
                        catch
                        {
                        }
                }

                // Holding down with free cells below both stones gives speed 7 + speedMod;
                // otherwise the speed is 1 + speedMod. An index error leaves the speed unchanged.
                try
                {
                    if (input.isDirectional(DIRECTION.DOWN, ControllingPlayer, out playerIndex)
                        && playfield[(int)(pair.Position.X / 50), 10 - (int)(pair.Position.Y / 50)] == -1
                        && playfield[(int)((pair.Position.X + pair.rightOffset.X) / 50), 10 - (int)((pair.Position.Y + pair.rightOffset.Y) / 50)] == -1)
                    {
                        if (PLAY_AS_DINOS)
                            P2pair.speed = 7 + speedMod;
                        else
                            pair.speed = 7 + speedMod;
                    }
                    else if (PLAY_AS_DINOS)
                        P2pair.speed = 1 + speedMod;
                    else
                        pair.speed = 1 + speedMod;
                }
                catch
                {
                }

                // The second controller's moves, rotation and drop speed apply to the right board
                // with the same rules as above.
                if (VS)
                {
                    if (input.isNewDirectionalRight(DIRECTION.UP, secondPlayer, out playerIndex))
                        if (P2spawnPoint.Y > 360)
                            P2spawnPoint.Y -= 90;

                    if (input.isNewDirectionalRight(DIRECTION.DOWN, secondPlayer, out playerIndex))
                        if (P2spawnPoint.Y < 630)
                            P2spawnPoint.Y += 90;

                    if (input.isNewDirectional(DIRECTION.LEFT, secondPlayer, out playerIndex) ||
                        input.IsRepeatingDirectional(DIRECTION.LEFT, secondPlayer, out playerIndex))
                    {
                        if (!P2pair.IsIdle && P2pair.Position.X >= 50 && P2pair.Position.X + P2pair.rightOffset.X >= 50 && P2playfield[(int)P2pair.Position.X / 50 - 1, 10 - (int)P2pair.Position.Y / 50] == -1)
                            if (P2playfield[(int)(P2pair.Position.X + P2pair.rightOffset.X) / 50 - 1, 10 - (int)(P2pair.Position.Y + P2pair.rightOffset.Y) / 50] == -1)
                            {
                                P2pair.Position -= new Vector2(50, 0);
                                MusicManager.Play("SFX_move_left");
                            }
                    }

                    if (input.isNewDirectional(DIRECTION.RIGHT, secondPlayer, out playerIndex) ||
                        input.IsRepeatingDirectional(DIRECTION.RIGHT, secondPlayer, out playerIndex))
                    {
                        if (!P2pair.IsIdle && P2pair.Position.X < 250 && P2pair.Position.X + P2pair.rightOffset.X < 250 && P2playfield[1 + (int)P2pair.Position.X / 50, 10 - (int)P2pair.Position.Y / 50] == -1)
                            if (P2playfield[(int)(P2pair.Position.X + P2pair.rightOffset.X) / 50 + 1, 10 - (int)(P2pair.Position.Y + P2pair.rightOffset.Y) / 50] == -1)
                            {
                                P2pair.Position += new Vector2(50, 0);
                                MusicManager.Play("SFX_move_right");
                            }

                    }

                    if (input.IsNewButtonPress(Buttons.A, secondPlayer, out playerIndex) ||
                        input.isNewDirectional(DIRECTION.UP, secondPlayer, out playerIndex) ||
                        input.IsRepeatingDirectional(DIRECTION.UP, secondPlayer, out playerIndex))
                    {
                        try
                        {
                            Vector2 pos = P2pair.Position;
                            Vector2 rO = Vector2.Transform(P2pair.rightOffset, Matrix.CreateRotationZ((float)Math.PI / 2));
                            if (Math.Abs(rO.X) < 0.5f)
                                rO.X = 0;

                            int X = (int)rO.X - (int)P2pair.rightOffset.X;

                            if (X < 0)
                            {
                                if (pos.X + rO.X < 0 || P2playfield[(int)((pos.X + rO.X) / 50), 11 - (int)((pos.Y + rO.Y) / 50)] != -1)
                                    pos.X += 50;

                                if (P2playfield[(int)(pos.X / 50), 10 - (int)(pos.Y / 50)] == -1 && P2playfield[(int)((pos.X + rO.X) / 50), 10 - (int)((pos.Y + rO.Y) / 50)] == -1)
                                {
                                    P2pair.Position = pos;
                                    P2pair.rightOffset = rO;
                                    MusicManager.Play("SFX_rotate");
                                }
                            }
                            else
                            {
                                if (pos.X + rO.X > 250 || P2playfield[(int)((pos.X + rO.X) / 50), 11 - (int)((pos.Y + rO.Y) / 50)] != -1)
                                    pos.X -= 50;

                                if (P2playfield[(int)(pos.X / 50), 10 - (int)(pos.Y / 50)] == -1 && P2playfield[(int)((pos.X + rO.X) / 50), 10 - (int)((pos.Y + rO.Y) / 50)] == -1)
                                {
                                    P2pair.Position = pos;
                                    P2pair.rightOffset = rO;
                                    MusicManager.Play("SFX_rotate");
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    try
                    {
                        if (input.isDirectional(DIRECTION.DOWN, secondPlayer, out playerIndex)
                            && P2playfield[(int)(P2pair.Position.X / 50), 10 - (int)(P2pair.Position.Y / 50)] == -1
                            && P2playfield[(int)((P2pair.Position.X + P2pair.rightOffset.X) / 50), 10 - (int)((P2pair.Position.Y + P2pair.rightOffset.Y) / 50)] == -1)
                        {
                            P2pair.speed = 7 + speedMod;
                        }
                        else
                            P2pair.speed = 1 + speedMod;
                    }
                    catch
                    {
                    }
                }
            }

            // The base input handling runs even while loading.
            base.HandleInput(input);
        }

        /// <summary>
        /// Paints the current level type's background into a batch the caller has already begun,
        /// ending and re-beginning it as blend modes change. Every case that ends the batch leaves
        /// a NonPremultiplied batch open on return, so the caller can keep drawing. Types without a
        /// case draw nothing.
        /// </summary>
        public static void drawBackground(SpriteBatch spriteBatch)
        {
            switch (currentLevelType)
            {
                case 4:
                case 9:
                    // The sky, mountain and background take dark_factor as an equal tint, so a sky
                    // fade dims all three together.
                    spriteBatch.Draw(sky, Vector2.Zero, new Color((byte)dark_factor, (byte)dark_factor, (byte)dark_factor));
                    spriteBatch.Draw(mountain, Vector2.Zero, new Color((byte)dark_factor, (byte)dark_factor, (byte)dark_factor));
                    spriteBatch.End();
                    // Back particles are drawn additively between the mountain and the background.
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                    foreach (Particle p in ActorManager.backParticles)
                        spriteBatch.Draw(Game1.particle, p.Position, new Rectangle(0, 0, Game1.particle.Width, Game1.particle.Height), p.color, 0, new Vector2(Game1.particle.Width / 2, Game1.particle.Height / 2), new Vector2(p.size / 10, p.size / 7), 0, 0);

                    spriteBatch.End();
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    spriteBatch.Draw(background, Vector2.Zero, new Color((byte)dark_factor, (byte)dark_factor, (byte)dark_factor));

                    break;
                case 5:
                case 10:
                    {
                        // The batch is ended first, so its pending sprites reach the back buffer
                        // before the target switches to rt.
                        spriteBatch.End();
                        Game1.screenManager.GraphicsDevice.Clear(Color.Red);
                        Game1.screenManager.GraphicsDevice.SetRenderTarget(rt);
                        Game1.screenManager.GraphicsDevice.Clear(Color.Black);

                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
                        spriteBatch.Draw(water, Vector2.Zero, Color.White);
                        spriteBatch.End();

                        Game1.screenManager.GraphicsDevice.SetRenderTarget(null);

                        // Back on the back buffer, which is cleared to the level's water colour
                        // before the waves are drawn over it.
                        Game1.screenManager.GraphicsDevice.Clear(new Color(0, 62, 105));
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

                        // The wave shader reads fTimer from m_timer, so the water moves with
                        // elapsed time.
                        waterEffect.CurrentTechnique = waterEffect.Techniques["Wave"];
                        foreach (EffectPass pass in waterEffect.CurrentTechnique.Passes)
                        {
                            pass.Apply();
                            waterEffect.Parameters["fTimer"].SetValue(m_timer);
                            // The water is drawn from y = 720 - water.Height, which sets it at the
                            // bottom of the 720-pixel screen, sampling only the water texture's
                            // area of rt.
                            spriteBatch.Draw(rt, new Rectangle(0, 720 - water.Height, rt.Width, rt.Height), new Rectangle(0, 0, water.Width, water.Height), Color.White);
                        }
                        spriteBatch.End();

                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

                        // A dim additive wave animation is laid over the water at y 615, scaled to
                        // 1.25.
                        spriteBatch.Draw(a_waterWaves.texture, new Vector2(0, 615), a_waterWaves.getCurrentModuleRect(waterFrame), new Color(50, 50, 50, 50), 0, Vector2.Zero, 1.25f, 0, 0);

                        spriteBatch.End();
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                        // background1 is drawn under the level's own background.
                        spriteBatch.Draw(background1, Vector2.Zero, Color.White);
                        spriteBatch.Draw(background, Vector2.Zero, Color.White);
                        spriteBatch.End();
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    }

                    break;
                case 3:
                    {
                        spriteBatch.End();
                        Game1.screenManager.GraphicsDevice.Clear(Color.LightSkyBlue);
                        Game1.screenManager.GraphicsDevice.SetRenderTarget(rt);
                        Game1.screenManager.GraphicsDevice.Clear(Color.Black);

                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
                        spriteBatch.Draw(water, Vector2.Zero, Color.White);
                        spriteBatch.End();

                        Game1.screenManager.GraphicsDevice.SetRenderTarget(null);

                        Game1.screenManager.GraphicsDevice.Clear(new Color(82, 35, 84));
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

                        waterEffect.CurrentTechnique = waterEffect.Techniques["Wave"];
                        foreach (EffectPass pass in waterEffect.CurrentTechnique.Passes)
                        {
                            pass.Apply();
                            waterEffect.Parameters["fTimer"].SetValue(m_timer);
                            // On this level type the water fills the screen from the top instead
                            // of sitting at the bottom.
                            spriteBatch.Draw(rt, new Rectangle(0, 0, rt.Width, rt.Height), new Rectangle(0, 0, water.Width, water.Height), Color.White);
                        }
                        spriteBatch.End();

                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                        spriteBatch.Draw(background1, Vector2.Zero, Color.White);
                        spriteBatch.Draw(background, Vector2.Zero, Color.White);
                        spriteBatch.End();
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    }

                    break;
                case 7:
                case 8:
                    {
                        spriteBatch.End();
                        Game1.screenManager.GraphicsDevice.Clear(Color.LightSkyBlue);
                        Game1.screenManager.GraphicsDevice.SetRenderTarget(rt);
                        Game1.screenManager.GraphicsDevice.Clear(Color.Black);

                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
                        spriteBatch.Draw(water, Vector2.Zero, Color.White);
                        spriteBatch.End();

                        Game1.screenManager.GraphicsDevice.SetRenderTarget(null);

                        Game1.screenManager.GraphicsDevice.Clear(new Color(15, 58, 77));
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

                        waterEffect.CurrentTechnique = waterEffect.Techniques["Wave"];
                        foreach (EffectPass pass in waterEffect.CurrentTechnique.Passes)
                        {
                            pass.Apply();
                            waterEffect.Parameters["fTimer"].SetValue(m_timer);
                            spriteBatch.Draw(rt, new Rectangle(0, 0, rt.Width, rt.Height), new Rectangle(0, 0, water.Width, water.Height), Color.White);
                        }
                        spriteBatch.End();

                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                        // On types 7 and 8 only the level background goes over the water.
                        spriteBatch.Draw(background, Vector2.Zero, Color.White);
                        spriteBatch.End();
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    }

                    break;
                case 2:
                case 6:
                    {
                        Game1.screenManager.GraphicsDevice.Clear(Color.Black);
                        spriteBatch.End();
                        Game1.screenManager.GraphicsDevice.Clear(Color.Red);
                        Game1.screenManager.GraphicsDevice.SetRenderTarget(rt);
                        Game1.screenManager.GraphicsDevice.Clear(Color.Black);

                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
                        spriteBatch.Draw(water, Vector2.Zero, Color.White);
                        spriteBatch.End();

                        Game1.screenManager.GraphicsDevice.SetRenderTarget(null);

                        Game1.screenManager.GraphicsDevice.Clear(new Color(13, 22, 102));
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

                        waterEffect.CurrentTechnique = waterEffect.Techniques["Wave"];
                        foreach (EffectPass pass in waterEffect.CurrentTechnique.Passes)
                        {
                            pass.Apply();
                            waterEffect.Parameters["fTimer"].SetValue(m_timer);
                            spriteBatch.Draw(rt, new Rectangle(0, 720 - water.Height, rt.Width, rt.Height), new Rectangle(0, 0, water.Width, water.Height), Color.White);
                        }
                        spriteBatch.End();

                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                        spriteBatch.Draw(background, Vector2.Zero, Color.White);
                        spriteBatch.End();

                        // On types 2 and 6, back particles are drawn additively over the
                        // background.
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                        foreach (Particle p in ActorManager.backParticles)
                            spriteBatch.Draw(Game1.particle, p.Position, new Rectangle(0, 0, Game1.particle.Width, Game1.particle.Height), p.color, 0, new Vector2(Game1.particle.Width / 2, Game1.particle.Height / 2), new Vector2(p.size / 10, p.size / 7), 0, 0);

                        spriteBatch.End();
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Draws a 30 by 5 outline centred on position with a fill whose width and colour follow
        /// life / total. With life 5 of 10 the fill is 14 pixels wide and coloured (127, 127, 0),
        /// and it goes from green at full life to red near empty.
        /// </summary>
        public static void drawLifeBar(SpriteBatch sb, int life, int total, Vector2 position)
        {
            float percentage = (float)life / total;
            Drawing.drawRect(sb, (int)position.X - 15, (int)position.Y, 30, 5, Color.Green, false);
            Drawing.drawRect(sb, (int)position.X - 14, (int)position.Y + 1, (int)(28 * percentage), 3, new Color((byte)(255 * (1 - percentage)), (byte)(255 * percentage), 0), true);
        }

        /// <summary>
        /// Collects active units, dinos and carcasses into drawActors, sorts them with
        /// Actor.Compare and hands them to ActorManager.Draw. It then paints the whole frame in one
        /// guarded block: either the loading view, or the background, actors, boards, HUD, bloom,
        /// messages, stones, previews and low-life overlay. Exceptions are printed to the console,
        /// and the finally block ends the open batch.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            foreach (Human h in ActorManager.units)
            {
                if (!h.IsIdle)
                    ActorManager.drawActors.Add(h);
            }

            foreach (Dino d in ActorManager.enemies)
            {
                if (!d.IsIdle)
                    ActorManager.drawActors.Add(d);
            }

            foreach (Carcass c in ActorManager.carcases)
            {
                if (!c.IsIdle)
                    ActorManager.drawActors.Add(c);
            }

            ActorManager.InsertionSort<Actor>(ActorManager.drawActors, Actor.Compare);
            ActorManager.Draw(spriteBatch);

            ScreenManager.GraphicsDevice.Clear(Color.LightSkyBlue);
            try
            {
                try
                {
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    if (doneLoading)
                    {
                        drawBackground(spriteBatch);
                        if (!PLAY_AS_DINOS || VS)
                            spriteBatch.Draw(a_spawnPos.texture, spawnPoint + (Vector2.UnitY * (a_spawnPos.getModuleHeight() / 2 - 10)), a_spawnPos.getCurrentModuleRect(puyoFrame % a_spawnPos.count), Color.White, 0, new Vector2(a_spawnPos.getModuleWidth() / 2, a_spawnPos.getModuleHeight()), 1f, 0, 0.1f);

                        if (VS || PLAY_AS_DINOS)
                            spriteBatch.Draw(a_spawnPos.texture, P2spawnPoint + (Vector2.UnitY * (a_spawnPos.getModuleHeight() / 2 - 10)), a_spawnPos.getCurrentModuleRect(puyoFrame % a_spawnPos.count), Color.White, 0, new Vector2(a_spawnPos.getModuleWidth() / 2, a_spawnPos.getModuleHeight()), 1f, 0, 0.1f);

                        //draw actors
                        foreach (var actor in ActorManager.drawActors)
                        {
                            if (!actor.IsIdle)
                            {
                                // The runtime type name chooses how each actor is drawn. Medic
                                // flips when moving left and Beipiosaurus when moving right. A
                                // riding BeastMaster first draws its mounted dino's walk or attack
                                // frame, and four classes draw themselves. A Carcass is lowered by
                                // its offset, and every other actor gets a shadow first.
                                switch (actor.ToString())
                                {
                                    case "QuabeNix.Medic":
                                        spriteBatch.Draw(actor.Anim.texture, actor.Position, actor.Anim.getCurrentModuleRect(actor.Frame), actor.color, 0, new Vector2(actor.Anim.getModuleWidth() / 2, actor.Anim.getModuleHeight()), 1, actor.velocity.X < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0);
                                        break;
                                    case "QuabeNix.Beipiosaurus":
                                        spriteBatch.Draw(actor.Anim.texture, actor.Position, actor.Anim.getCurrentModuleRect(actor.Frame), actor.color, 0, new Vector2(actor.Anim.getModuleWidth() / 2, actor.Anim.getModuleHeight()), 1, actor.velocity.X > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0);
                                        break;
                                    case "QuabeNix.BeastMaster":
                                        BeastMaster b = (BeastMaster)actor;
                                        if (b.riding && b.mountedDino != -1)
                                            if (!b.attacking)
                                                spriteBatch.Draw(a_dwalk[b.mountedDino].texture, actor.Position, a_dwalk[b.mountedDino].getCurrentModuleRect(actor.Frame % a_dwalk[b.mountedDino].count), actor.color, 0, new Vector2(a_dwalk[b.mountedDino].getModuleWidth() / 2, a_dwalk[b.mountedDino].getModuleHeight()), 1, SpriteEffects.FlipHorizontally, 0);
                                            else
                                                spriteBatch.Draw(a_dattack[b.mountedDino].texture, actor.Position, a_dattack[b.mountedDino].getCurrentModuleRect(actor.Frame % a_dattack[b.mountedDino].count), actor.color, 0, new Vector2(a_dattack[b.mountedDino].getModuleWidth() / 2, a_dattack[b.mountedDino].getModuleHeight()), 1, SpriteEffects.FlipHorizontally, 0);

                                        spriteBatch.Draw(actor.Anim.texture, actor.Position, actor.Anim.getCurrentModuleRect(actor.Frame % actor.Anim.count), actor.color, 0, new Vector2(actor.Anim.getModuleWidth() / 2, actor.Anim.getModuleHeight()), 1, 0, 0);
                                        break;
                                    case "QuabeNix.Euoplocephalus":
                                    case "QuabeNix.Pterodon":
                                    case "QuabeNix.Quetzalcoatlus":
                                    case "QuabeNix.Raft":
                                        actor.Draw(spriteBatch);
                                        break;
                                    case "QuabeNix.Carcass":
                                        Carcass c = (Carcass)actor;
                                        spriteBatch.Draw(c.Anim.texture, new Vector2(c.Position.X, c.Position.Y + c.offset), c.getRectangle(actor.Frame), c.color, 0, new Vector2(c.Anim.getModuleWidth() / 2, c.Anim.getModuleHeight()), 1, 0, 0);
                                        break;
                                    default:
                                        spriteBatch.End();
                                        // Shadow pass: the same frame flipped vertically, squashed
                                        // to 30% of its height and tinted green through bnw's
                                        // "Shadow" technique. It sits a quarter of the frame
                                        // height below the actor's position and never higher than
                                        // y 300.
                                        bnw.CurrentTechnique = bnw.Techniques["Shadow"];
                                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                                        foreach (EffectPass pass in bnw.CurrentTechnique.Passes)
                                        {
                                            pass.Apply();
                                            spriteBatch.Draw(actor.Anim.texture, new Vector2(actor.Position.X, Math.Max(actor.Position.Y + (actor.Anim.getModuleHeight() / 4), 300)), actor.Anim.getCurrentModuleRect(actor.Frame), Color.Green, 0, new Vector2(actor.Anim.getModuleWidth() / 2, actor.Anim.getModuleHeight()), new Vector2(1, 0.3f), SpriteEffects.FlipVertically, 0);
                                        }
                                        spriteBatch.End();
                                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

                                        spriteBatch.Draw(actor.Anim.texture, actor.Position, actor.Anim.getCurrentModuleRect(actor.Frame), actor.color, 0, new Vector2(actor.Anim.getModuleWidth() / 2, actor.Anim.getModuleHeight()), 1, 0, 0);

                                        break;
                                }

                                // Life bars show for actors with lives of 0 or more, except types
                                // 18 and 21 and the two projectile classes.
                                if (actor.lives >= 0 && actor.type != 18 && actor.type != 21 && actor.ToString() != "QuabeNix.Projectile" && actor.ToString() != "QuabeNix.DinoProjectile")
                                    drawLifeBar(spriteBatch, actor.lives, actor.totalLives, actor.Position);
                            }
                        }

                        if (currentLevelType == 6 || currentLevelType == 2)
                        {
                            spriteBatch.End();
                            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                            foreach (Particle p in ActorManager.frontParticles)
                                spriteBatch.Draw(Game1.particle, p.Position, new Rectangle(0, 0, Game1.particle.Width, Game1.particle.Height), p.color, 0, new Vector2(Game1.particle.Width / 2, Game1.particle.Height / 2), new Vector2(p.size / 10, p.size / 7), 0, 0);
                            spriteBatch.End();
                            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                        }

                        foreach (var hs in hitsMarks)
                            if (!hs.IsIdle)
                                spriteBatch.Draw(dinoHit, hs.Position, new Rectangle(0, 0, dinoHit.Width, dinoHit.Height), new Color(255, 255, 255, (int)(byte)hs.alpha), hs.Rotation, new Vector2(dinoHit.Width / 2, dinoHit.Height / 2), hs.size, 0, 0);

                        // drawActors is emptied here so it can be rebuilt from the actor lists
                        // next frame.
                        ActorManager.drawActors.Clear();
                        if (!PLAY_AS_DINOS || VS)
                            spriteBatch.Draw(board, Board.getBoardPos(), Color.White);

                        // The right board is drawn mirrored and anchored at its right edge, at x
                        // 1245 (1315 - 70) and y 30, plus the shake offset.
                        if (VS || PLAY_AS_DINOS)
                            spriteBatch.Draw(board, new Vector2(1315, 100) - new Vector2(70, 70) + P2Board.getBoardOffset(), new Rectangle(0, 0, board.Width, board.Height), Color.White, 0, new Vector2(board.Width, 0), 1, SpriteEffects.FlipHorizontally, 0);

                        //interface
                        spriteBatch.Draw(hudBack, new Vector2(640 - hudBack.Width / 2, 54), Color.White);
                        // The life gauges are drawn between the HUD back plate and the HUD front,
                        // so the front frames them.
                        drawPlayerLife(spriteBatch);
                        drawDinoLife(spriteBatch);
                        spriteBatch.Draw(hud, new Vector2(640 - hud.Width / 2, 54), Color.White);

                        spriteBatch.End();

                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                        foreach (EffectPass pass in bloomEffect.CurrentTechnique.Passes)
                        {
                            pass.Apply();
                            // The bloom pass draws ActorManager.tex additively over the whole
                            // screen with mag 0.002 and hirange true.
                            bloomEffect.Parameters["mag"].SetValue(0.002f);
                            bloomEffect.Parameters["hirange"].SetValue(true);
                            spriteBatch.Draw(ActorManager.tex, Vector2.Zero, Color.White);
                        }
                        spriteBatch.End();
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

                        for (int i = 0; i < ActorManager.messages.Count; i++)
                        {
                            TempMessage message = ActorManager.messages[i];
                            // A message shows only once its delay has gone below 0 and while it is
                            // not idle, centred on its position at its own size.
                            if (!message.isIdle && message.delay < 0)
                                spriteBatch.DrawString(ScreenManager.Font, message.message, message.position, message.color, 0, ScreenManager.Font.MeasureString(message.message) / 2, message.size, 0, 0);
                        }

                        // The live pair and the previews are hidden whenever another screen has
                        // focus, such as the in-game menu.
                        if (ScreenManager.focusScreen == this)
                            if (!PLAY_AS_DINOS || VS)
                                if (isInitialized && !pair.IsIdle)
                                    pair.Draw(spriteBatch);

                        // The level score is shown centred at (640, 104) everywhere except VS.
                        if (!VS)
                            spriteBatch.DrawString(ScreenManager.Font, "" + Score.levelScore, new Vector2(640, 104), Color.White, 0, ScreenManager.Font.MeasureString("" + Score.levelScore) * 0.75f / 2, 0.75f, 0, 0);

                        // Score.time in milliseconds is shown as m:ss with a zero-padded second,
                        // so 65000 gives "1:05".
                        spriteBatch.DrawString(ScreenManager.Font, (int)(Score.time / 60000) + ":" + ((Score.time / 1000) % 60 < 10 ? "0" : "") + (Score.time / 1000) % 60, new Vector2(640, 154), Color.Yellow, 0, ScreenManager.Font.MeasureString((int)(Score.time / 60000) + ":" + ((Score.time / 1000) % 60 < 10 ? "0" : "") + (Score.time / 1000) % 60) * 0.75f / 2, 0.75f, 0, 0);
                        foreach (Particle p in rockPieces)
                        {
                            spriteBatch.Draw(p.Anim.texture, p.Position, p.Anim.getCurrentModuleRect(p.Frame), p.color, 0, new Vector2(p.Anim.getModuleWidth() / 2, p.Anim.getModuleHeight() / 2), 1, 0, 0);
                        }

                        foreach (Puyo p in puyoList)
                            p.Draw(spriteBatch);
                        foreach (Puyo p in P2puyoList)
                            p.Draw(spriteBatch, P2puyoOffset);

                        // Normal colours are drawn from a_ficha using each stone's saved frame and
                        // tinted from COLORLIST. Codes beyond that list, which are special stones,
                        // are drawn with a_multi.
                        for (int i = 0; i < 6; i++)
                        {
                            for (int j = 0; j < 12; j++)
                                if (playfield[i, j] != -1)
                                    if (playfield[i, j] < COLORS.COLORLIST.Count())
                                        spriteBatch.Draw(a_ficha.texture, new Vector2(i * 50 - 28, (11 - j) * 50 - 30) + puyoOffset + Board.getBoardPos(), a_ficha.getCurrentModuleRect(lastFrame[i, j]), COLORS.COLORLIST[playfield[i, j]], 0, Vector2.Zero, 1, 0, 0);
                                    else
                                        spriteBatch.Draw(a_multi.texture, new Vector2(i * 50, (11 - j) * 50) + puyoOffset, a_multi.getCurrentModuleRect(lastFrame[i, j]), Color.White, 0, Vector2.Zero, 1, 0, 0);
                        }

                        if (ScreenManager.focusScreen == this)
                            if (!PLAY_AS_DINOS || VS)
                                if (isInitialized)
                                {
                                    // Previews sit at x 375, y 70 and 120. Special codes pick
                                    // their own animation instead of a tinted stone.
                                    if (nextPairLeft < COLORS.COLORLIST.Count())
                                        spriteBatch.Draw(a_ficha.texture, new Vector2(375, 70), a_ficha.getCurrentModuleRect(puyoFrame % a_ficha.count), COLORS.COLORLIST[nextPairLeft], 0, Vector2.Zero, 1, 0, 0);
                                    else
                                        switch (nextPairLeft)
                                        {
                                            case COLORS.MULTI:
                                                spriteBatch.Draw(a_multi.texture, new Vector2(375, 70), a_multi.getCurrentModuleRect(puyoFrame % a_multi.count), Color.White, 0, Vector2.Zero, 1, 0, 0);
                                                break;
                                            case COLORS.FLASH:
                                                spriteBatch.Draw(a_flash.texture, new Vector2(375, 70), a_flash.getCurrentModuleRect(puyoFrame % a_flash.count), Color.White, 0, Vector2.Zero, 1, 0, 0);
                                                break;
                                            case COLORS.BOMB:
                                                spriteBatch.Draw(a_bomb.texture, new Vector2(375, 70), a_bomb.getCurrentModuleRect(puyoFrame % a_bomb.count), Color.White, 0, Vector2.Zero, 1, 0, 0);
                                                break;
                                        }

                                    if (nextPairRight < COLORS.COLORLIST.Count())
                                        spriteBatch.Draw(a_ficha.texture, new Vector2(375, 120), a_ficha.getCurrentModuleRect(puyoFrame % a_ficha.count), COLORS.COLORLIST[nextPairRight], 0, Vector2.Zero, 1, 0, 0);
                                    else
                                        switch (nextPairRight)
                                        {
                                            case COLORS.MULTI:
                                                spriteBatch.Draw(a_multi.texture, new Vector2(375, 120), a_multi.getCurrentModuleRect(puyoFrame % a_multi.count), Color.White, 0, Vector2.Zero, 1, 0, 0);
                                                break;
                                            case COLORS.FLASH:
                                                spriteBatch.Draw(a_flash.texture, new Vector2(375, 120), a_flash.getCurrentModuleRect(puyoFrame % a_flash.count), Color.White, 0, Vector2.Zero, 1, 0, 0);
                                                break;
                                            case COLORS.BOMB:
                                                spriteBatch.Draw(a_bomb.texture, new Vector2(375, 120), a_bomb.getCurrentModuleRect(puyoFrame % a_bomb.count), Color.White, 0, Vector2.Zero, 1, 0, 0);
                                                break;
                                        }
                                }

                        // The right board's pair, falling stones, grid and previews, drawn with
                        // P2puyoOffset plus the shake offset and tinted from DINO_COLORLIST.
                        if (VS || PLAY_AS_DINOS)
                        {
                            if (ScreenManager.focusScreen == this)
                                if (isInitialized)
                                    if (!P2pair.IsIdle)
                                        P2pair.Draw(spriteBatch, P2puyoOffset);

                            foreach (Puyo p in P2puyoList)
                                p.Draw(spriteBatch, P2puyoOffset);

                            for (int i = 0; i < 6; i++)
                            {
                                for (int j = 0; j < 12; j++)
                                    if (P2playfield[i, j] != -1)
                                        if (P2playfield[i, j] < COLORS.COLORLIST.Count())
                                            spriteBatch.Draw(a_ficha.texture, new Vector2(i * 50, (11 - j) * 50) + P2puyoOffset + P2Board.getBoardOffset(), a_ficha.getCurrentModuleRect(P2lastFrame[i, j]), COLORS.DINO_COLORLIST[P2playfield[i, j]], 0, Vector2.Zero, 1, 0, 0);
                                        else
                                            spriteBatch.Draw(a_multi.texture, new Vector2(i * 50, (11 - j) * 50) + P2puyoOffset + P2Board.getBoardOffset(), a_multi.getCurrentModuleRect(P2lastFrame[i, j]), Color.White, 0, Vector2.Zero, 1, 0, 0);
                            }

                            if (ScreenManager.focusScreen == this)
                                if (isInitialized)
                                {
                                    if (P2nextPairLeft < COLORS.COLORLIST.Count())
                                        spriteBatch.Draw(a_ficha.texture, new Vector2(847, 70), a_ficha.getCurrentModuleRect(puyoFrame % a_ficha.count), COLORS.DINO_COLORLIST[P2nextPairLeft], 0, Vector2.Zero, 1, 0, 0);
                                    else
                                        switch (P2nextPairLeft)
                                        {
                                            case COLORS.MULTI:
                                                spriteBatch.Draw(a_multi.texture, new Vector2(847, 70), a_multi.getCurrentModuleRect(puyoFrame % a_multi.count), Color.White, 0, Vector2.Zero, 1, 0, 0);
                                                break;
                                            case COLORS.FLASH:
                                                spriteBatch.Draw(a_flash.texture, new Vector2(847, 70), a_flash.getCurrentModuleRect(puyoFrame % a_flash.count), Color.White, 0, Vector2.Zero, 1, 0, 0);
                                                break;
                                            case COLORS.BOMB:
                                                spriteBatch.Draw(a_bomb.texture, new Vector2(847, 70), a_bomb.getCurrentModuleRect(puyoFrame % a_bomb.count), Color.White, 0, Vector2.Zero, 1, 0, 0);
                                                break;
                                        }

                                    if (P2nextPairRight < COLORS.COLORLIST.Count())
                                        spriteBatch.Draw(a_ficha.texture, new Vector2(847, 120), a_ficha.getCurrentModuleRect(puyoFrame % a_ficha.count), COLORS.DINO_COLORLIST[P2nextPairRight], 0, Vector2.Zero, 1, 0, 0);
                                    else
                                        switch (P2nextPairRight)
                                        {
                                            case COLORS.MULTI:
                                                spriteBatch.Draw(a_multi.texture, new Vector2(847, 120), a_multi.getCurrentModuleRect(puyoFrame % a_multi.count), Color.White, 0, Vector2.Zero, 1, 0, 0);
                                                break;
                                            case COLORS.FLASH:
                                                spriteBatch.Draw(a_flash.texture, new Vector2(847, 120), a_flash.getCurrentModuleRect(puyoFrame % a_flash.count), Color.White, 0, Vector2.Zero, 1, 0, 0);
                                                break;
                                            case COLORS.BOMB:
                                                spriteBatch.Draw(a_bomb.texture, new Vector2(847, 120), a_bomb.getCurrentModuleRect(puyoFrame % a_bomb.count), Color.White, 0, Vector2.Zero, 1, 0, 0);
                                                break;
                                        }
                                }
                        }

                        // A red overlay appears once life drops below 40, with alpha 200 - 2 *
                        // life, so it is 140 at life 30. In VS each half of the screen shows its
                        // own half of the texture.
                        if (!VS && !PLAY_AS_DINOS && Score.playerLife < 40)
                            spriteBatch.Draw(blood, Vector2.Zero, new Color(255, 0, 0, (int)(byte)(200 - Score.playerLife * 2)));

                        if (!VS && PLAY_AS_DINOS && Score.dinoLife < 40)
                            spriteBatch.Draw(blood, Vector2.Zero, new Color(255, 0, 0, (int)(byte)(200 - Score.playerLife * 2)));

                        if (VS && Score.dinoLife < 40)
                            spriteBatch.Draw(blood, new Vector2(640, 0), new Rectangle(blood.Width / 2, 0, blood.Width / 2, blood.Height), new Color(255, 0, 0, (int)(byte)(200 - Score.playerLife * 2)), 0, Vector2.Zero, 1, 0, 0);
                        if (VS && Score.playerLife < 40)
                            spriteBatch.Draw(blood, new Vector2(0, 0), new Rectangle(0, 0, blood.Width / 2, blood.Height), new Color(255, 0, 0, (int)(byte)(200 - Score.playerLife * 2)), 0, Vector2.Zero, 1, 0, 0);
                    }
                    else
                    {
                        int time = (int)m_timer / 10;
                        // The loading background spins by rot at three times its size and is
                        // tinted green in the dino campaign.
                        spriteBatch.Draw(loadBackground, new Vector2(640, 360), new Rectangle(0, 0, loadBackground.Width, loadBackground.Height), PLAY_AS_DINOS ? Color.Green : Color.White, rot, new Vector2(loadBackground.Width / 2, loadBackground.Height / 2), 3.0f, 0, 0);
                        spriteBatch.Draw(loadAnim.texture, new Vector2(320, 360), loadAnim.getCurrentModuleRect(loadFrame), Color.White, 0, new Vector2(loadAnim.getModuleWidth() / 2, loadAnim.getModuleHeight() / 2), 1f, 0, 0);
                        // time % 4 adds 0 to 3 characters to "LOADING", so the dots cycle as
                        // m_timer grows.
                        Drawing.drawAnchoredText(spriteBatch, ScreenManager.Font, "LOADING...".Substring(0, 7 + (time % 4)), new Vector2(420, 360), Color.Yellow, 2, 3);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }
            finally
            {
                // The batch begun above is always ended, even after an exception, so the next
                // frame can begin a new one.
                spriteBatch.End();
            }
            base.Draw(gameTime);
        }

        /// <summary>
        /// Fills the energy gauge at x 553 from the bottom in proportion to Score.playerLife out of
        /// 150, drawing only the lower part of the texture in red. Life 75 shows the lower half.
        /// </summary>
        protected void drawPlayerLife(SpriteBatch sb)
        {
            sb.Draw(energy, new Vector2(553, 208 + energy.Height - (int)((float)energy.Height * (float)Score.playerLife / 150f)), new Rectangle(0, (int)(energy.Height - (float)energy.Height * (float)Score.playerLife / 150f), energy.Width, (int)((float)energy.Height * (float)Score.playerLife / 150f)), Color.Red, 0, new Vector2(energy.Width / 2, energy.Height), 1f, 0, 0);
        }

        /// <summary>
        /// Same gauge at x 727 for Score.dinoLife out of Score.totalDinoLife, drawn in blue.
        /// </summary>
        protected void drawDinoLife(SpriteBatch sb)
        {
            sb.Draw(energy, new Vector2(727, 208 + energy.Height - (int)((float)energy.Height * (float)Score.dinoLife / Score.totalDinoLife)), new Rectangle(0, (int)(energy.Height - (float)energy.Height * (float)Score.dinoLife / Score.totalDinoLife), energy.Width, (int)((float)energy.Height * (float)Score.dinoLife / Score.totalDinoLife)), Color.Blue, 0, new Vector2(energy.Width / 2, energy.Height), 1f, 0, 0);
        }

        /// <summary>
        /// Loads one human type's attack and walk sprites on first use. File names use the type
        /// number plus one, so type 0 loads "H1attack" and "H1walk". The animations are built from
        /// the ANIMATION tables. Types 11 and 12 use their walk sheet for the attack animation as
        /// well.
        /// </summary>
        public void loadUnit(int unit)
        {
            if (a_hattack[unit] == null)
            {
                if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");

                if (unit != 11 && unit != 12)
                    t_hattack[unit] = content.Load<Texture2D>("H" + (unit + 1) + "attack");
                else
                    t_hattack[unit] = content.Load<Texture2D>("H" + (unit + 1) + "walk");

                // Each ANIMATION row supplies the four numbers the Animation constructor takes, in
                // table order.
                a_hattack[unit] = new Animation(ANIMATION.HUMAN_ATTACK_ANIM[unit, 0], ANIMATION.HUMAN_ATTACK_ANIM[unit, 1], ANIMATION.HUMAN_ATTACK_ANIM[unit, 2], ANIMATION.HUMAN_ATTACK_ANIM[unit, 3], t_hattack[unit]);
                t_hwalk[unit] = content.Load<Texture2D>("H" + (unit + 1) + "walk");
                a_hwalk[unit] = new Animation(ANIMATION.HUMAN_WALK_ANIM[unit, 0], ANIMATION.HUMAN_WALK_ANIM[unit, 1], ANIMATION.HUMAN_WALK_ANIM[unit, 2], ANIMATION.HUMAN_WALK_ANIM[unit, 3], t_hwalk[unit]);
            }
        }

        /// <summary>
        /// Dino counterpart of loadUnit. Types beyond the dino arrays are ignored, file names use
        /// "dino" plus the type number plus one, and type 11 uses its walk sheet for attacks.
        /// </summary>
        public void loadDino(int unit)
        {
            if (unit < a_dattack.Count<Animation>())
                if (a_dattack[unit] == null)
                {
                    if (content == null)
                        content = new ContentManager(ScreenManager.Game.Services, "Content");
                    if (unit != 11)
                        t_dattack[unit] = content.Load<Texture2D>("dino" + (unit + 1) + "attack");
                    else
                        t_dattack[unit] = content.Load<Texture2D>("dino" + (unit + 1) + "walk");

                    a_dattack[unit] = new Animation(ANIMATION.DINO_ATTACK_ANIM[unit, 0], ANIMATION.DINO_ATTACK_ANIM[unit, 1], ANIMATION.DINO_ATTACK_ANIM[unit, 2], ANIMATION.DINO_ATTACK_ANIM[unit, 3], t_dattack[unit]);
                    t_dwalk[unit] = content.Load<Texture2D>("dino" + (unit + 1) + "walk");
                    a_dwalk[unit] = new Animation(ANIMATION.DINO_WALK_ANIM[unit, 0], ANIMATION.DINO_WALK_ANIM[unit, 1], ANIMATION.DINO_WALK_ANIM[unit, 2], ANIMATION.DINO_WALK_ANIM[unit, 3], t_dwalk[unit]);
                }
        }

        /// <summary>
        /// Empties the particle pool, then disposes the loaded textures of types 0 to 17 in all
        /// four arrays and nulls their animations. The static arrays then read as not loaded, and
        /// loadUnit and loadDino will load them again.
        /// </summary>
        public override void UnloadContent()
        {
            rockPieces.Clear();
            for (int i = 0; i < 18; i++)
            {
                if (a_hattack[i] != null)
                {
                    a_hattack[i] = null;
                    // The animation is nulled first, so later code that tests the slot treats the
                    // type as unloaded instead of using a disposed texture.
                    t_hattack[i].Dispose();
                }
                if (a_hwalk[i] != null)
                {
                    a_hwalk[i] = null;
                    t_hwalk[i].Dispose();
                }
                if (a_dattack[i] != null)
                {
                    a_dattack[i] = null;
                    t_dattack[i].Dispose();
                }
                if (a_dwalk[i] != null)
                {
                    a_dwalk[i] = null;
                    t_dwalk[i].Dispose();
                }
            }
            base.UnloadContent();
        }
    }
}
