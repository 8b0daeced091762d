/*
 * Holds one float conversion constant, MILLIS_TO_MINUTES, for scaling a time value.
 */
namespace QuabeNix
{
    internal class MATH
    {
        public const float MILLIS_TO_MINUTES = 0.0002778f;
    }
}
