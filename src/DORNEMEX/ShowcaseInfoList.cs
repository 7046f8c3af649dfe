namespace DORNEMEX
{
    /// <summary>
    /// Showcase list looked up by ShowcaseId.
    /// </summary>
    public class ShowcaseInfoList : IdDataList<ShowcaseInfoResourceList, ShowcaseInfo, IShowcaseInfo, ShowcaseId>, IShowcaseInfoList
    {
        public ShowcaseInfoList(ShowcaseInfoResourceList sirl) : base(sirl)
        {
        }
    }
}
