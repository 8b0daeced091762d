/*
 * Wraps XACT audio for the game, keeping one engine, sound bank, wave bank and the current music
 * cue in static fields shared by all callers. Constructing an instance loads the banks, and update
 * must then run every frame to advance the engine and push the "Pitch" and "Volume" variables onto
 * the music cue. playMusic either swaps the track at once or records nextCue and raises
 * volumeDown. The swap then happens inside update once musicVol falls below zero. Play fires
 * one-off sound effects at sfxVol.
 */
using System;
using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework.Input;

namespace QuabeNix
{
    public class MusicManager
    {
        /// <summary>
        /// Created in LoadContent; update calls engine.Update every frame, which XACT needs in
        /// order to advance playing cues.
        /// </summary>
        public static Microsoft.Xna.Framework.Audio.AudioEngine engine;
        public static Microsoft.Xna.Framework.Audio.WaveBank wavebank;
        public static Microsoft.Xna.Framework.Audio.SoundBank soundbank;

        

        public static Microsoft.Xna.Framework.Audio.Cue music;

        /// <summary>
        /// Two separate Cue objects are fetched for the same "SFX_Move Down" sound, so each can be
        /// played or stopped on its own.
        /// </summary>
        public static Microsoft.Xna.Framework.Audio.Cue puyoDrop;
        public static Microsoft.Xna.Framework.Audio.Cue puyoDrop2;

        /// <summary>
        /// Passed straight to the cue "Volume" variable, so these use the sound bank's own scale
        /// rather than 0 to 1.
        /// </summary>
        public static float sfxVol = 100;
        public static float musicVol = 100;

        public static bool volumeDown = false;
        public static bool volumeUp = false;

        /// <summary>
        /// Cue name stored by a non-immediate playMusic call and started by update once musicVol
        /// drops below zero.
        /// </summary>
        public static string nextCue;

        /// <summary>
        /// Starts at 50 and climbs only while raisingPitch is set; regulatePitch puts both back.
        /// </summary>
        static float musicPitch = 50;
        static bool raisingPitch = false;

        public MusicManager()
        {
            LoadContent();




        }

        public static void regulatePitch(){
            raisingPitch = false;
            musicPitch = 50;
        }

        /// <summary>
        /// Advances the engine, then the pitch ramp, then the volume clamp and the queued track
        /// switch, and pushes both variables to the current cue.
        /// </summary>
        public void update(int time)
        {
            engine.Update();


            // At 0.03 per update, climbing from 50 to the 100 cap takes about 1667 updates.
            if (raisingPitch && musicPitch < 100)
            {
                musicPitch += .03f;

            }

            if (music != null)
            {
                music.SetVariable("Pitch", musicPitch);
            }


            if (musicVol > 100)
            {
                musicVol = 100;
            }

            // The queued track starts here, and its Volume is taken from the still-negative
            // musicVol. musicVol is then set to 0, and the step below pushes that 0 to the new cue
            // in the same update.
            if (musicVol < 0)
            {
                volumeDown = false;
                playMusic(nextCue, true);
                musicVol = 0;
            }

            if (music != null)
            {
                music.SetVariable("Volume", musicVol);
            }

        }



        public static void raisePitch(){
            raisingPitch = true;
        }


        /// <summary>
        /// Loads the engine first because both banks take it in their constructors.
        /// </summary>
        public void LoadContent()
        {
            engine = new Microsoft.Xna.Framework.Audio.AudioEngine("Content/audioengine.xgs");
            soundbank = new Microsoft.Xna.Framework.Audio.SoundBank(engine, "Content/sound bank.xsb");
            wavebank = new Microsoft.Xna.Framework.Audio.WaveBank(engine, "Content/wave bank.xwb");

            engine.Update();

            //drop sound
            puyoDrop = soundbank.GetCue("SFX_Move Down");
            puyoDrop2 = soundbank.GetCue("SFX_Move Down");



        }

        public static void Stop(Microsoft.Xna.Framework.Audio.Cue cue)
        {
            cue.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
        }

        /// <summary>
        /// When immediate is false, nothing stops or starts here. The change waits for update to
        /// see musicVol below zero.
        /// </summary>
        public static void playMusic(string Name, bool immediate)
        {
            if (immediate)
            {
                //stop playing background first
                if (music != null)
                {
                    music.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                    
                }



                music = soundbank.GetCue(Name);
                music.SetVariable("Volume", MusicManager.musicVol);
                music.Play();
                volumeDown = false;
            }
            else
            {
                volumeDown = true;
                nextCue = Name;
            }
        }


        /// <summary>
        /// A new cue is fetched for each call. Any exception while fetching, setting volume or
        /// playing is caught and logged as a missing cue, so a bad name never reaches the caller.
        /// </summary>
        public static void Play(string Name)
        {
            Microsoft.Xna.Framework.Audio.Cue c = null;
            try
            {


                c = soundbank.GetCue(Name);
                c.SetVariable("Volume", sfxVol);
                c.Play();
            }
            catch
            {
                Console.WriteLine("***SOUND ERROR*** --- could not find " + Name + ". No such cue");
            }



        }


    }
}
