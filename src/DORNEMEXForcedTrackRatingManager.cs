/// <summary>
/// A track rating forced on the race (by a scenario or a test) in place of the player's own.
/// </summary>
public class DORNEMEXForcedTrackRatingManager
{
    private bool m_is_forced;
    private int m_rating;

    public bool IsForced()
    {
        return m_is_forced;
    }

    public int GetForcedRating()
    {
        return m_rating;
    }

    public void Force(int rating)
    {
        m_is_forced = true;
        m_rating = rating;
    }

    public void Clear()
    {
        m_is_forced = false;
    }
}
