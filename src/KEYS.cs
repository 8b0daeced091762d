/*
 * Holds key-repeat timing: a wait before repeating starts and the delay between repeats.
 */
namespace QuabeNix
{
    internal class KEYS
    {
        public const int TIME_TILL_REPEAT = 500;
        public const int REPEAT_DELAY = 100;
    }
}
