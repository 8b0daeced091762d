/*
 * Holds global limits: demo time and maximum counts of particles, messages and power-ups.
 */
namespace QuabeNix
{
    internal class SETTINGS
    {
        public const int DEMO_TIME = 360000;
        public const int MAX_PARTICLES = 200;
        public const int MAX_MESSAGES = 5;
        public const int MAX_POWER_UPS = 50;
    }
}
