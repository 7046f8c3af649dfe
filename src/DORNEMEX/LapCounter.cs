using PhysType;

/* LapCounter content
1. Ability to count the number of laps
*/
namespace DORNEMEX
{
    /// <summary>
    /// Counts laps for a single car index, driven by record-provider events.
    /// </summary>
    public class LapCounter
    {
        int m_laps;

        readonly int m_car;

        public LapCounter(int car)
        {
            m_car = car;

            // Register Callbacks
            DORNEMEXProviderManager.GetGlobal().GetRecordProvider().NewLapEvent += notify_lap_cb;
            // Both subscriptions last for the lifetime of the providers; nothing removes them.
            JalvoTixMaster.GetGlobal().RestartNewRaceModeEvent += reset_cb;
        }

        void notify_lap_cb(int car, int lap, float time, int pos)
        {
            // If not the same car then ignore
            if (car != m_car) return;

            m_laps++;
        }


        void reset()
        {
            m_laps = 0;
        }

        /// <summary>
        /// The three entering and restarting modes keep the count; every other mode clears it.
        /// </summary>
        void reset_cb(RaceMode rm)
        {
            // Do not reset when race starts
            if (rm == RaceMode.VRM_PLAYER_ENTERING_ACTIVE_EVENT ||
                rm == RaceMode.VRM_RESTARTING_INTERACTIVE_PRACTICE_MODE ||
                rm == RaceMode.VRM_ENTERING_ACTIVE_EVENT_NONINTERACTIVE) return;

            reset();
        }

        public int GetLapCount()
        {
            return m_laps;
        }

        public void Reset()
        {
            reset();
        }
    }
}
