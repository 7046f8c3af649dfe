namespace DORNEMEX
{
    /// <summary>
    /// Showcase events, by position or by ShowcaseId.
    /// </summary>
    public interface IShowcaseInfoList : IDataList<IShowcaseInfo, ShowcaseId>
    {
    }
}
