using System.Collections.Generic;

/// <summary>
/// Keeps what the game reports about its races for the servers' news feed: the post-race records
/// of the session, oldest first, up to MAX_RECORDS.
/// </summary>
public class NewsfeedManager : DORNEMEX.Types.BaseSingleton<NewsfeedManager>
{
    public const int MAX_RECORDS = 32;

    private List<WebAPI.PostRaceAnalyticsData> m_records = new List<WebAPI.PostRaceAnalyticsData>();

    public void SubmitPostRaceAnalytics(WebAPI.PostRaceAnalyticsData prad)
    {
        m_records.Add(prad);
        if (m_records.Count > MAX_RECORDS)
        {
            m_records.RemoveAt(0);
        }
    }

    public IList<WebAPI.PostRaceAnalyticsData> GetPostRaceAnalytics()
    {
        return m_records;
    }
}
