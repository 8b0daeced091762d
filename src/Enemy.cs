using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
    /// <summary>
    /// Derived class from Actor
    /// </summary>
    class Enemy : Actor
    {
        /// <summary>
        /// Hits counted by wasHit, kept apart from the lives used in combat.
        /// </summary>
        public int _lives = 1;
        public bool specialCollisions;
        public bool specialDraw;
        public float scale = 1;

        /// <summary>
        /// Constructor
        /// </summary>
        public Enemy()
        {
            // Only this constructor turns on the special flags and leaves them set; the other
            // constructor leaves them false.
            this.specialCollisions = true;
            this.specialDraw = true;
            IsIdle = false;
        }
        /// <summary>
        /// Base constructor
        /// </summary>
        /// <param name="pos">Position</param>
        /// <param name="vel">Velocity/Speed</param>
        /// <param name="ani">Animation</param>
        public Enemy(Vector2 pos, Vector2 vel, ref Animation ani) : base(pos, vel, ani)
        {
        }
        
        /// <summary>
        /// Decreases the remaining hits of the enemy
        /// </summary>
        public override void wasHit()
        {
            this._lives--;
        }
        /// <summary>
        /// Update method
        /// </summary>
        /// <param name="timer">Current time</param>
        public override void update(int timer)
        {
            base.update(timer);
        }
        /// <summary>
        /// Draw method
        /// </summary>
        /// <param name="sb">Sprite Batch</param>
        /// <param name="offset">Offset</param>
        public virtual void draw(SpriteBatch sb, Vector2 offset)
        {

        }
    }
}
