/*
 * Drives a healer unit with two states, walking (0) and healing (1). While walking, it picks an
 * injured, active unit below y = 255 from ActorManager.units and heads for a spot half a
 * sprite-module width left of it. If it finds none, it drifts right at half speed. Once it is
 * within 10 pixels of that spot, it starts its attack animation. On frame 46 it restores 15 lives
 * and returns to walking.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace QuabeNix
{
    class Medic : Human
    {
        public Medic(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack, int strength)
            : base(pos, vel, name, animWalk, animAttack, strength)
        {
            Console.WriteLine(name);
            // 13 also serves as this unit's index into Score.dinosKilled.
            type = 13;
        }

        bool foundPatient = false;
        Actor patient;
        public override void update(int timer)
        {
            // Any knockback is halved each update and applied until its squared length drops to
            // 0.4 or less, and then it is cleared.
            if (acceleration.LengthSquared() > 0.4f)
            {
                acceleration /= 2;
                Position += acceleration;
            }
            else acceleration = Vector2.Zero;

            if (state == 0)
            {
                foundPatient = false;
                patient = null;
                // The loop keeps overwriting patient, so the last qualifying unit in the list is
                // chosen.
                foreach (Actor u in ActorManager.units)
                {
                    if (!u.IsIdle && u != this && u.Position.Y > 255 && u.lives < u.totalLives)
                    {
                        velocity = Vector2.Normalize(u.Position - Vector2.UnitX * u.Anim.getModuleWidth() / 2 - Position);
                        foundPatient = true;
                        patient = u;
                    }
                }
                if (!foundPatient)
                    velocity = Vector2.UnitX/2;
                
            }
            if( patient != null && Math.Abs(Position.Y - patient.Position.Y) < 10 && Math.Abs(patient.Position.X - patient.Anim.getModuleWidth()/2 - Position.X) < 10)
            {
                state = 1;
                startAttack();
            }
            // For example, a patient at 90 of 100 lives goes to 105, then is clamped to 100.
            if (state == 1 && Frame == 46 && patient != null)
            {
                patient.lives += 15;
                if (patient.lives > patient.totalLives)
                    patient.lives = patient.totalLives;
                patient = null;
                startWalk();
                state = 0;
            }
            if (lives <= 0)
            {
                IsIdle = true;
                // The kill is counted only when PuyoScreen.PLAY_AS_DINOS is set.
                if (PuyoScreen.PLAY_AS_DINOS)
                    Score.dinosKilled[type]++;
            }
            // state:0 -> walking
            // state:1 -> healing
            updateAnim(timer);
        }
    }
}
