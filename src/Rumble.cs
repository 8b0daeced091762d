/*
 * Tracks one gamepad vibration. newRumble starts the motors and sets a countdown. Each update then
 * subtracts the elapsed time; once Length reaches zero or below, it stops vibration for the stored
 * player and marks the rumble idle. The constructor only records the player and the length, so
 * vibration actually begins with newRumble.
 */
namespace QuabeNix
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;

    class Rumble
    {
        public int Length;
        public bool isIdle = true;
        private PlayerIndex player;

        public Rumble(PlayerIndex pi, int length, float left, float right)
        {
            isIdle = false;
            Length = length;
            player = pi;
        }
        public void newRumble(PlayerIndex pi, int length, float left, float right)
        {
            isIdle = false;
            Length = length;
            player = pi;
           GamePad.SetVibration(pi, left, right);
        
        }
        public void update(int timer)
        {
            Length -= timer;
            if (Length <= 0)
            {
                GamePad.SetVibration(player, 0, 0);
                isIdle = true;
            }
        }

    }
}
