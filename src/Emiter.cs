/*
 * Moves a particle emitter and spawns particles from it in one of two modes, chosen by the
 * constructor. The first mode launches an emitter that steers toward a point 100 units above a
 * target. It trails a particle every update, and on landing it sets off an explosion and adds a
 * unit through ActorManager. The second mode stays in place and sprays particles around a fixed
 * direction. Both modes do nothing once IsIdle is set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace QuabeNix
{
    class Emiter : Actor
    {
        /// <summary>
        /// Launch mode: type 1 routes update into the homing branch. unitType must be a valid index
        /// into PuyoScreen.a_hwalk and a_hattack, because landing reads both arrays with it.
        /// </summary>
        public Emiter(Vector2 initialSpeed, Vector2 initialPos, Vector2 targetPos, Color col, int unitType)
        {
            speed = 10;
            velocity = initialSpeed;
            target = targetPos;
            Position = initialPos;
            color = col;
            type = 1;
            unitToSpawn = unitType;
        }
        /// <summary>
        /// Spray mode: type keeps its default of 0, so update takes the spray branch. unitToSpawn
        /// stays -1, but that branch never reads it.
        /// </summary>
        public Emiter(Vector2 direction, Vector2 initialPos, float _size, float var, Color col)
        {
            speed = 10;
            spewDirection = direction;
            Position = initialPos;
            color = col;
            variation = var;
            size = _size;
        }

        private int emitDelay;
        private Vector2 spewDirection;
        private Vector2 target;
        private Vector2 sumOfForces;
        private int unitToSpawn = -1;
        private int type;
        private float variation;
        private Vector2 newDirection;

        public override void update(int timer)
        {
            if (!IsIdle)
            {
                // The steering force and the velocity are both normalised, so velocity ends each
                // step as a unit direction. Travel distance then comes from speed alone.
                sumOfForces = (target-100*Vector2.UnitY - Position) / 10;
                sumOfForces.Normalize();
                velocity += sumOfForces;
                velocity.Normalize();
                emitDelay += timer;
                if (type == 1)
                {
                    ActorManager.addParticle(Position, Vector2.Normalize(Vector2.Transform(velocity, Matrix.CreateRotationZ(Game1.NextRandom(628) / 100 - (float)(Math.PI)))) / 7, color, Game1.NextRandom(0, 12));
                    // A distance squared under 100 means the emitter is within 10 units of the
                    // point above the target.
                    if (Vector2.DistanceSquared(Position, target - 100 * Vector2.UnitY) < 100)
                    {
                        IsIdle = true;
                        ActorManager.explosion(target - 100 * Vector2.UnitY, -Vector2.UnitY * 30, 100, 5, color);
                        // The explosion happens 100 units above the target, but the unit is placed
                        // at the target itself.
                        ActorManager.addUnit(unitToSpawn, target, PuyoScreen.a_hwalk[unitToSpawn], PuyoScreen.a_hattack[unitToSpawn], 1);
                    }
                    velocity.Y += 0.01f;
                    Position += velocity * speed;
                    // Passing the target's X also lands it, so the launch always finishes even if
                    // the proximity check is missed; an emitter that landed above does not land twice.
                    if (!IsIdle && Position.X > target.X)
                    {
                        IsIdle = true;
                        ActorManager.explosion(target - 100 * Vector2.UnitY, -Vector2.UnitY * 30, 100, 5, color);
                        ActorManager.addUnit(unitToSpawn, target, PuyoScreen.a_hwalk[unitToSpawn], PuyoScreen.a_hattack[unitToSpawn], 1);
                    }
                    // Speed starts at 10 and rises by 0.01 per update. The second test holds it at
                    // 20, so it takes 1000 updates to reach that cap.
                    if (speed < 200) speed += 0.01f;
                    if (speed > 20) speed = 20;
                }
                else
                {
                    // Spray mode adds ten particles on every update. Nothing in this branch sets
                    // IsIdle, so it keeps spraying until something else stops it.
                    for (int i = 0; i < 10; i++)
                    {
                        // Each particle's direction is spewDirection rotated by a random angle.
                        // The angle is a draw scaled by variation, less half of variation, so it
                        // spreads on both sides of the base direction.
                        Matrix mat = Matrix.CreateRotationZ(Game1.NextRandom((int)(variation * 100)) / 100 - variation / 2);
                        Vector2.Transform(ref spewDirection, ref mat, out newDirection);
                        // The position is jittered a few pixels on each axis. A colour draw below
                        // 2 uses the emitter's colour, and any other draw gives white.
                        ActorManager.addParticle(Position + Vector2.UnitX * (Game1.NextRandom(10) - 5) + Vector2.UnitY * (Game1.NextRandom(3) - 2), newDirection * (0.5f + Game1.NextRandom(10) / 10), Game1.NextRandom(10) < 2 ? color : Color.White, size * (0.5f + Game1.NextRandom(5) / 10), true, 3);
                        emitDelay = 0;
                    }
                }
            }
        }
    }
}
