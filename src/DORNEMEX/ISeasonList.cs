namespace DORNEMEX
{
    /// <summary>
    /// Seasons, by position or by SeasonId.
    /// </summary>
    public interface ISeasonList : IDataList<ISeasonInfo, SeasonId>
    {
    }
}
