namespace DORNEMEX.AudioSystem
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Plays the game's songs one after another, in a shuffled order that is dealt again once
    /// every song has played. Each song that starts raises SongStartedEvent and plays its
    /// category's jingle over the intro. Fades move the song's own volume; the MUSIC mixer sets
    /// the level they are heard at.
    /// </summary>
    public class DORNEMEXMusicPlayer
    {
        [System.Serializable]
        public class MusicInfo
        {
            [FMODUnity.EventRef]
            public string FMOD_Event;
            public string song_title;
            public string artist;
            public string album_title;
            public JingleCategory jingle;
        }

        public event System.Action SongStartedEvent;

        private readonly List<MusicInfo> m_songs;
        private readonly List<int> m_order = new List<int>();
        private int m_order_pos = -1;

        private readonly DORNEMEXAudioEvent m_evt = new DORNEMEXAudioEvent();
        private readonly DORNEMEXJinglePlayer m_jingles;

        private bool m_playing = false;
        private float m_fade = 0.0f;
        private float m_fade_speed = 0.0f;
        private float m_fade_target = 0.0f;
        private System.Action m_on_stopped = null;

        public DORNEMEXMusicPlayer(List<MusicInfo> songs, DORNEMEXJinglePlayer jingles)
        {
            m_songs = songs ?? new List<MusicInfo>();
            m_jingles = jingles;
            m_evt.e_OnStopped += cb_song_stopped;
        }

        /// <summary>
        /// True from Play until Stop has faded the song out.
        /// </summary>
        public bool IsPlaying()
        {
            return m_playing;
        }

        /// <summary>
        /// Starts the next song and fades it in over fade_time seconds. While music plays this
        /// only takes back a fade-out in progress.
        /// </summary>
        public void Play(float fade_time)
        {
            if (m_songs.Count == 0)
            {
                return;
            }
            m_on_stopped = null;
            if (!m_playing)
            {
                m_playing = true;
                m_fade = 0.0f;
                start_song(next_song());
            }
            fade_to(1.0f, fade_time);
        }

        /// <summary>
        /// Fades the music out over fade_time seconds, then stops it and calls on_stopped (may be
        /// null).
        /// </summary>
        public void Stop(float fade_time, System.Action on_stopped)
        {
            if (!m_playing)
            {
                return;
            }
            m_on_stopped = on_stopped;
            fade_to(0.0f, fade_time);
        }

        /// <summary>
        /// Cuts the current song and starts the next one at full volume.
        /// </summary>
        public void Restart()
        {
            if (m_songs.Count == 0)
            {
                return;
            }
            m_on_stopped = null;
            m_playing = true;
            m_fade = m_fade_target = 1.0f;
            start_song(next_song());
        }

        public MusicInfo GetCurrentMusicInfo()
        {
            return m_order_pos < 0 ? null : m_songs[m_order[m_order_pos]];
        }

        /// <summary>
        /// A copy of the song list, so the caller may sort it.
        /// </summary>
        public List<MusicInfo> GetMusicInfo()
        {
            return new List<MusicInfo>(m_songs);
        }

        /// <summary>
        /// Moves fades on; called once a frame.
        /// </summary>
        public void Update(float dt)
        {
            if (m_fade != m_fade_target)
            {
                set_fade(Mathf.MoveTowards(m_fade, m_fade_target, m_fade_speed * dt));
            }
        }

        private void fade_to(float target, float time)
        {
            m_fade_target = target;
            if (time <= 0.0f)
            {
                set_fade(target);
            }
            else
            {
                m_fade_speed = 1.0f / time;
            }
        }

        /// <summary>
        /// Applies the fade level; a fade-out that reaches silence stops the music.
        /// </summary>
        private void set_fade(float v)
        {
            m_fade = v;
            m_evt.volume = m_fade;
            if (m_playing && m_fade == 0.0f && m_fade_target == 0.0f)
            {
                m_playing = false;
                m_evt.Stop(true);
                System.Action cb = m_on_stopped;
                m_on_stopped = null;
                if (cb != null)
                {
                    cb();
                }
            }
        }

        private int next_song()
        {
            ++m_order_pos;
            if (m_order_pos >= m_order.Count)
            {
                deal();
                m_order_pos = 0;
            }
            return m_order[m_order_pos];
        }

        /// <summary>
        /// A new shuffled order of every song; the song just played is not dealt first.
        /// </summary>
        private void deal()
        {
            int last = m_order.Count > 0 ? m_order[m_order.Count - 1] : -1;
            m_order.Clear();
            for (int i = 0; i < m_songs.Count; ++i)
            {
                m_order.Add(i);
            }
            for (int i = m_order.Count - 1; i > 0; --i)
            {
                int j = Random.Range(0, i + 1);
                int t = m_order[i];
                m_order[i] = m_order[j];
                m_order[j] = t;
            }
            if (m_order.Count > 1 && m_order[0] == last)
            {
                m_order[0] = m_order[1];
                m_order[1] = last;
            }
        }

        private void start_song(int idx)
        {
            MusicInfo song = m_songs[idx];
            m_evt.Stop(true);
            m_evt.CreateInstance(song.FMOD_Event, DORNEMEXAudioEvent.CallbackMode.ENABLED);
            m_evt.volume = m_fade;
            m_evt.Play();

            if (m_jingles != null)
            {
                m_jingles.Play(song.jingle);
            }
            if (SongStartedEvent != null)
            {
                SongStartedEvent();
            }
        }

        /// <summary>
        /// A song that ends by itself is followed by the next one.
        /// </summary>
        private void cb_song_stopped()
        {
            if (m_playing && m_fade_target > 0.0f && m_evt.playbackState == DORNEMEXAudioEvent.PlaybackState.Stopped)
            {
                start_song(next_song());
            }
        }
    }
}
