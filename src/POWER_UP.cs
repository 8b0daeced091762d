/*
 * Holds power-up constants: one shared DURATION and a table of announcement strings, one per
 * power-up kind.
 */
namespace QuabeNix
{
    internal class POWER_UP
    {
        public const int DURATION = 5000;

        /// <summary>
        /// There are fourteen entries, so any index used to read this array must stay between 0 and
        /// 13.
        /// </summary>
        public static string[] MESSAGE = new string[] { "PowerBall Activated", "InertiaBall Activated", "MultiBall Activated",
                                                          "Pad Enlarged", "Lasers Activated", "Black Hole, ball lost", "Time Slow",
                                                          "Double Time", "Trajectory Display Activated", "1up", "Energy Boost",
                                                          "Force Field Activated", "Sticky Pad Activated", "Magnet Pad Activated"};
    }
}
