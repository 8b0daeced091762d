/*
 * A raft that carries one land unit. While empty, it picks up the first non-idle land unit within
 * 10 of it, takes that unit out of the unit list, copies its damage and starts sailing right.
 * While occupied, each update runs the rider's own update and pins it to the raft. Draw bobs the
 * raft and rider together, drawing the rider from its human walk or attack sheet. q holds the
 * bobbing phase, and reset returns it to 0.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
namespace QuabeNix
{
    class Raft : Human
    {
        public Human sailor;
        public bool empty = true;
        /// <summary>
        /// The bobbing phase advances by timer/300, so a full cycle of 2π takes about 1885 timer
        /// units, and Draw turns it into a vertical offset of up to 5 either way.
        /// </summary>
        private float q;
        public Raft(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack, int strength)
            : base(pos, vel, name, animWalk, animAttack, strength)
        {
        }

        public override void Draw(SpriteBatch sb)
        {
            sb.Draw(Anim.texture, Position + Vector2.UnitY * (float)Math.Sin(q) * 5, Anim.getCurrentModuleRect(0), color, 0, new Vector2(Anim.getModuleWidth() / 2, Anim.getModuleHeight()), 1f, SpriteEffects.None, 0);
            if (!empty)
            {
                if (attacking)
                {
                    // An attacking rider cycles its attack frames by Frame modulo the sheet's
                    // count.
                    sb.Draw(PuyoScreen.a_hattack[sailor.type].texture, Position + Vector2.UnitY * (float)Math.Sin(q) * 5, PuyoScreen.a_hattack[sailor.type].getCurrentModuleRect(Frame % PuyoScreen.a_hattack[sailor.type].count), color, 0, new Vector2(PuyoScreen.a_hattack[sailor.type].getModuleWidth() / 2, PuyoScreen.a_hattack[sailor.type].getModuleHeight()), 1f, SpriteEffects.None, 0);
                }
                else
                {
                    // A walking rider uses getRidingFrame's back-and-forth frame sequence.
                    sb.Draw(PuyoScreen.a_hwalk[sailor.type].texture, Position + Vector2.UnitY * (float)Math.Sin(q) * 5, PuyoScreen.a_hwalk[sailor.type].getCurrentModuleRect(getRidingFrame(Frame)), color, 0, new Vector2(PuyoScreen.a_hwalk[sailor.type].getModuleWidth() / 2, PuyoScreen.a_hwalk[sailor.type].getModuleHeight()), 1f, SpriteEffects.None, 0);
                }
            }
            base.Draw(sb);
        }

        /// <summary>
        /// Maps any frame to a 16-step swing around the middle of the rider's sheet: with n = 10,
        /// frames 0 to 15 give 1 up to 9 and then back down to 2, and the pattern repeats.
        /// </summary>
        private int getRidingFrame(int _frame)
        {
            int n = 0;
            if (attacking)
            {
                n = PuyoScreen.a_hattack[sailor.type].count;
            }
            else
            {
                n = PuyoScreen.a_hwalk[sailor.type].count;
            }
            
            switch (_frame % 16)
            {
                case 0:
                    return n / 2 - 4;
                case 1:
                    return n / 2 - 3;
                case 2:
                    return n / 2 - 2;
                case 3:
                    return n / 2 - 1;
                case 4:
                    return n / 2;
                case 5:
                    return n / 2 + 1;
                case 6:
                    return n / 2 + 2;
                case 7:           
                    return n / 2 + 3;
                case 8:
                    return n / 2 + 4;
                case 9:
                    return n / 2 + 3;
                case 10:
                    return n / 2 + 2;
                case 11:
                    return n / 2 + 1;
                case 12:
                    return n / 2;
                case 13:
                    return n / 2 - 1;
                case 14:
                    return n / 2 - 2;
                case 15:
                    return n / 2 - 3;
            }
            return -1;
        }

        public override void updateAnim(int timer)
        {
            animTimer += timer;
            // Frames step on a fixed delay of 35 instead of anim.speed, and animFrame is not
            // wrapped in this method.
            if (animTimer >= 35)
            {
                animFrame++;
                animTimer = 0;
                if (!attacking && state == 0)
                    Position += velocity * speed;
            }
        }

        public override void reset()
        {
            q = 0;
            base.reset();
        }

        public override void update(int timer)
        {
            q += timer / 300f;
            if (empty)
            {
                foreach (Human unit in ActorManager.units)
                {
                    // Only units whose type lies inside STATS.UNIT_TERRAIN and whose terrain is
                    // LAND can board, and only from a distance under 10.
                    if (unit.type < STATS.UNIT_TERRAIN.Length)
                    if (STATS.UNIT_TERRAIN[unit.type] == LANE_TYPE.LAND && ! unit.IsIdle)
                    if ((unit.Position - Position).Length() < 10 )
                    {
                        unit.IsIdle = true;
                        sailor = unit;
                        // The rider leaves the unit list and the raft takes on its damage. One
                        // rider only: the search stops here.
                        ActorManager.unitsToRemove.Add(unit);
                        damage = unit.damage;
                        // Once occupied, the raft moves right by 2 per frame step at speed 1.
                        velocity = Vector2.UnitX * 2;
                        speed = 1;
                        empty = false;
                        break;
                    }
                }
            }
            else
            {
                if (sailor != null)
                {
                    // The rider gets state 1 and runs its own update, then its position is set to
                    // the raft's, so any movement from its own update is undone.
                    sailor.state = 1;
                    sailor.update(timer);
                }
                sailor.Position = this.Position;
                base.update(timer);
            }
        }
    }
}
