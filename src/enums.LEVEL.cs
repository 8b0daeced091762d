/*
 * Level and minigame kinds, from the tutorial levels through the terrain and timed levels to the
 * minigames.
 */
namespace QuabeNix
{
    enum LEVEL_TYPE {
        TUT_LEVEL,
        TUT_LEVEL1,
        SNOW_WATER,
        MID_RIVER,
        PLAINS,
        RIVER,
        SNOW,
        BIG_RIVER,
        WATER,
        TIMED_PLAIN,
        TIMED_RIVER,
        FEED_GAME,
        RUN_GAME,
        PUMP_IT_GAME,
        SHOOT_GAME,
        FROGGER_GAME,
        PUZZLE_GAME
    };
}
