namespace DORNEMEX
{
    /// <summary>
    /// Car number list looked up by CareerCarNumberId.
    /// </summary>
    public class CareerCarNumberList : IdDataList<CareerCarNumberResourceList, CareerCarNumberInfo, ICareerCarNumberInfo, CareerCarNumberId>, ICareerCarNumberList
    {
        public CareerCarNumberList(CareerCarNumberResourceList ccnrl) : base(ccnrl)
        {
        }
    }
}
