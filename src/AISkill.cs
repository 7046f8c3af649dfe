using System;
using DORNEMEX.TrackData;

/// <summary>
/// How a persona drives when the AI has the car: a rank per kind of track (1 = best, lower ranks
/// start and run further forward) and a preference for the high line per kind of track.
/// </summary>
[Serializable]
public class AISkill
{
    /// <summary>
    /// Rank given to a placeholder skill: behind any ranked driver.
    /// </summary>
    private const int BOGUS_RANK = 99;

    public int shortTrackRank;
    public int speedwayRank;
    public int superspeedwayRank;
    public int roadCourseRank;

    public float shortTrackHighline;
    public float speedwayHighline;
    public float superspeedwayHighline;
    public float roadCourseHighline;

    public int GetRank(DriverRankingCategory category)
    {
        switch (category)
        {
            case DriverRankingCategory.DRC_SHORT_TRACK:
                return shortTrackRank;
            case DriverRankingCategory.DRC_SPEEDWAY:
                return speedwayRank;
            case DriverRankingCategory.DRC_SUPERSPEEDWAY:
                return superspeedwayRank;
            case DriverRankingCategory.DRC_ROAD_COURSE:
                return roadCourseRank;
        }

        return BOGUS_RANK;
    }

    public float GetHighlinePreference(HighLineCategory category)
    {
        switch (category)
        {
            case HighLineCategory.HLC_SHORT_TRACK:
                return shortTrackHighline;
            case HighLineCategory.HLC_SPEEDWAY:
                return speedwayHighline;
            case HighLineCategory.HLC_SUPERSPEEDWAY:
                return superspeedwayHighline;
            case HighLineCategory.HLC_ROAD_COURSE:
                return roadCourseHighline;
        }

        return 0.0f;
    }

    /// <summary>
    /// A skill for personas that the AI never drives, such as the player's own: ranked last in
    /// every category, no high line preference.
    /// </summary>
    public static AISkill CreateBogus()
    {
        AISkill s = new AISkill();
        s.shortTrackRank = BOGUS_RANK;
        s.speedwayRank = BOGUS_RANK;
        s.superspeedwayRank = BOGUS_RANK;
        s.roadCourseRank = BOGUS_RANK;
        return s;
    }
}
