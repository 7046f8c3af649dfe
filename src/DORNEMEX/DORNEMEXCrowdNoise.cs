/*
 * Each enable creates fresh crowd noise and snapshot events from the race day audio and plays
 * them, the noise at this object's position, and registers with the crowd sound controller. Each
 * disable unregisters, then stops and releases both events.
 */
namespace DORNEMEX
{
    using DORNEMEX.AudioSystem;
    using UnityEngine;

    /// <summary>
    /// The crowd at the track: its noise and the crowd mixing snapshot play while this object is
    /// enabled, at the crowd volume DORNEMEXCrowdSoundController sets.
    /// </summary>
    public class DORNEMEXCrowdNoise : MonoBehaviour
    {
        private DORNEMEXAudioEvent m_noise;
        private DORNEMEXAudioEvent m_snapshot;

        /// <summary>
        /// Between OnDisable and the next OnEnable the noise field is null, so a volume set then is
        /// dropped.
        /// </summary>
        public void SetVolume(float v)
        {
            if (m_noise != null)
            {
                m_noise.volume = v;
            }
        }

        private void OnEnable()
        {
            DORNEMEXRaceDayAudio rda = DORNEMEXAudio.raceDayAudio;
            m_noise = rda.CreateCrowdNoise();
            m_snapshot = rda.CreateCrowdSnapshot();
            DORNEMEXCrowdSoundController.Register(this);
            if (m_noise != null)
            {
                m_noise.PlayAt(transform.position);
            }
            if (m_snapshot != null)
            {
                m_snapshot.Play();
            }
        }

        private void OnDisable()
        {
            DORNEMEXCrowdSoundController.Unregister(this);
            stop(ref m_noise);
            stop(ref m_snapshot);
        }

        /// <summary>
        /// Clearing the caller's field by ref lets a repeated disable, or SetVolume, find nothing
        /// left to act on.
        /// </summary>
        private static void stop(ref DORNEMEXAudioEvent evt)
        {
            if (evt != null)
            {
                evt.Stop(false);
                evt.DestroyInstance();
                evt = null;
            }
        }
    }
}
