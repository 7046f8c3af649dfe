namespace DORNEMEX
{
    /// <summary>
    /// Runtime list of the conditional messages. Each message's id is its index in the list, given
    /// here, so prerequisite ids name list positions.
    /// </summary>
    public class TweetList : DataList<TweetResourceList, TweetInfo, ITweetInfo>
    {
        public TweetList(TweetResourceList trl) : base(trl)
        {
            for (int i = 0; i < trl.Count; ++i)
            {
                trl[i].SetId(i);
            }
        }
    }
}
