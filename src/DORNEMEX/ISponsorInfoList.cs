namespace DORNEMEX
{
    /// <summary>
    /// Sponsors, by position or by SponsorId.
    /// </summary>
    public interface ISponsorInfoList : IDataList<ISponsorInfo, SponsorId>
    {
    }
}
