/*
 * Two kinds of confirmation: closing or resetting.
 */
namespace QuabeNix
{
    enum CONFIRMATION_TYPE
    {
        CLOSE,
        RESET
    }
}
