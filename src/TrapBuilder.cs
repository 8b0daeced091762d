/*
 * A Human unit that stops from time to time to lay a trap. After 8000 ms of walking past the spawn
 * point it switches to its trap animation. It spawns a trap unit at its position partway through,
 * and goes back to walking when that animation ends.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
    class TrapBuilder : Human
    {
        public TrapBuilder(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack, Animation trAnim, int strength)
            : base(pos, vel, name, animWalk, animAttack, strength)
        {
            trapAnim = trAnim;
            
        }

        Animation trapAnim;

        /// <summary>
        /// Walking time in ms, counted only while not attacking and while right of
        /// PuyoScreen.spawnPoint.X. reset sets it back to 0.
        /// </summary>
        int walkingTime = 0;
        public override void update(int timer)
        {
            if (!attacking && Position.X > PuyoScreen.spawnPoint.X)
            {
                walkingTime+= timer;
            }
            if (walkingTime > 8000)
            {
                state = 1;
                walkingTime = 0;
                anim = trapAnim;
            }
            // Spawns once, on the update where the animation reaches frame 77 (animTimer is 0
            // only then); the trap animation needs at least 78 frames or no trap is laid.
            if (state == 1 && Frame == 77 && animTimer == 0)
            {
                ActorManager.addUnit(21, Position, PuyoScreen.a_trap, PuyoScreen.a_trap, 0);
            }
            // On the last trap frame the walk animation and frame 0 are restored before the base
            // update runs.
            if (state == 1 && Frame == Anim.count - 1)
            {
                anim = a_walk;
                state = 0;
                Frame = 0;   
            }
            base.update(timer);
        }

        public override void reset()
        {
            walkingTime = 0;
            base.reset();
        }
    }
}
