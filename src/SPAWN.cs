/*
 * Holds a single spawn DELAY constant of 6000 used for spawn timing.
 */
namespace QuabeNix
{
    class SPAWN
    { 
        public const int DELAY = 6000;
    }
}
