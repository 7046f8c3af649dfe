using DORNEMEX.Game;

namespace DORNEMEX
{
    /// <summary>
    /// A heats event's results as one race: the final order from the heats (the A main's finish,
    /// then the lower mains' non-transfers, then the cars that raced no main), with laps and times
    /// from the A main for the cars in it.
    /// </summary>
    public class DORNEMEXHeatRecords : IRaceRecordSupplier
    {
        private int[] m_car_by_place = new int[0];
        private int m_final_stage = -1;

        /// <summary>
        /// False when heats are not running or the A main has no results yet.
        /// </summary>
        public bool CollectConsolidatedResults()
        {
            if (!PhysDLL.HMHeatsAreActive())
            {
                return false;
            }
            int mains = HeatHelper.GetNumberOfStagesByType(PhysType.HMStageType.MAIN);
            m_final_stage = HeatHelper.FindStageByTypeAndSequence(PhysType.HMStageType.MAIN, mains - 1);
            if (m_final_stage < 0 || !PhysDLL.HMStageHasResults(m_final_stage))
            {
                return false;
            }
            int cars = CarList.GetGlobal().GetRacingCarCount();
            m_car_by_place = new int[cars];
            for (int i = 0; i < cars; ++i)
            {
                m_car_by_place[i] = -1;
            }
            for (int car = 0; car < cars; ++car)
            {
                int place = PhysDLL.HMGetFinalResultsPlaceByCar(car);
                if (place >= 0 && place < cars)
                {
                    m_car_by_place[place] = car;
                }
            }
            return true;
        }

        private bool in_final(int car)
        {
            return PhysDLL.HMIsCarParticipatingInStage(m_final_stage, car);
        }

        private static CRecordProvider record()
        {
            return DORNEMEXProviderManager.GetGlobal().GetRecordProvider();
        }

        public int GetLapsLedByCar(int car)
        {
            return in_final(car) ? record().GetLapsLedByCar(car) : 0;
        }

        public int GetMostLedLaps()
        {
            return record().GetMostLedLaps();
        }

        public int GetPlaceByCar(int car)
        {
            return System.Array.IndexOf(m_car_by_place, car);
        }

        public int GetLapsAccruedByCar(int car)
        {
            return in_final(car) ? record().GetLapsAccruedByCar(car) : 0;
        }

        public int GetLapsDownByCar(int car)
        {
            return in_final(car) ? record().GetLapsDownByCar(car) : 0;
        }

        public float GetRaceTimeByCar(int car)
        {
            return in_final(car) ? record().GetRaceTimeByCar(car) : 0f;
        }

        public int GetCarByPlace(int place)
        {
            return (place >= 0 && place < m_car_by_place.Length) ? m_car_by_place[place] : -1;
        }
    }
}
