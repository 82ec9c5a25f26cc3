using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;

namespace Damaged
{
    /// <summary>
    /// Plays the menu and gameplay songs through the media player, looping. Where the user's own
    /// music holds the media player, it asks through PromptGameHasControl and starts the song once
    /// control comes back.
    /// </summary>
    public class BackgroundMusicManager : GameComponent
    {
        private Song m_CurrentSong;
        private Song m_PendingSong;

        public event EventHandler<EventArgs> PromptGameHasControl;
        public event EventHandler<EventArgs> PlaybackFailed;

        public BackgroundMusicManager(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Starts the song looping, unless it is the one already playing.
        /// </summary>
        public void Play(Song song)
        {
            if (song == m_CurrentSong && MediaPlayer.State == MediaState.Playing)
            {
                return;
            }
            if (!MediaPlayer.GameHasControl)
            {
                m_PendingSong = song;
                if (PromptGameHasControl != null)
                {
                    PromptGameHasControl(this, EventArgs.Empty);
                }
                return;
            }
            PlaySong(song);
        }

        public void Stop()
        {
            m_PendingSong = null;
            m_CurrentSong = null;
            MediaPlayer.Stop();
        }

        /// <summary>
        /// Sets the music volume, from 0 (silent) to 1 (full).
        /// </summary>
        public void SetVolume(float fVolume)
        {
            MediaPlayer.Volume = MathHelper.Clamp(fVolume, 0f, 1f);
        }

        public override void Update(GameTime gameTime)
        {
            if (null != m_PendingSong && MediaPlayer.GameHasControl)
            {
                PlaySong(m_PendingSong);
            }
            base.Update(gameTime);
        }

        private void PlaySong(Song song)
        {
            m_PendingSong = null;
            try
            {
                MediaPlayer.IsRepeating = true;
                MediaPlayer.Play(song);
                m_CurrentSong = song;
            }
            catch (InvalidOperationException)
            {
                m_CurrentSong = null;
                if (PlaybackFailed != null)
                {
                    PlaybackFailed(this, EventArgs.Empty);
                }
            }
        }
    }
}
