/*
 * A Human whose shown frame tracks remaining lives: it starts with 30, shows frame 0, 1 or 2 as
 * lives fall past 20 and 10, and goes idle once lives reach zero. After that, update leaves Frame
 * unchanged.
 */
namespace QuabeNix
{
    class Food : Human
    {

        public Food(Microsoft.Xna.Framework.Vector2 pos, Microsoft.Xna.Framework.Vector2 vel, int name, Animation animWalk, Animation animAttack, int strength)
            : base(pos, vel, name, animWalk, animAttack, strength)
        {
            this.lives = 30;
            this.totalLives = lives;
        }

        public override void  update(int timer)
        {
            if (!IsIdle)
            {
                // Example: lives 25 gives frame 0, 15 gives frame 1, and 5 or 0 gives frame 2.
                if (lives > 20)
                {
                    Frame = 0;
                }
                else if (lives > 10)
                {
                    Frame = 1;
                }
                else
                {
                    Frame = 2;
                }

                if (lives <= 0)
                {
                    IsIdle = true;
                }
            }
        }

    }
}
