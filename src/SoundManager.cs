/*
 * Loads sound effects once at construction and plays them through a fixed pool of five instances
 * per sound, so the same effect can overlap up to five times. PlaySound picks the first stopped
 * instance for a sound and restarts slot 0 when all five are busy. Two more sounds are held as
 * single instances outside the pool: one looped, and one that can be paused, resumed and panned.
 * Mute is read from the shared GameStats on each play call, while volume reaches the instances
 * only through SetVolumeOnAllSounds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;


namespace Damaged
{
    public class SoundManager
    {
        /// <summary>
        /// Pool depth per sound; a sixth simultaneous request for the same sound cuts off the one
        /// in slot 0.
        /// </summary>
        private const int NUM_INSTANCESPERSFX = 5;

        private GameStats m_GameStats;

        /// <summary>
        /// Indexed by SoundEnum. kNumSounds must stay the last entry so that it equals the number
        /// of sounds.
        /// </summary>
        SoundEffect[] m_SoundEffects = new SoundEffect[(int)SoundEnum.kNumSounds];
        /// <summary>
        /// The first index is the pool slot (0 to NUM_INSTANCESPERSFX - 1) and the second is the
        /// SoundEnum value.
        /// </summary>
        SoundEffectInstance[,] m_SoundEffectInstances = new SoundEffectInstance[NUM_INSTANCESPERSFX, (int)SoundEnum.kNumSounds];
        SoundEffectInstance m_SFXFlamethrower;
        SoundEffectInstance m_SFXAirstrike;


        public SoundManager(Game1 game, GameStats gameStats)
        {
            m_GameStats = gameStats;

            m_SoundEffects[(int)SoundEnum.kSound_MenuSelect] = game.Content.Load<SoundEffect>("Sounds\\SelectOLD");
            m_SoundEffects[(int)SoundEnum.kSound_Walk] = game.Content.Load<SoundEffect>("Sounds\\Walk");
            m_SoundEffects[(int)SoundEnum.kSound_Fire] = game.Content.Load<SoundEffect>("Sounds\\GunLoop"); 
            m_SoundEffects[(int)SoundEnum.kSound_Overheat] = game.Content.Load<SoundEffect>("Sounds\\Overheat");
            m_SoundEffects[(int)SoundEnum.kSound_Explosion1] = game.Content.Load<SoundEffect>("Sounds\\Explosion1");
            m_SoundEffects[(int)SoundEnum.kSound_Missile] = game.Content.Load<SoundEffect>("Sounds\\Missile");
            m_SoundEffects[(int)SoundEnum.kSound_Laser1] = game.Content.Load<SoundEffect>("Sounds\\Laser1");
            m_SoundEffects[(int)SoundEnum.kSound_PowerupCollect] = game.Content.Load<SoundEffect>("Sounds\\PowerupCollect");
            m_SoundEffects[(int)SoundEnum.kSound_Shield] = game.Content.Load<SoundEffect>("Sounds\\Shield");
            m_SoundEffects[(int)SoundEnum.kSound_Howitzer] = game.Content.Load<SoundEffect>("Sounds\\howitzer4");
            m_SoundEffects[(int)SoundEnum.kSound_ButtonBeep] = game.Content.Load<SoundEffect>("Sounds\\button");
            // CreateInstance gives one dedicated instance, and because it is looped it keeps
            // playing until StopHammer or StopAllSounds stops it.
            m_SFXFlamethrower = game.Content.Load<SoundEffect>("Sounds\\Flamethrower").CreateInstance();
            m_SFXFlamethrower.IsLooped = true;
            m_SFXAirstrike = game.Content.Load<SoundEffect>("Sounds\\Airstrike").CreateInstance();

            for (int s = 0; s < (int)SoundEnum.kNumSounds; s++)
            {
                for (int j = 0; j < NUM_INSTANCESPERSFX; j++)
                {
                    // Every index below kNumSounds must have been loaded above, or CreateInstance
                    // is called on a null entry.
                    m_SoundEffectInstances[j, s] = m_SoundEffects[s].CreateInstance();
                }
            }

            // Volume is applied once here from the stored setting; a later change to the setting
            // needs another call to SetVolumeOnAllSounds.
            SetVolumeOnAllSounds(m_GameStats.m_VolumeSFX);

        }

        public void SetVolumeOnAllSounds(float fVol)
        {
            for (int s = 0; s < (int)SoundEnum.kNumSounds; s++)// go through each sound
            {
                for (int j = 0; j < NUM_INSTANCESPERSFX; j++)
                {
                    m_SoundEffectInstances[j, s].Volume = fVol;
                }
            }


            m_SFXFlamethrower.Volume = fVol;
            m_SFXAirstrike.Volume = fVol;
        }

        public void PlaySound(SoundEnum sndID)
        {
            // When muted the call does nothing, and sounds already playing are left running.
            if (m_GameStats.m_bMute == false)
            {
                for (int j = 0; j < NUM_INSTANCESPERSFX; j++)// find a sfx instance that isn't being used and play it
                {
                    // Only Stopped counts as free, so a paused instance is skipped. For example,
                    // with slots 0 and 1 playing and slot 2 stopped, slot 2 plays and the method
                    // returns.
                    if (m_SoundEffectInstances[j, (int)sndID].State == SoundState.Stopped)
                    {
                        m_SoundEffectInstances[j, (int)sndID].Play();
                        return;
                    }
                }

                // otherwise - all sfx instances are being used, just stop the first one and replay it
                m_SoundEffectInstances[0, (int)sndID].Stop();
                m_SoundEffectInstances[0, (int)sndID].Play();
            }
        }

        public void PlayMachineGun()
        {
            PlaySound(SoundEnum.kSound_Fire);
        }
        public void PlayButtonBeep()
        {
            PlaySound(SoundEnum.kSound_ButtonBeep);
        }
        public void PlayWalk()
        {
            PlaySound(SoundEnum.kSound_Walk);
        }
        public void StopWalk()
        {
        }
        public void StopAllSounds()
        {
            for (int s = 0; s < (int)SoundEnum.kNumSounds; s++)// go through each sound
            {
                for (int j = 0; j < NUM_INSTANCESPERSFX; j++)
                {
                    m_SoundEffectInstances[j, s].Stop();
                }

            }

            // Only the looped instance is stopped here, so m_SFXAirstrike keeps its state across
            // StopAllSounds.
            m_SFXFlamethrower.Stop();
        }
        public void PlayHammer()
        {
            if (m_GameStats.m_bMute == false)
            {
                m_SFXFlamethrower.Play();
            }
        }
        public void StopHammer()
        {
            m_SFXFlamethrower.Stop();
        }
        public void PlayAirstrike()
        {
            // Starts only from Stopped, so a paused airstrike is not restarted here and needs
            // ResumeAirstrike instead.
            if (m_GameStats.m_bMute == false && m_SFXAirstrike.State == SoundState.Stopped)
            {
                m_SFXAirstrike.Play();
            }
        }
        public void StopAirstrike()
        {
            m_SFXAirstrike.Stop();
        }
        public void ResumeAirstrike()
        {
            // Each guard acts only from its matching state, Resume from Paused and Pause from
            // Playing, so either method can be called repeatedly.
            if (m_SFXAirstrike.State == SoundState.Paused)
                m_SFXAirstrike.Resume();
        }
        public void PauseAirstrike()
        {
            if (m_SFXAirstrike.State == SoundState.Playing)
                m_SFXAirstrike.Pause();
        }

        public void SetAirStrikePan(float fPan)
        {
            // The value goes straight to the instance, where XNA takes -1 for full left through 1
            // for full right.
            m_SFXAirstrike.Pan = fPan;
        }

        public void PlayMenuSelect()
        {
            PlaySound(SoundEnum.kSound_MenuSelect);
        }
    }
}
