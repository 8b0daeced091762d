/*
 * The sections a help screen can be in.
 */
namespace QuabeNix
{
    enum HelpState { main, about, game, human, dino, gem }
}
