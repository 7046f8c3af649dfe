namespace DORNEMEX
{
    /// <summary>
    /// Car numbers the player can pick, by position or by CareerCarNumberId.
    /// </summary>
    public interface ICareerCarNumberList : IDataList<ICareerCarNumberInfo, CareerCarNumberId>
    {
    }
}
