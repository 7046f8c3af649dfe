namespace DORNEMEX.AudioSystem
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Plays the short station jingle of a music category, one at a time. The spotter mixer is
    /// ducked while a jingle plays.
    /// </summary>
    public class DORNEMEXJinglePlayer
    {
        [System.Serializable]
        public class JingleInfo
        {
            public JingleCategory category;
            [FMODUnity.EventRef]
            public string FMOD_Event;
        }

        public const float SPOTTER_DUCK_LEVEL = 0.3f;

        private readonly List<JingleInfo> m_jingles;
        private readonly DORNEMEXMixerManager m_mixer;
        private readonly DORNEMEXAudioEvent m_evt = new DORNEMEXAudioEvent();
        private bool m_ducking = false;

        public DORNEMEXJinglePlayer(List<JingleInfo> jingles, DORNEMEXMixerManager mixer)
        {
            m_jingles = jingles ?? new List<JingleInfo>();
            m_mixer = mixer;
        }

        public bool IsPlaying()
        {
            return m_evt.isPlaying;
        }

        /// <summary>
        /// Plays one of the category's jingles, picked at random; nothing for None or a category
        /// without jingles. A jingle still playing is cut.
        /// </summary>
        public void Play(JingleCategory category)
        {
            List<JingleInfo> found = m_jingles.FindAll(x => x.category == category);
            if (category == JingleCategory.None || found.Count == 0)
            {
                return;
            }
            m_evt.Stop(true);
            if (m_evt.CreateInstance(found[Random.Range(0, found.Count)].FMOD_Event, DORNEMEXAudioEvent.CallbackMode.DISABLED))
            {
                m_evt.Play();
                m_mixer.SetVolumeRelative(Mixer.SPOTTER, SPOTTER_DUCK_LEVEL, true);
                m_ducking = true;
            }
        }

        /// <summary>
        /// Lets the spotter back up once the jingle is over; called once a frame.
        /// </summary>
        public void Update()
        {
            if (m_ducking && !m_evt.isPlaying)
            {
                m_ducking = false;
                m_mixer.SetVolumeRelative(Mixer.SPOTTER, 1.0f, true);
            }
        }
    }
}
