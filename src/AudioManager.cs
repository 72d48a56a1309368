/*
 * Wraps an XACT audio engine, one sound bank and one wave bank behind static calls. Sound effects
 * fire as one-shot cues looked up from an enum. Music tracks are kept as Cue objects in a
 * dictionary keyed by the track enum, so they can be paused, resumed and stopped later. Music cues
 * are created on demand, and a stopped cue is disposed and its slot set to null so the next
 * request builds a new one. Initialise must run before any play, pause or volume call, Update runs
 * once per frame, and ReleaseObjects tears down the banks and engine. The continue-screen helpers
 * pause the level music around a separate Continue track.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace SkinningSample
{
    public static class AudioManager
    {
        // HACK: an overall maximum value that the volume must not exceed, for sfx.  Normally an actual volume setting is between 0 0 1, and I want to do it
        // between 0 and 2.0f, but the value can't go over 1.0f.  So I scale down by multiplying - I could set the overall multiply to be anything here
        // but as far as saying 1.0f is the highest achieveable value, 0.95f is closest to 1.0f (this value can be set to anything below 1.0f, but to get 
        // maximum control I make it 0.95f and multiply it by my own range 0 to 2.0f, then the player can set anything between 0 to 1.9f
        private const float Hack_Overall_Max = 0.95f;

        /// <summary>
        /// Null until Initialise runs. The volume setters test the engine and do nothing before
        /// then, but the play, pause, resume, update and release calls use the engine and banks
        /// directly, so they need Initialise to have run first.
        /// </summary>
        private static AudioEngine audioEngine;
        private static SoundBank soundBank;
        private static WaveBank waveBank;

        /// <summary>
        /// Handles to the engine's SFX and Music categories, fetched in Initialise; every volume
        /// change is applied through these.
        /// </summary>
        private static AudioCategory sfxCategory;
        private static AudioCategory musicCategory;

        /// <summary>
        /// Last setting passed to a volume setter after the negative clamp but before scaling: a
        /// setting of 2.0 is stored as 2.0 here, while the category receives 1.9 for sfx or 3.8 for
        /// music.
        /// </summary>
        private static float sfxCategoryVolume;
        private static float musicCategoryVolume;

        /// <summary>
        /// Keyed by the int value of MusicNames. A key can hold a null Cue after
        /// RemoveManagedCueItem, and GetNewOrCurrentManagedCueItem treats that the same as a
        /// missing key by building a fresh cue.
        /// </summary>
        private static Dictionary<int, Cue> musicCues;

        /// <summary>
        /// Creates the dictionary before Initialise runs and starts both recorded volumes at 1.0;
        /// the engine, banks and categories stay empty until Initialise.
        /// </summary>
        static AudioManager()
        {
            AudioManager.audioEngine = null;
            AudioManager.soundBank = null;
            AudioManager.waveBank = null;

            AudioManager.sfxCategory = default( AudioCategory );
            AudioManager.musicCategory = default( AudioCategory );

            AudioManager.sfxCategoryVolume = 1.0f;
            AudioManager.musicCategoryVolume = 1.0f;

            AudioManager.musicCues = new Dictionary<int, Cue>();
        }

        public static void Initialise()
        {
            // The engine is created first because both banks are constructed against it.
            AudioManager.audioEngine = new AudioEngine( "Content\\BurningFist1.xgs" );
            AudioManager.soundBank = new SoundBank( audioEngine, "Content\\Sound Bank.xsb" );
            AudioManager.waveBank = new WaveBank( audioEngine, "Content\\Wave Bank.xwb" );

            // These names must match categories defined in the engine settings file; the volume
            // setters act only through these two handles.
            AudioManager.sfxCategory = audioEngine.GetCategory( "SFX" );
            AudioManager.musicCategory = audioEngine.GetCategory( "Music" );

            // Applies the default setting of 1.0 to both categories, so music receives 1.9 and sfx
            // receives 0.95.
            AudioManager.SetMusicVolume( 1.0f );
            AudioManager.SetSFXVolume( 1.0f );
        }

        /// <summary>
        /// Silences both categories and records 0 as both stored settings.
        /// </summary>
        private static void Debug_VolumeToZero()
        {
            AudioManager.SetMusicVolume( 0.0f );
            AudioManager.SetSFXVolume( 0.0f );
        }

        /// <summary>
        /// Delegates to StopAllLevelMusic, so it also stops all joypad rumble.
        /// </summary>
        public static void StopAnyMusic()
        {
            AudioManager.StopAllLevelMusic();
        }

        /// <summary>
        /// Covers the ten tracks mapped in CreateNewCue. StopMusic only looks at cues already in
        /// the dictionary, so a track that never started is skipped. Joypad rumble is stopped along
        /// with the music.
        /// </summary>
        public static void StopAllLevelMusic()
        {
            AudioManager.StopMusic( MusicNames.Slumz );
            AudioManager.StopMusic( MusicNames.Graveyard );
            AudioManager.StopMusic( MusicNames.TechLab );
            AudioManager.StopMusic( MusicNames.Mansion );
            AudioManager.StopMusic( MusicNames.BossMusic );
            AudioManager.StopMusic( MusicNames.Continue );
            AudioManager.StopMusic( MusicNames.FinalBossMusic );
            AudioManager.StopMusic( MusicNames.Ending_CaptainCheeselord );
            AudioManager.StopMusic( MusicNames.Ending_TheSleazyKing );
            AudioManager.StopMusic( MusicNames.Ending_ArmyofSin );

            SkinningSample.Input.Joypads.Rumble_StopAll();
        }

        /// <summary>
        /// Pauses each track that is currently playing. PauseMusic goes through
        /// GetNewOrCurrentManagedCueItem, so a track that has no cue yet gets one created and
        /// stored here, without it being played.
        /// </summary>
        public static void PauseAllLevelMusic()
        {
            AudioManager.PauseMusic( MusicNames.Slumz );
            AudioManager.PauseMusic( MusicNames.Graveyard );
            AudioManager.PauseMusic( MusicNames.TechLab );
            AudioManager.PauseMusic( MusicNames.Mansion );
            AudioManager.PauseMusic( MusicNames.BossMusic );
            AudioManager.PauseMusic( MusicNames.Continue );
            AudioManager.PauseMusic( MusicNames.FinalBossMusic );
            AudioManager.PauseMusic( MusicNames.Ending_CaptainCheeselord );
            AudioManager.PauseMusic( MusicNames.Ending_TheSleazyKing );
            AudioManager.PauseMusic( MusicNames.Ending_ArmyofSin );
        }

        /// <summary>
        /// Same as PauseAllLevelMusic but leaves Continue out, so the continue screen's own track
        /// keeps playing while the level music is paused.
        /// </summary>
        public static void PauseAllLevelMusic_ExceptContinue()
        {
            AudioManager.PauseMusic( MusicNames.Slumz );
            AudioManager.PauseMusic( MusicNames.Graveyard );
            AudioManager.PauseMusic( MusicNames.TechLab );
            AudioManager.PauseMusic( MusicNames.Mansion );
            AudioManager.PauseMusic( MusicNames.BossMusic );
            AudioManager.PauseMusic( MusicNames.FinalBossMusic );
            AudioManager.PauseMusic( MusicNames.Ending_CaptainCheeselord );
            AudioManager.PauseMusic( MusicNames.Ending_TheSleazyKing );
            AudioManager.PauseMusic( MusicNames.Ending_ArmyofSin );
        }

        /// <summary>
        /// Only cues in the paused state are resumed; as with pausing, a track with no cue gets one
        /// created and stored, and it stays silent.
        /// </summary>
        public static void ResumeAllLevelMusic()
        {
            AudioManager.ResumeMusic( MusicNames.Slumz );
            AudioManager.ResumeMusic( MusicNames.Graveyard );
            AudioManager.ResumeMusic( MusicNames.TechLab );
            AudioManager.ResumeMusic( MusicNames.Mansion );
            AudioManager.ResumeMusic( MusicNames.BossMusic );
            AudioManager.ResumeMusic( MusicNames.Continue );
            AudioManager.ResumeMusic( MusicNames.FinalBossMusic );
            AudioManager.ResumeMusic( MusicNames.Ending_CaptainCheeselord );
            AudioManager.ResumeMusic( MusicNames.Ending_TheSleazyKing );
            AudioManager.ResumeMusic( MusicNames.Ending_ArmyofSin );
        }

        /// <summary>
        /// Counterpart of PauseAllLevelMusic_ExceptContinue;
        /// ContinueMusicHack_LevelMusic_On_ContinueMusic_Off calls it after stopping the Continue
        /// track.
        /// </summary>
        public static void ResumeAllLevelMusic_ExceptContinue()
        {
            AudioManager.ResumeMusic( MusicNames.Slumz );
            AudioManager.ResumeMusic( MusicNames.Graveyard );
            AudioManager.ResumeMusic( MusicNames.TechLab );
            AudioManager.ResumeMusic( MusicNames.Mansion );
            AudioManager.ResumeMusic( MusicNames.BossMusic );
            AudioManager.ResumeMusic( MusicNames.FinalBossMusic );
            AudioManager.ResumeMusic( MusicNames.Ending_CaptainCheeselord );
            AudioManager.ResumeMusic( MusicNames.Ending_TheSleazyKing );
            AudioManager.ResumeMusic( MusicNames.Ending_ArmyofSin );
        }

        public static void StopContinueMusic()
        {
            AudioManager.StopMusic( MusicNames.Continue );
        }

        /// <summary>
        /// The order matters. The Continue jingle plays as a one-shot sound, the level music is
        /// paused with Continue excluded, and then PlayMusic receives Continue, the only name for
        /// which PlayMusic skips its stop-continue-and-resume step, so the paused tracks stay
        /// paused.
        /// </summary>
        public static void ContinueMusicHack_LevelMusic_Off_ContinueMusic_On()
        {
            AudioManager.PlaySound( SoundNames.Continue );
            AudioManager.PauseAllLevelMusic_ExceptContinue();
            AudioManager.PlayMusic( MusicNames.Continue );
        }

        /// <summary>
        /// Stopping Continue first also disposes its cue, so the next continue screen gets a new
        /// one. The level tracks that were paused then resume from where they left off.
        /// </summary>
        public static void ContinueMusicHack_LevelMusic_On_ContinueMusic_Off()
        {
            AudioManager.StopMusic( MusicNames.Continue );
            AudioManager.ResumeAllLevelMusic_ExceptContinue();
        }

        /// <summary>
        /// The two banks are disposed before the engine they were created with.
        /// </summary>
        public static void ReleaseObjects()
        {
            AudioManager.soundBank.Dispose();
            AudioManager.waveBank.Dispose();
            AudioManager.audioEngine.Dispose();
        }

        /// <summary>
        /// XACT needs AudioEngine.Update called once per game frame; cue state changes, such as a
        /// cue becoming stopped, are processed here.
        /// </summary>
        public static void Update()
        {
            AudioManager.audioEngine.Update();
        }

        /// <summary>
        /// Plays the named cue straight from the sound bank. No Cue object is kept, so the sound
        /// cannot be paused or stopped afterwards.
        /// </summary>
        public static void PlaySound( string sound )
        {
            AudioManager.soundBank.PlayCue( sound );
        }

        /// <summary>
        /// Maps each SoundNames value to a sound-bank cue name and fires it once. Several values
        /// share a cue: BlockHit and Hit2 both play Hit2, RobotHit1 and Hit1 play Hit1,
        /// ExplosionTiny and Flame1 play Flame1, and PlayerContinueYeah and IanAttackGrunt1 play
        /// IanAttackGrunt1. A value with no case plays nothing.
        /// </summary>
        public static void PlaySound( SoundNames name )
        {
            switch (name)
            {
                case SoundNames.Hit1:
                    AudioManager.soundBank.PlayCue( "Hit1" );
                    break;

                case SoundNames.Hit2:
                    AudioManager.soundBank.PlayCue( "Hit2" );
                    break;

                case SoundNames.BlockHit:
                    AudioManager.soundBank.PlayCue( "Hit2" );
                    break;

                case SoundNames.Flame1:
                    AudioManager.soundBank.PlayCue( "Flame1" );
                    break;

                case SoundNames.Flame2:
                    AudioManager.soundBank.PlayCue( "Flame2" );
                    break;

                case SoundNames.PunchWhoosh:
                    AudioManager.soundBank.PlayCue( "PunchWhoosh" );
                    break;

                case SoundNames.LandingSteps:
                    AudioManager.soundBank.PlayCue( "LandingSteps" );
                    break;

                case SoundNames.JumpIntoAir:
                    AudioManager.soundBank.PlayCue( "JumpIntoAir" );
                    break;

                case SoundNames.Crumple:
                    AudioManager.soundBank.PlayCue( "Crumple" );
                    break;

                case SoundNames.IanDeath:
                    AudioManager.soundBank.PlayCue( "IanDeath" );
                    break;

                case SoundNames.IanHurtLight:
                    AudioManager.soundBank.PlayCue( "IanHurtLight" );
                    break;

                case SoundNames.IanHurtHeavy:
                    AudioManager.soundBank.PlayCue( "IanHurtHeavy" );
                    break;

                case SoundNames.IanHiy:
                    AudioManager.soundBank.PlayCue( "IanHiy" );
                    break;

                case SoundNames.IanAttackGrunt1:
                    AudioManager.soundBank.PlayCue( "IanAttackGrunt1" );
                    break;

                case SoundNames.BadguyDeath:
                    AudioManager.soundBank.PlayCue( "BadguyDeath" );
                    break;

                case SoundNames.BadguyYeah:
                    AudioManager.soundBank.PlayCue( "BadguyYeah" );
                    break;

                case SoundNames.BadguyHurtHeavy:
                    AudioManager.soundBank.PlayCue( "BadguyHurtHeavy" );
                    break;

                case SoundNames.BadguyHurtLight:
                    AudioManager.soundBank.PlayCue( "BadguyHurtLight" );
                    break;

                case SoundNames.RobotFootstep:
                    AudioManager.soundBank.PlayCue( "RobotFootstep" );
                    break;

                case SoundNames.RobotRoar:
                    AudioManager.soundBank.PlayCue( "RobotRoar" );
                    break;

                case SoundNames.RobotFlame:
                    AudioManager.soundBank.PlayCue( "RobotBurner" );
                    break;

                case SoundNames.RobotMotor:
                    AudioManager.soundBank.PlayCue( "RobotMotor" );
                    break;

                case SoundNames.RobotHit1:
                    AudioManager.soundBank.PlayCue( "Hit1" );
                    break;

                case SoundNames.ExplosionSmall:
                    AudioManager.soundBank.PlayCue( "MicroRobotExplosion" );
                    break;

                case SoundNames.ExplosionTiny:
                    AudioManager.soundBank.PlayCue( "Flame1" );
                    break;

                case SoundNames.ExplosionBig:
                    AudioManager.soundBank.PlayCue( "RobotExplosion" );
                    break;

                case SoundNames.JumpBooster:
                    AudioManager.soundBank.PlayCue( "RobotBooster" );
                    break;

                case SoundNames.RobotMicroJump:
                    AudioManager.soundBank.PlayCue( "MicroRobotBooster" );
                    break;

                case SoundNames.RobotMiniStepAndMotor:
                    AudioManager.soundBank.PlayCue( "MiniRobot" );
                    break;

                case SoundNames.MiniRobotDetonation:
                    AudioManager.soundBank.PlayCue( "Detonate" );
                    break;

                case SoundNames.RobotMicroStepAndMotor:
                    AudioManager.soundBank.PlayCue( "MicroRobot" );
                    break;

                case SoundNames.Lightning:
                    AudioManager.soundBank.PlayCue( "Lightning" );
                    break;

                case SoundNames.MayorCackle:
                    AudioManager.soundBank.PlayCue( "MayorLaugh" );
                    break;

                case SoundNames.BadguyThrow:
                    AudioManager.soundBank.PlayCue( "BadguyThrow" );
                    break;

                case SoundNames.UISpeech_BurningFist:
                    AudioManager.soundBank.PlayCue( "TitleBurningFist" );
                    break;

                case SoundNames.ZombieGrown:
                    AudioManager.soundBank.PlayCue( "ZombieGrown" );
                    break;

                case SoundNames.ZombieShortGrown:
                    AudioManager.soundBank.PlayCue( "ZombiePopup" );
                    break;

                case SoundNames.ZombieDeath:
                    AudioManager.soundBank.PlayCue( "ZombieDeath" );
                    break;

                case SoundNames.FireAndIceSlide:
                    AudioManager.soundBank.PlayCue( "FireAndIceSlide" );
                    break;

                case SoundNames.ZombieFootstep:
                    AudioManager.soundBank.PlayCue( "ZombieFootstep" );
                    break;

                case SoundNames.ZombieStance:
                    AudioManager.soundBank.PlayCue( "ZombieStance" );
                    break;

                case SoundNames.ZombieGroundRumble:
                    AudioManager.soundBank.PlayCue( "ZombieGroundRumble" );
                    break;

                case SoundNames.BadguyDeath2:
                    AudioManager.soundBank.PlayCue( "BadguyDeath2" );
                    break;

                case SoundNames.WomanAttack_Hiy:
                    AudioManager.soundBank.PlayCue( "GirlAttack01" );
                    break;

                case SoundNames.WomanAttack_Haa:
                    AudioManager.soundBank.PlayCue( "GirlAttack02" );
                    break;

                case SoundNames.WomanDeath:
                    AudioManager.soundBank.PlayCue( "GirlDeath02" );
                    break;

                case SoundNames.WomanHurtHeavy:
                    AudioManager.soundBank.PlayCue( "GirlDeath01" );
                    break;

                case SoundNames.FireAndIceKnockDown:
                    AudioManager.soundBank.PlayCue( "FireAndIceKnockDown" );
                    break;

                case SoundNames.FireAndIceKnockDie:
                    AudioManager.soundBank.PlayCue( "FireAndIceKnockDie" );
                    break;

                case SoundNames.FireAndIceKnockBillow:
                    AudioManager.soundBank.PlayCue( "FireAndIceKnockBillow" );
                    break;

                case SoundNames.GroundPunch:
                    AudioManager.soundBank.PlayCue( "GroundPunch" );
                    break;

                case SoundNames.Attack01m:
                    AudioManager.soundBank.PlayCue( "Attack01m" );
                    break;

                case SoundNames.Attack02m:
                    AudioManager.soundBank.PlayCue( "Attack02m" );
                    break;

                case SoundNames.Attack03Military:
                    AudioManager.soundBank.PlayCue( "Attack03Military" );
                    break;

                case SoundNames.Attack04Karate:
                    AudioManager.soundBank.PlayCue( "Attack04Karate" );
                    break;

                case SoundNames.Attack05m:
                    AudioManager.soundBank.PlayCue( "Attack05m" );
                    break;

                case SoundNames.PickupCash:
                    AudioManager.soundBank.PlayCue( "Cash" );
                    break;

                case SoundNames.Continue:
                    AudioManager.soundBank.PlayCue( "Continue" );
                    break;

                case SoundNames.Death001m:
                    AudioManager.soundBank.PlayCue( "Death001m" );
                    break;

                case SoundNames.Death02m:
                    AudioManager.soundBank.PlayCue( "Death02m" );
                    break;

                case SoundNames.Death03Military:
                    AudioManager.soundBank.PlayCue( "Death03Military" );
                    break;

                case SoundNames.Death04Karate:
                    AudioManager.soundBank.PlayCue( "Death04Karate" );
                    break;

                case SoundNames.Death05m:
                    AudioManager.soundBank.PlayCue( "Death05m" );
                    break;

                case SoundNames.Gameover:
                    AudioManager.soundBank.PlayCue( "Gameover" );
                    break;

                case SoundNames.PickupGulpDelicious:
                    AudioManager.soundBank.PlayCue( "GulpDelicious" );
                    break;

                case SoundNames.Hurt01m:
                    AudioManager.soundBank.PlayCue( "Hurt01m" );
                    break;

                case SoundNames.Hurt02m:
                    AudioManager.soundBank.PlayCue( "Hurt02m" );
                    break;

                case SoundNames.Hurt03Military:
                    AudioManager.soundBank.PlayCue( "Hurt03Military" );
                    break;

                case SoundNames.Hurt04Karate:
                    AudioManager.soundBank.PlayCue( "Hurt04Karate" );
                    break;

                case SoundNames.Hurt05m:
                    AudioManager.soundBank.PlayCue( "Hurt05m" );
                    break;

                case SoundNames.MayorDeath:
                    AudioManager.soundBank.PlayCue( "MayorDeath" );
                    break;

                case SoundNames.MenuMove:
                    AudioManager.soundBank.PlayCue( "MenuMove" );
                    break;

                case SoundNames.MenuSelect:
                    AudioManager.soundBank.PlayCue( "MenuSelect" );
                    break;

                case SoundNames.PickupPoisonPill:
                    AudioManager.soundBank.PlayCue( "PickupPoisonPill" );
                    break;

                case SoundNames.PickupPowerPill:
                    AudioManager.soundBank.PlayCue( "PickupPowerPill" );
                    break;

                case SoundNames.PickupDrunkPill:
                    AudioManager.soundBank.PlayCue( "PillDrunkPill" );
                    break;

                case SoundNames.RushFootstepM:
                    AudioManager.soundBank.PlayCue( "RushFootstepM" );
                    break;

                case SoundNames.ScoreChime:
                    AudioManager.soundBank.PlayCue( "ScoreChime" );
                    break;

                case SoundNames.StageClear:
                    AudioManager.soundBank.PlayCue( "StageClear" );
                    break;

                case SoundNames.RushRunning:
                    AudioManager.soundBank.PlayCue( "RushRunning" );
                    break;

                case SoundNames.MenuCancel:
                    AudioManager.soundBank.PlayCue( "MenuCancel" );
                    break;

                case SoundNames.PlayerContinueYeah:
                    AudioManager.soundBank.PlayCue( "IanAttackGrunt1" );
                    break;

                case SoundNames.RobotStamp:
                    AudioManager.soundBank.PlayCue( "RobotStamp" );
                    break;

                case SoundNames.ArmyGuy_Taunt:
                    AudioManager.soundBank.PlayCue( "ChuckTaunt" );
                    break;
            }
        }

        /// <summary>
        /// Starting any track other than Continue first stops Continue and resumes every paused
        /// level track. For example, if Slumz was paused for the continue screen and
        /// PlayMusic(Graveyard) is called, Continue is stopped, Slumz resumes, and Graveyard then
        /// starts as well.
        /// </summary>
        public static void PlayMusic( MusicNames name )
        {
            if (name != MusicNames.Continue)
            {
                AudioManager.ContinueMusicHack_LevelMusic_On_ContinueMusic_Off();
            }

            // Returns the stored cue, or a new one when the slot is missing, null or holds a
            // stopped cue; the result is null only for a name that CreateNewCue does not map.
            Cue music = AudioManager.GetNewOrCurrentManagedCueItem( name );

            if (null != music)
            {
                // A cue that is already playing is left alone, so repeating the call for the
                // current track does not restart it. A cue that is not yet prepared is skipped,
                // and nothing retries it within this call.
                if (false == music.IsPlaying)
                {
                    if (music.IsPrepared)
                    {
                        music.Play();
                    }
                }
            }
        }

        /// <summary>
        /// Only looks in the dictionary and never creates a cue, unlike PauseMusic and ResumeMusic.
        /// </summary>
        public static void StopMusic( MusicNames name )
        {
            Cue music = null;
            if (AudioManager.musicCues.TryGetValue( (int)name, out music ))
            {
                if (null != music)
                {
                    // A playing cue is stopped at once rather than allowed to finish, then
                    // disposed and its slot set to null; an already stopped cue is only disposed.
                    // A cue in neither state stays in the dictionary unchanged.
                    if (music.IsPlaying)
                    {
                        music.Stop( AudioStopOptions.Immediate );
                        AudioManager.RemoveManagedCueItem( name, music ); // here, so we get still a fresh clip next time
                    }
                    else if (music.IsStopped)
                    {
                        AudioManager.RemoveManagedCueItem( name, music ); // here, so we get still a fresh clip next time
                    }
                }
            }
        }

        /// <summary>
        /// Gets or creates the cue and pauses it only if it is playing. A newly created cue is not
        /// playing, so it is just stored.
        /// </summary>
        public static void PauseMusic( MusicNames name )
        {
            Cue music = AudioManager.GetNewOrCurrentManagedCueItem( name );

            if (null != music)
            {
                if (music.IsPlaying)
                {
                    music.Pause();
                }
            }
        }

        /// <summary>
        /// Only a cue in the paused state is resumed. For a stopped cue,
        /// GetNewOrCurrentManagedCueItem has already swapped in a fresh, unplayed cue, which is not
        /// paused and so stays silent.
        /// </summary>
        public static void ResumeMusic( MusicNames name )
        {
            Cue music = AudioManager.GetNewOrCurrentManagedCueItem( name );

            if (null != music)
            {
                if (music.IsPaused)
                {
                    music.Resume();
                }
            }
        }

        /// <summary>
        /// Handles three cases. With no key yet, a cue is created and stored only if CreateNewCue
        /// returned non-null. With a key holding null, the new result is stored even if it is null.
        /// With a key holding a stopped cue, that cue is disposed and replaced. Any cue that is not
        /// stopped is returned unchanged.
        /// </summary>
        private static Cue GetNewOrCurrentManagedCueItem( MusicNames name )
        {
            Cue musicCue = null;
            if (false == musicCues.TryGetValue( (int)name, out musicCue ))
            {
                // no value exists to get and assign value
                musicCue = CreateNewCue( name );

                if (null != musicCue)
                {
                    // only add to music q if succeeded at loading it
                    musicCues[(int)name] = musicCue;
                }
            }
            else
            {
                // value exists in dictionary already, but is it null
                if (null == musicCue)
                {
                    // it is null, so need to set it up with a new track

                    musicCue = CreateNewCue( name );
                    musicCues[(int)name] = musicCue;
                }
                else
                {
                    // not null, but maybe needs to be anew and fresh if "stopped" is true
                    if (musicCue.IsStopped)
                    {
                        // since is stopped needs removing
                        AudioManager.RemoveManagedCueItem( name, musicCue );

                        // must make new one now
                        musicCue = CreateNewCue( name );
                        musicCues[(int)name] = musicCue;
                    }
                }
            }

            return musicCue;
        }

        /// <summary>
        /// Disposes the cue unless it is already disposed, and keeps the key with a null value
        /// instead of removing it; the lookup code treats null the same as absent.
        /// </summary>
        private static void RemoveManagedCueItem( MusicNames name, Cue cue )
        {
            if (false == cue.IsDisposed)
            {
                cue.Dispose();
            }

            musicCues[(int)name] = null;
        }

        /// <summary>
        /// Maps each track to its cue name in the sound bank. SoundBank.GetCue returns a new Cue on
        /// every call, which is why the dictionary keeps one per track. Names that are not mapped
        /// give null.
        /// </summary>
        private static Cue CreateNewCue( MusicNames name )
        {
            switch (name)
            {
                case MusicNames.Slumz:
                    return AudioManager.soundBank.GetCue( "Music_Slumz" );

                case MusicNames.Graveyard:
                    return AudioManager.soundBank.GetCue( "Music_Cemetery" );

                case MusicNames.TechLab:
                    return AudioManager.soundBank.GetCue( "Music_Lab" );

                case MusicNames.Mansion:
                    return AudioManager.soundBank.GetCue( "Music_Mansion" );

                case MusicNames.BossMusic:
                    return AudioManager.soundBank.GetCue( "Music_Boss123" );

                case MusicNames.FinalBossMusic:
                    return AudioManager.soundBank.GetCue( "Music_EndBossMayor" );

                case MusicNames.Continue:
                    return AudioManager.soundBank.GetCue( "Music_Continue" );

                case MusicNames.Ending_CaptainCheeselord:
                    return AudioManager.soundBank.GetCue( "Music_Ending_CaptainCheeselord" );

                case MusicNames.Ending_ArmyofSin:
                    return AudioManager.soundBank.GetCue( "Music_Ending_ArmyofSin" );

                case MusicNames.Ending_TheSleazyKing:
                    return AudioManager.soundBank.GetCue( "Music_Ending_TheSleazyKing" );

                default:
                    return null;

            }
        }

        /// <summary>
        /// Up/down and left/right menu movement both use the MenuMove cue.
        /// </summary>
        public static void PlayMenuMoveUpDownSound()
        {
            AudioManager.PlaySound( SoundNames.MenuMove );
        }

        public static void PlayMenuMoveLeftRightSound()
        {
            AudioManager.PlaySound( SoundNames.MenuMove );
        }

        public static void PlayMenuAcceptSound()
        {
            AudioManager.PlaySound( SoundNames.MenuSelect );
        }

        public static void PlayMenuCancelSound()
        {
            AudioManager.PlaySound( SoundNames.MenuCancel );
        }

        /// <summary>
        /// Negative values clamp to 0 and there is no upper clamp. The raw setting is recorded and
        /// then scaled by Hack_Overall_Max, so 1.5 is stored as 1.5 and applied as 1.425. Before
        /// Initialise nothing happens, not even the recording.
        /// </summary>
        public static void SetSFXVolume( float vol )
        {
            if (null != AudioManager.audioEngine)
            {
                if (vol < 0.0f)
                    vol = 0.0f;

                AudioManager.sfxCategoryVolume = vol; // record UNMODIFIED
                vol *= Hack_Overall_Max;

                AudioManager.sfxCategory.SetVolume( vol );
            }
        }

        /// <summary>
        /// Clamps and records the value the same way as SetSFXVolume but scales it by 1.9, so a
        /// setting of 0.5 is applied as 0.95 and a setting of 1.0 as 1.9.
        /// </summary>
        public static void SetMusicVolume( float vol )
        {
            if (null != AudioManager.audioEngine)
            {
                if (vol < 0.0f)
                    vol = 0.0f;

                AudioManager.musicCategoryVolume = vol; // record UNMODIFIED
                // HACK: see above, the multiple is chosen here to get good results, it is 1.9f out of 2.0f max, because I don't get sound from higher volumes
                // so the typical maximum is 0.0f to 0.9f, to give 20 evenly spaced values of maximum volume possible to player I use multiple below
                vol *= 1.9f;

                AudioManager.musicCategory.SetVolume( vol );
            }
        }
    }
}
