/*
 * Declares an empty MESSAGES class that has no members at all.
 */
namespace QuabeNix
{
    class MESSAGES
    {
    }
}
