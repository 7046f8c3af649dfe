namespace DORNEMEX
{
    /// <summary>
    /// Season list looked up by SeasonId.
    /// </summary>
    public class SeasonList : IdDataList<SeasonResourceList, SeasonInfo, ISeasonInfo, SeasonId>, ISeasonList
    {
        public SeasonList(SeasonResourceList srl) : base(srl)
        {
        }
    }
}
