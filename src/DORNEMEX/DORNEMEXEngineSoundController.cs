/*
 * Plays one car's engine and exhaust audio events at this object's position and feeds both an RPM
 * parameter every frame from the physics packet of the assigned car index. SetCar stops and
 * destroys any earlier pair before creating the new one, so it can be called again to switch cars.
 * Muting only changes the events' volume, and play applies the current mute state before starting
 * an event. Update does nothing until SetCar has stored a non-negative index, and OnDestroy stops
 * and destroys whatever events are still held.
 */
namespace DORNEMEX
{
    using DORNEMEX.AudioSystem;
    using UnityEngine;

    /// <summary>
    /// The engine and exhaust of one car, on the car's root object. They start once the race
    /// side has told it its car (SetCar) and follow that car's engine speed from its physics
    /// packet. Muting silences them without stopping them.
    /// </summary>
    public class DORNEMEXEngineSoundController : MonoBehaviour
    {
        public const string RPM_PARAMETER = "RPM";

        /// <summary>
        /// -1 means no car is assigned yet, and Update returns early until SetCar replaces it.
        /// </summary>
        private int m_car_idx = -1;
        private bool m_muted = false;
        private DORNEMEXAudioEvent m_engine;
        private DORNEMEXAudioEvent m_exhaust;

        public void SetCar(int car_idx, bool is_ai)
        {
            // Runs before the fields are overwritten, so a repeated SetCar stops and destroys the
            // old pair instead of dropping it.
            stop_sounds();
            m_car_idx = car_idx;
            DORNEMEXRaceDayAudio rda = DORNEMEXAudio.raceDayAudio;
            m_engine = rda.CreateEngineSound(is_ai);
            m_exhaust = rda.CreateExhaustSound(is_ai);
            play(m_engine);
            play(m_exhaust);
        }

        public void Mute(bool mute)
        {
            m_muted = mute;
            set_volume(m_engine);
            set_volume(m_exhaust);
        }

        private void play(DORNEMEXAudioEvent evt)
        {
            if (evt != null)
            {
                // Volume is set before PlayAt so that an event started while muted begins silent.
                set_volume(evt);
                evt.PlayAt(transform.position);
            }
        }

        private void set_volume(DORNEMEXAudioEvent evt)
        {
            if (evt != null)
            {
                // Muting only zeroes the volume; the events keep playing and keep receiving RPM
                // updates, so unmuting resumes at the current engine speed.
                evt.volume = m_muted ? 0.0f : 1.0f;
            }
        }

        private void Update()
        {
            if (m_car_idx < 0 || (m_engine == null && m_exhaust == null))
            {
                return;
            }
            // Engine and exhaust receive the same value, the packet's damage- and redline-adjusted
            // rpm.
            float rpm = DORNEMEXProviderManager.GetGlobal().GetPhysXProvider().GetCarPacket(m_car_idx).ui_damage_redline_adjusted_rpm;
            if (m_engine != null)
            {
                m_engine.SetParameter(RPM_PARAMETER, rpm);
            }
            if (m_exhaust != null)
            {
                m_exhaust.SetParameter(RPM_PARAMETER, rpm);
            }
        }

        private void stop_sounds()
        {
            // The temporary array lets one loop handle both fields; a null entry, such as a create
            // call that returned null, is skipped.
            foreach (DORNEMEXAudioEvent evt in new DORNEMEXAudioEvent[] { m_engine, m_exhaust })
            {
                if (evt != null)
                {
                    evt.Stop(true);
                    evt.DestroyInstance();
                }
            }
            // Cleared so that Update and Mute skip the destroyed events.
            m_engine = m_exhaust = null;
        }

        private void OnDestroy()
        {
            stop_sounds();
        }
    }
}
