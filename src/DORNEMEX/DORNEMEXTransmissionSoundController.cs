namespace DORNEMEX
{
    using DORNEMEX.AudioSystem;
    using UnityEngine;

    /// <summary>
    /// The gearbox of one car, on the car's root object: once the race side has told it its car
    /// (SetCar) it plays the shift sound each time that car changes from one gear to another.
    /// Muting silences it.
    /// </summary>
    public class DORNEMEXTransmissionSoundController : MonoBehaviour
    {
        private int m_car_idx = -1;
        private int m_gear = 0;
        private bool m_muted = false;
        private DORNEMEXAudioEvent m_shift;

        public void SetCar(int car_idx, bool is_ai)
        {
            release();
            m_car_idx = car_idx;
            m_gear = DORNEMEXProviderManager.GetGlobal().GetPhysXProvider().GetCarPacket(m_car_idx).gear;
            m_shift = DORNEMEXAudio.raceDayAudio.CreateShiftSound(is_ai);
        }

        public void Mute(bool mute)
        {
            m_muted = mute;
        }

        private void Update()
        {
            if (m_car_idx < 0)
            {
                return;
            }
            int gear = DORNEMEXProviderManager.GetGlobal().GetPhysXProvider().GetCarPacket(m_car_idx).gear;
            if (gear != m_gear)
            {
                // Into or out of neutral (0) is no shift.
                bool shifted = gear != 0 && m_gear != 0;
                m_gear = gear;
                if (shifted && m_shift != null && !m_muted)
                {
                    m_shift.PlayAt(transform.position);
                }
            }
        }

        private void release()
        {
            if (m_shift != null)
            {
                m_shift.DestroyInstance();
                m_shift = null;
            }
        }

        private void OnDestroy()
        {
            release();
        }
    }
}
