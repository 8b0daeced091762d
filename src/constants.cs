/*
 * Holds the game's tuning numbers, layout coordinates, colour tables and on-screen text, grouped
 * into small classes by subsystem and read directly by other code such as the victory screen. Most
 * values are const. The static arrays, ANAGLYPH.ENGAGED and ANAGLYPH.FOCAL_POINT can be changed at
 * run time and are shared by every reader. Several tables are parallel: the two colour lists, the
 * two break-point arrays and the unit name and description arrays each have 18 entries, and the
 * trophy names and descriptions each have 14, so one index picks matching entries across a set.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace QuabeNix
{
     class PUMP_IT_MINI_GAME
    {
         public const int FIRST_BEAT_DELAY= 0;
         /// <summary>
         /// 400 ms between beats is 60000 / 400 = 150 beats per minute.
         /// </summary>
         public const int MILIS_BETWEEN_BEATS = 400;
         public const int TARGET_LINE = 360;
         public const float THRESHHOLD = 50;
         public const int SCORE_CORRECT_MOVE = 20;
         public const int SCORE_WRONG_MOVE = -10;
         public const int SCORE_MISS = -5;
         public const int LEFT_COLUMN = 960;
         public const int RIGHT_COLUMN = 1120;
    }
     class SHOOTGAME
    {
        public const int SPAWN_DELAY = 2500;
    }

     class SCREEN
    {
         /// <summary>
         /// The half values are the screen centre, 640 and 360. Other code writes these as
         /// literals, so changing the resolution here does not move those positions.
         /// </summary>
         public const int WIDTH = 1280;
         public const int HEIGHT = 720;
         public const int HALFWIDTH = 640;
         public const int HALFHEIGHT = 360;

         public const int SAFE_ZONE_TOP = 54;
         public const int SAFE_ZONE_LEFT = 96;

         public const int PLAYFIELD_WIDTH = 6;
         public const int PLAYFIELD_HEIGHT = 12;
         public const int LANE_HEIGHT = 90;
         public const int LANE_START_Y = 60;

         public const int PLAYER_LIFE_BAR_START_X = 15;
         public const int PLAYER_LIFE_BAR_START_Y = 250;
         public const int PLAYER_LIFE_BAR_WIDTH = 30;
         public const int PLAYER_LIFE_BAR_HEIGHT = 400;

         public const int DINO_LIFE_BAR_START_X = 1030;
         public const int DINO_LIFE_BAR_START_Y = 50;
         public const int DINO_LIFE_BAR_WIDTH = 200;
         public const int DINO_LIFE_BAR_HEIGHT = 30;
    }

     class BOARD
    {
        /// <summary>
        /// Board state codes 0 to 3. Any new state needs a value not already used, or two states
        /// would compare equal.
        /// </summary>
        public const int STATE_READY_FOR_NEW_PAIR =0;
        public const int STATE_NEEDS_CHECK = 1;
        public const int STATE_GEMS_DROPPING = 2;
        public const int STATE_REGROUPING = 3;
        public const int POSX = 28;
        public const int POSY = 30;
    }

     class LIGHTNING
    {
         public const int NOISE = 50;
    }

     class CARCASS
    {
         public const int ANIM_SPEED = 50;
         public const int DURATION_BEFORE_FLASH = 4000;
         public const int FLASH_DURATION = 1000;
    }
     class COLORS
    {
        /// <summary>
        /// 18 colours, one per entry of the 18-long unit tables. DINO_COLORLIST reuses many of the
        /// same colours but in a different order, so an index picks a different colour in each
        /// list.
        /// </summary>
        public static Color[] COLORLIST = new Color[]
        {
            new Color(255, 0, 0),new Color(0, 255, 0),
            new Color(0, 0, 255),new Color(248, 252, 0),
            new Color(255, 0, 255),new Color(255, 153, 0),
            new Color(0, 255, 255),new Color(120, 0, 58),
            new Color(135, 73, 0),new Color(77, 0, 0),
            new Color(11, 71, 2),new Color(0, 4, 125),
            new Color(199, 167, 108),new Color(0, 119, 168),
            new Color(237, 99, 0),new Color(68, 69, 107),
            new Color(155, 163, 67),new Color(128, 0, 128)
        };

         /// <summary>
         /// Each array has 18 entries, matching the colour lists. The dino and human values differ
         /// at several positions, so the two must not be swapped.
         /// </summary>
         public static int[] DINO_COLOR_BREAK_POINT = { 2, 3, 3,3,3,2,3,3,3,3,4,4,4,4,4,4,4,5  };
         public static int[] COLOR_BREAK_POINT = { 2, 3, 3, 3, 2, 2, 3, 2, 3, 3, 4, 4, 2, 4, 4, 4, 4, 4 };

         /// <summary>
         /// Three consecutive codes. They follow the same order as the three SPECIAL_GEMS texts:
         /// rainbow, flash, bomb.
         /// </summary>
         public const int MULTI = 25;
         public const int FLASH = 26;
         public const int BOMB =  27;

        public static Color[] DINO_COLORLIST = new Color[]
        {
            new Color(0, 255, 255),new Color(255, 0, 255),
            new Color(248, 252, 0),new Color(135, 73, 0),
            new Color(255, 0, 0),new Color(255, 153, 0),
            new Color(155, 163, 67),new Color(120, 0, 58),
            new Color(0, 4, 125),new Color(68, 69, 107),
            new Color(237, 99, 0),new Color(77, 0, 0),
            new Color(211, 212, 235),new Color(108, 170, 235),
            new Color(128, 0, 128),new Color(0, 119, 168),
            new Color(0, 0, 255),new Color(11, 71, 2)
        };
    }
     class ANAGLYPH
    {
        /// <summary>
        /// ENGAGED and FOCAL_POINT are mutable statics, so a change to FOCAL_POINT shifts every
        /// later getParalax result at once.
        /// </summary>
        public static bool ENGAGED = false;
        public static int FOCAL_POINT=3;

        public const float STEREO_DIVERGENCE = 0.05f;
        public const int HORIZON = 360;

        public static Vector2 getParalax(Vector2 position)
        {
            // The x offset grows with distance from the horizon on either side, minus FOCAL_POINT;
            // y is always 0. For example, y = 560 gives 200 × 0.05 − 3 = 7, y = 420 gives 3 − 3 =
            // 0, and y = 360 gives −3.
            return new Vector2( Math.Abs(position.Y-HORIZON) * STEREO_DIVERGENCE - FOCAL_POINT,0);
        } 

    }

     class TEXT
    {
        public const string CHOOSE_RACE = "Choose your species";
        public const string PUZZLE_TUT = "Position your units and\ndont let the dinos\nthrough";
        public const string WAIT_FOR_OPPONENT = "Waiting for opponent";
        /// <summary>
        /// Five labels in a fixed order. The dino version keeps the same positions and swaps in the
        /// kill and spawn wording, so code can pick either list with the same index.
        /// </summary>
        public static string[] DEBRIEFING = { "SCORE: ", "MAX CASCADES: ", "DINOS KILLED: ", "HUMANS SPAWNED: ", "TIME: " };
        public static string[] DINO_DEBRIEFING = { "SCORE: ", "MAX CASCADES: ", "HUMANS KILLED: ", "DINOS SPAWNED: ", "TIME: " };
        /// <summary>
        /// The victory screen chooses between these two by testing whether Score.level is below 50.
        /// </summary>
        public const string DONE_HUMANS = "You finished the\nhuman campaing!";
        public const string DONE_DINOS = "You Finished the\ndino campaing!";
        public const string A2CONT = "PRESS A TO CONTINUE";
        public const string LOADING = "LOADING...";
        public const string ACCURACY = "ACCURACY";
        public const string DINOS_RELEASED = "DINOS SAVED";
        public const string PAUSE = "PAUSE";
        public const string START2CONT = "Press Start To\nContinue";
        public const string HUMAN_START2CONT = "Start To\nContinue";
        public const string DINO_START2CONT = "Start To\nContinue";
        public const string A2SELECT = "Press A to Select";
        public const string SELECT_TERRAIN = "Select Location";
        /// <summary>
        /// The victory screen draws the same "SUCCESS!" text as a literal rather than through this
        /// constant, so editing WON does not change it.
        /// </summary>
        public const string WON = "SUCCESS!";
        public const string LOST = "FAILURE!";
        public const string BUTTON_B = ")";
        public const string BUTTON_A = "'";
        public const string BUTTON_X = "&";
        public const string BUTTON_Y = "(";
        public const string CHALLENGER = "Challenger - press start";
        public const string CONTINUE = "CONTINUE";
        public const string SKIP = "SKIP";
        public const string NEWLEVEL1 = "Starting Level ";
        public const string NEWLEVEL2 = "in";
        public const string NEW_UNIT_MESSAGE = "YOU HAVE UNLOCKED A NEW CAVEMAN!";
        public const string NEW_DINO_MESSAGE = "YOU HAVE UNLOCKED A NEW DINO!";
        public const string NEW_GEM_MESSAGE = "YOU HAVE UNLOCKED A NEW STONE!";
        public const string NEW_ACHIEV_MESSAGE = "YOU HAVE EARNED A NEW TROPHY!";
        public const string TUT0 = "STONES FALL TWO AT A\nTIME, MOVE THEM LEFT\nAND RIGHT WITH";
        public const string TUT1 = "TO ROTATE THEM, USE";
        public const string TUT2 = "TO MAKE THEM FALL FASTER \nUSE";
        public const string TUT3 = "WHEN YOU GROUP ENOUGH\nSTONES OF THE SAME COLOR,\nYOU GET A CAVEMAN";
        public const string TUT4 = "CHOOSE WHERE HE APPEARS\nWITH";
        public const string TUT5 = "MORE POWERFULL CAVEMEN\nREQUIRE MORE STONES";
        public const string TUT6 = "RAINBOW STONE: COUNTS\nAS ALL COLORS";
        public const string TUT7 = "FLASH STONE: IF IT FALLS\nON TOP OF ANOTHER STONE IT\nREMOVES ALL STONES OF THAT\nCOLOR";
        public const string HIDDEN = "ITEM NOT UNLOCKED YET";
        public const string ON = "ON";
        public const string OFF = "OFF";
        public const string HELP = "Help";
        /// <summary>
        /// The first entry reuses TUT6. The flash text is a rewrapped copy of TUT7 with different
        /// line breaks.
        /// </summary>
        public static string[] SPECIAL_GEMS = {  TEXT.TUT6, "FLASH STONE: IF IT FALLS ON TOP OF\nANOTHER STONE IT REMOVES ALL\nSTONES OF THAT COLOR", "BOMB: EXPLODES EVERYTHING\nAROUND IT" };
        public static string[] HELP_MENU = { "About", "Humans", "Dinos", "Special Stones" };
        /// <summary>
        /// Four option labels; the order is the only link to whatever option each one drives.
        /// </summary>
        public static string[] OPTIONS = { "SFX Vol", "MUSIC Vol", "INVERTED AXIS","RESET DATA" };
        public const string BUY_TEXT = "This is the trial version..\nPlease consider buying the game.\nThe full version includes 60 levels,\n36 units, playing as dinosaurs or\ncavemen, and 12 minigames.\nThanks for your support!";
        public const string ABOUT = "Jurassic v1.0.0\n\nCopyright DraroNo 2010\n\nProducers\nAlex Porter\nSam Whitfield\n\nProgramming\nAlex Porter\n\nArt\nJordan Reyes\n\nMusic\nTaylor Brooks\nCasey Lund\n\nSFX\nMorgan Ellery\nCasey Lund\n\nQA\nRiley Hart\nDrew Kessler\n";
        public const string CHOOSE_UNIT = "CHOOSE YOUR TRIBE";
        public const string NO_ACHIEVEMENTS_EARNED = "No Trophies\nearned yet";
        /// <summary>
        /// Index 17, the last entry, is the same position the victory screen uses for its animation
        /// rows.
        /// </summary>
        public static string[] DINO_NAME = { "Triceratops", "Parasaurolophus", "Stygimoloch", "Apatosaurus", "Utahraptor", "Pterodactyl", "Dilophosaurus", "Plesiosaurus", "Euoplocephalus", "Ichthyostega", "Pteranodon", "Mastodon", "Ichthyosaurus", "Beipiaosaurus", "Dimorphodon", "Allosaurus", "Quetzalcoatlus", "T_Rex" };
        public static string[] HUMAN_NAME = { "Grunt", "Smelly", "Chef", "Javaliner", "Shock Troops", "Ornithopter", "SlingShot", "Swimmer", "TrapBuilder", "Canoe", "Banana-pult", "Boulder", "Raft", "Medic", "Warrior", "Coconut-o-pult", "Beast Master", "RainDancer" };
        public static string[] HUMAN_DESCRIP = { "Basic unit, not too fast, not\ntoo strong, not too bright", "Smells so bad, dinos will \nchange lanes to avoid him", "Anybody hungry?", "Throws javelin then normal\nattack", "Fast but weak, shock troops \noverwhelm the enemy with numbers", "YAY! A flying human!", "Good at ranged attacks, not so much melee", "Basic water caveman", "Builds a trap that stays in\nplace until sprung", "fight on the water!", "High powered mobile artilery", "kills everything in its lane", "Get your mid sized units in the water", "Heals your troops", "This guy knows how to fight", "Shoots coconuts at\nunsuspecting dinos", "use dinos against themselves", "Invokes lightning from the sky" };
        public static string[] DINO_DESCRIP = { "Basic dino unit", "Headbutts opponents, pushing them back", "foot soldier", "slower but tougher", "fastest dino!", "Yay! A flying dino!", "spits acid", "Nessie's Grandpa", "damages units in adjacent lanes", "amphibious dino", "Drops rocks on unsuspecting humans", "nothing stops a mastodon", "Like flipper but with more teeth", "doesn't stay in one lane", "walks or flies", "Cruisin' for a bruisin", "picks up your cavemen and flies away with them", "strongest dino" };
        /// <summary>
        /// Three names. The victory screen raises Score.difficulty and grants trophy 13 when it
        /// reaches 2, and that trophy's description names IMPOSSIBLE, the third entry here.
        /// </summary>
        public static string[] DIFFICULTY = { "Easy", "Hard", "Impossible"};
        /// <summary>
        /// 14 trophies, indexed like Score.Achievement. The victory screen grants 1, 12 and 13,
        /// whose descriptions cover finishing the dino campaign and unlocking the HARD and
        /// IMPOSSIBLE difficulties.
        /// </summary>
        public static string[] ACHIEVE_NAMES = { "10K", "LIZARD KING", "PERFECTIONIST", "ROCK-SMITH", "CLAN CHIEF", "HIGH ROLLER", "SHARPSHOOTER", "PROBLEM SOLVER", "MARATHONIST", "SUGAR MAMA", "NOTHING BUT BEAK","WILLY TELL","PUYO MASTER","PUYO VISIONARY"};
        public static string[] ACHIEVE_DESCRIP = { "You surpassed 10.000 points!","You finished the Dino Campaing","You got 3 perfects in a row", "Cascade of 3", "You finished the Human campaign!", "Won with 2 or more expensive units","Over 95% accuracy in the slingshot game","You cleared all puzzle levels","You cleared all run levels","You cleared all feeding levels","Over 95% accuracy in the feed level","Cleared all slingshot levels", "You unlocked HARD difficutly", "You unlocked IMPOSSIBLE difficutly" };
        /// <summary>
        /// 12 tutorial steps in order. Some entries are blank, so the step count and the number of
        /// visible texts differ.
        /// </summary>
        public static string[] TUTORIAL_TEXTS = { "WELCOME CHIEF! ME ARE\nMAGUUK, ME HELP\nGOOD-GOOD","OVER HERE ARE BOARD.\nMYSTIC STONES FALL HERE.","ROTATE WITH     , SPEED UP\n\nWITH     ,\n\nSIDE TO SIDE WITH   ","","ENOUGH STONE OF SAME\nCOLOR MAKE CAVEMAN\nAT SUMMON CIRCLE","MOVE SUMMON CIRCLE WITH  ","BIGGER COMBO MAKE\nBIGGER CAVEMAN","","MEAN DINOS ATTACK FROM\nRIGHT. CHIEF MAKE MANY\nCAVEMAN TO FIGHT!","","IF DINO PASS OUR DEFENSE,\nWE OUCHY, IF WE PASS THEM,\nDINO OUCHY!","CHIEF SMART! CHIEFF GET IT\nALLREADY! LETS GET\nSTARTED!" };
    }
}
