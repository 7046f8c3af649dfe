namespace DORNEMEX.Game
{
    /// <summary>
    /// The racing cars of a car list, by car index.
    /// </summary>
    public class RaceCarPassportListSupplier : ICarPassportListSupplier
    {
        private CarList m_car_list;

        public RaceCarPassportListSupplier(CarList car_list)
        {
            m_car_list = car_list;
        }

        public CarPassport GetPassport(int car)
        {
            return m_car_list[car].passport;
        }

        public int GetRacingCarCount()
        {
            return m_car_list.GetRacingCarCount();
        }
    }
}
