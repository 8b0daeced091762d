/*
 * Holds the three main-menu item labels as a static string array.
 */
namespace QuabeNix
{
    internal class MAIN_MENU
    {
        public static string[] ITEMS = new string[] { "NEW GAME", "HIGHSCORES", "QUIT" };
    }
}
