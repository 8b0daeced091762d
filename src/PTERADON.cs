/*
 * Holds two rock offset constants: 0 on the x axis and 30 on the y axis.
 */
namespace QuabeNix
{
    internal class PTERADON
    {

        public const int ROCK_OFFSET_X = 0;
        public const int ROCK_OFFSET_Y = 30;
    }
}
