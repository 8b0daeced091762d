using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
    /// <summary>
    /// Main class, that determines how every unit or unit, enemy is
    /// </summary>
    public class Actor : IComparable
    {
        /// <summary>
        /// State 0 lets updateAnim move the actor when it is not attacking; any other value holds
        /// the position.
        /// </summary>
        public int state;
        public Vector2 acceleration;
        public bool attacking;
        Vector2 position;
        public Vector2 velocity;
        protected Animation anim;
        public int animFrame;
        public int animTimer;
        public Actor opponent;
        protected int attackTimer;
        float rotation;
        /// <summary>
        /// Two actors whose Y values are within 5 always compare as greater; otherwise the Y
        /// difference is cut to an integer, so 0.4 gives 0. This orders actors by height for
        /// drawing.
        /// </summary>
        public int CompareTo(object obj)
        {
            // The cast throws if obj is not an Actor.
            Actor Actor = (Actor)obj;
            if (Math.Abs(Actor.position.Y - position.Y) < 5)
                return 1;
            else
                return (int)(this.position.Y - (Actor).position.Y);
        }

        /// <summary>
        /// A null on either side returns 1 instead of throwing, so a null can be passed in.
        /// </summary>
        public static int Compare(Actor x, Actor y)
        {
            if (x == null || y == null)
            {
                // A null on either side always counts as greater.
                return 1;
            }

            return x.CompareTo(y);
        }

        public Color color = Color.White;
        public float size = 1;
        public int totalLives = 10;
        bool idle = true;
        public float speed = 1;
        public int damage = 1;
        public int lives = 10;

        public int type;

        /// <summary>
        /// Empty constructor
        /// </summary>
        public Actor()
        {
            // Every constructor starts the actor active, even though the idle field is initialised
            // to true.
            this.IsIdle = false;
        }

        public virtual void Draw(SpriteBatch sb)
        {
        }

        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="pos">Vector2 position</param>
        /// <param name="speed">Vector2 speed</param>
        /// <param name="ani">Animation animation</param>
        public Actor(Vector2 pos, Vector2 speed, Animation ani)
        {
            this.position = pos;
            this.velocity = speed;
            this.anim = ani;
            this.IsIdle = false;
        }
        /// <summary>
        /// Основной контсруктор
        /// </summary>
        /// <param name="pos">Vector2 position</param>
        /// <param name="speed">Vector2 speed</param>
        /// <param name="ani">Animation animation</param>
        /// <param name="accel">Vector2 acceleration</param>
        public Actor(Vector2 pos, Vector2 speed, Animation ani, Vector2 accel)
        {
            this.position = pos;
            this.velocity = speed;
            this.anim = ani;
            this.acceleration = accel;
            this.IsIdle = false;
            // Speed is set to 1 here, even though the field already starts at 1.
            this.speed = 1;
            
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pos">Vector2 position</param>
        /// <param name="speed">Vector2 speed</param>
        public Actor(Vector2 pos, Vector2 speed)
        {
            this.position = pos;
            this.velocity = speed;
            this.IsIdle = false;
        }
        /// <summary>
        /// Measures what to do with elements that are hit
        /// </summary>
        public virtual void wasHit()
        {
        }
        /// <summary>
        /// Property to determine if element moves
        /// </summary>
        /// <param name="val">Sets or gets value if an element is moving</param>
        public virtual bool IsIdle
        {
            get 
            {
                return this.idle;
            }
            set {
                this.idle = value;
            }
        }
        /// <summary>
        /// Position property with get and set value
        /// </summary>
        /// <param name="val">Sets or gets position of element</param>
        public Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                this.position = value;
            }
        }
        /// <summary>
        /// Animation property with get and set value
        /// </summary>
        /// <param name="val">Sets or gets animation of element</param>
        public Animation Anim
        {
            get
            {
                return anim;
            }
            set
            {
                anim = value;
            }
        }
        /// <summary>
        /// Rotation property with get and set value
        /// </summary>
        /// <param name="val">Sets or gets rotation of element</param>
        public float Rotation
        {
            set
            {
                this.rotation = value;
            }
            get
            {
                return this.rotation;
            }
        }
        /// <summary>
        /// Animation frame property with get and set value
        /// </summary>
        /// <param name="val">Sets or gets animation frame of element</param>
        public int Frame
        {
            set
            {
                this.animFrame = value;
            }
            get
            {
                return this.animFrame;
            }
        }
        /// <summary>
        /// Updates element position and animation
        /// </summary>
        /// <param name="timer">Current time</param>
        public virtual void update(int timer)
        {
            // With no animation the actor moves every update; with an animation, movement happens
            // only on frame steps in updateAnim.
            if (this.IsIdle == false && anim == null)
            {
                velocity += acceleration;
                this.Position += velocity * speed;
            }
            if (anim != null)
            {
                updateAnim(timer);
            }
        }
        /// <summary>
        /// After the level should reset all elements
        /// </summary>
        public virtual void reset()
        {
            this.Frame = 0;
            this.attackTimer = 0;
            this.opponent = null;
        }
        /// <summary>
        /// Updates animatoin of element
        /// </summary>
        /// <param name="timer">Current time</param>
        public virtual void updateAnim(int timer)
        {
            animTimer += timer;
            // The time kept over anim.speed is thrown away when the timer is reset, so frames step
            // at most once per update.
            if (animTimer > anim.speed)
            {
                // Movement happens once per frame step, not once per update, so walking speed
                // depends on anim.speed.
                velocity += acceleration;
                animFrame++;
                animTimer = 0;
                if (attacking == false && this.state == 0)
                    Position += velocity * speed;
            }
            // The frame wraps only when it equals count exactly; a frame set above count is never
            // wrapped here.
            if (animFrame == anim.count) animFrame = 0;
        }
    }
}
