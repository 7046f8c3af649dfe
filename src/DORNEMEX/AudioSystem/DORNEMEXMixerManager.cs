namespace DORNEMEX.AudioSystem
{
    using DORNEMEX.AudioSystem.SerializableTypes;
    using FMOD.Studio;
    using UnityEngine;

    /// <summary>
    /// Drives the FMOD bus of each Mixer. A bus sounds at its default volume, times the player's
    /// 0-10 level, times a relative level (0-1) that fades and ducking move. SetVolume0to10 sets
    /// the level; unless keep_relative it also puts the relative level back to 1, so the bus is
    /// heard at exactly the level set.
    /// </summary>
    public class DORNEMEXMixerManager
    {
        /// <summary>
        /// Seconds a smoothed relative change takes to reach its target.
        /// </summary>
        public const float SMOOTH_TIME = 0.5f;

        private class MixerState
        {
            public Bus bus;
            public float default_volume = 1.0f;
            public int level = 10;
            public float relative = 1.0f;
            public float relative_target = 1.0f;
            public float relative_speed = 0.0f;
        }

        private readonly MixerState[] m_mixers = new MixerState[(int)Mixer.MAX];

        /// <summary>
        /// infos holds one entry per Mixer, in the enum's order. A mixer without an entry, or
        /// whose bus no loaded bank has, is kept but not heard.
        /// </summary>
        public DORNEMEXMixerManager(MixerInfo[] infos)
        {
            for (int i = 0; i < m_mixers.Length; ++i)
            {
                MixerState m = new MixerState();
                if (infos != null && i < infos.Length)
                {
                    FMODUnity.RuntimeManager.StudioSystem.getBus(infos[i].FMOD_Bus, out m.bus);
                    m.default_volume = infos[i].default_volume;
                }
                m_mixers[i] = m;
                apply(m);
            }
        }

        /// <summary>
        /// Sets the player's level (0-10) of a mixer.
        /// </summary>
        public void SetVolume0to10(Mixer mixer, int volume, bool keep_relative)
        {
            MixerState m = m_mixers[(int)mixer];
            int level = Mathf.Clamp(volume, 0, 10);
            if (level != m.level)
            {
                UnityEngine.Debug.Log(string.Format("[Audio] {0} volume {1}/10", mixer, level));
            }
            m.level = level;
            if (!keep_relative)
            {
                m.relative = m.relative_target = 1.0f;
            }
            apply(m);
        }

        public int GetVolume0to10(Mixer mixer)
        {
            return m_mixers[(int)mixer].level;
        }

        /// <summary>
        /// Sets the relative level (0-1) of a mixer, at once or, when smooth, over SMOOTH_TIME.
        /// </summary>
        public void SetVolumeRelative(Mixer mixer, float volume, bool smooth = false)
        {
            MixerState m = m_mixers[(int)mixer];
            m.relative_target = Mathf.Clamp01(volume);
            if (smooth)
            {
                m.relative_speed = Mathf.Abs(m.relative_target - m.relative) / SMOOTH_TIME;
            }
            else
            {
                m.relative = m.relative_target;
                apply(m);
            }
        }

        /// <summary>
        /// The relative level the mixer is set to (the target of a smoothed change).
        /// </summary>
        public float GetVolumeRelative(Mixer mixer)
        {
            return m_mixers[(int)mixer].relative_target;
        }

        /// <summary>
        /// The volume the mixer's FMOD bus is set to; 0 for a mixer without a bus.
        /// </summary>
        public float GetBusVolume(Mixer mixer)
        {
            float v;
            m_mixers[(int)mixer].bus.getVolume(out v);
            return v;
        }

        /// <summary>
        /// Moves smoothed relative changes on; called once a frame.
        /// </summary>
        public void Update(float dt)
        {
            foreach (MixerState m in m_mixers)
            {
                if (m.relative != m.relative_target)
                {
                    m.relative = Mathf.MoveTowards(m.relative, m.relative_target, m.relative_speed * dt);
                    apply(m);
                }
            }
        }

        private static void apply(MixerState m)
        {
            if (m.bus.isValid())
            {
                m.bus.setVolume(m.default_volume * (m.level / 10.0f) * m.relative);
            }
        }
    }
}
