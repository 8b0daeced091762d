/*
 * Holds balance numbers: starting player and dino life, a minimum combo, and parallel per-type
 * tables of attack, life, speed and lane terrain. There are 18 dino types and 18 human types.
 * Every table on one side is indexed by the same unit type number, in the column order given by
 * the header comments. An entry added to one table therefore has to be added at the same position
 * in every table on that side.
 */
namespace QuabeNix
{
    internal class STATS
    {

        public const int PLAYER_LIFE = 150;
        public const int DINO_STARTING_LIVES = 150;
        public const int MIN_COMBO = 3;

        //                                                              QUTZ  IGU  GAL  QUET TRI  PACH RAPT BROA RHINO T-REX CAR  PTERO GRIP PALEO ALLO OVI JUV  SPINO
        public static int[] DINO_ATTACK = new int[] { 5,   5,   7,   5,   8,   7,   10,  6,   10,  8,   8,   15,  8,   8,   10,  25,  10,  30  };
        /// <summary>
        /// Per-type dino life ranges from 30 to 120, and the highest value, 120, is at index 17.
        /// </summary>
        public static int[] DINO_LIFE =   new int[] { 30,  40,  40,  45,  35,  40,  50,  55,  65,  40,  45,  100, 35,  35,  40,  100, 50,  120 };
        /// <summary>
        /// All 18 dino speeds are negative, from -0.5 to -6.25, while every human speed below is
        /// zero or positive, so the two sides carry opposite signs.
        /// </summary>
        public static float[] DINO_SPEED = new float[] { -1f, -1f, -1f, -0.5f, -5f,  -4f, -1.75f, -3f ,-1.75f, -1f, -4.5f, -.65f, -6.25f, -5f, -0.75f, -2f, -6f, -1.25f };

        //                                                           SOLD TORS ROJO GEO CAV  NEAN ARQU HOMO MAGI JIN BIGF ALIE FAST FOEG CAO UBER PROF CPTN
        public static int[] HUMAN_ATTACK = new int[] { 5,   7,   5,   7,   7,   8,   10,  6,   10,  13,  13,  100, 0,   5,   25,  16,  15,  70 };
        /// <summary>
        /// Human life ranges from 10, at index 17, up to 100.
        /// </summary>
        public static int[] HUMAN_LIFE =   new int[] { 30,  40,  40,  30,  30,  40,  50,  30,  35,  50,  100, 100, 70,  55,  100, 75,  65,  10 };
        /// <summary>
        /// Indices 12 and 15 have speed 0, and index 12 also has 0 attack in HUMAN_ATTACK.
        /// </summary>
        public static float[] HUMAN_SPEED = new float[] { 1.25f, 0.75f, 1f, 1.25f, 6f, 3.5f, 1f, 3f, 1.25f, 2.5f, 1f, 10f, 0f, 5f, 1.75f, 0f, 1.5f, 1.5f };

        /// <summary>
        /// Human terrain: index 5 is BOTH, indices 7, 9 and 12 are WATER, and all the others are
        /// LAND.
        /// </summary>
        public static LANE_TYPE[] UNIT_TERRAIN = new LANE_TYPE[] { LANE_TYPE.LAND,   LANE_TYPE.LAND, LANE_TYPE.LAND, LANE_TYPE.LAND,
                                                                       LANE_TYPE.LAND, LANE_TYPE.BOTH, LANE_TYPE.LAND, LANE_TYPE.WATER,                                                               
                                                                       LANE_TYPE.LAND, LANE_TYPE.WATER, LANE_TYPE.LAND, LANE_TYPE.LAND,                                                             
                                                                       LANE_TYPE.WATER, LANE_TYPE.LAND, LANE_TYPE.LAND, LANE_TYPE.LAND,                                                              
                                                                       LANE_TYPE.LAND, LANE_TYPE.LAND };

        /// <summary>
        /// Dino terrain: indices 5, 9, 10 and 16 are BOTH, indices 7 and 12 are WATER, and the rest
        /// are LAND.
        /// </summary>
        public static LANE_TYPE[] DINO_TERRAIN = new LANE_TYPE[] { LANE_TYPE.LAND, LANE_TYPE.LAND, LANE_TYPE.LAND, LANE_TYPE.LAND,                         
                                                                       LANE_TYPE.LAND, LANE_TYPE.BOTH, LANE_TYPE.LAND, LANE_TYPE.WATER,                                                              
                                                                       LANE_TYPE.LAND, LANE_TYPE.BOTH, LANE_TYPE.BOTH, LANE_TYPE.LAND,                                                               
                                                                       LANE_TYPE.WATER, LANE_TYPE.LAND, LANE_TYPE.LAND, LANE_TYPE.LAND,                                                              
                                                                       LANE_TYPE.BOTH, LANE_TYPE.LAND };
    }
}
