namespace DORNEMEX
{
    /// <summary>
    /// Name a track's type goes by in one league, in place of the generic type name.
    /// </summary>
    [System.Serializable]
    public class TrackTypeNameLeagueOverride
    {
        public LeagueType league;
        public string name;
    }
}
