/*
 * Holds the in-game menu's four item labels as a static string array.
 */
namespace QuabeNix
{
    internal class IGMENU
    {
        public static string[] ITEMS = new string[] { "resume", "options", "restart", "end game" };

    }
}
