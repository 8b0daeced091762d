/*
 * Holds two constants: a negative float PTERO_SPEED and a TIPITO_HEIGHT of 200.
 */
namespace QuabeNix
{
    class FEED_MINI_GAME
    {
        public const float PTERO_SPEED = -10f;

        public const int TIPITO_HEIGHT = 200;
    }
}
