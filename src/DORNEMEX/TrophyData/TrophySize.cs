namespace DORNEMEX.TrophyData
{
    /// <summary>
    /// Size class of a trophy model.
    /// </summary>
    public enum TrophySize
    {
        SMALL,
        MEDIUM,
        LARGE
    }
}
