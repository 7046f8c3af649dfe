using DORNEMEX;
using DORNEMEX.GameState;

/// <summary>
/// The AI strength of a race day and the player's track rating. The AI strength (85 easy to 105
/// legend) is the track settings' choice, or, where a mode has no track settings, the speed rating
/// the game state's retriever makes from the player's track rating (0 to 20). The track rating
/// comes back from the race updated by the best lap against the track's target time.
/// </summary>
public class DORNEMEXTrackRatingController
{
    public const int MAX_TRACK_RATING = 20;
    public const int BASE_AI_STRENGTH = 85;

    private LeagueType m_league;
    private int[] m_recent_ratings;
    private TrackSettingsConfig.AIFactorType m_ai_factor;
    private int m_track_rating;
    private bool m_is_super_speedway;

    private int m_effective;
    private int m_return_rating;
    private int m_recent_speed_rating;

    public DORNEMEXTrackRatingController(LeagueType league, int[] recent_ratings, TrackSettingsConfig.AIFactorType ai_factor, int track_rating, bool is_super_speedway)
    {
        m_league = league;
        m_recent_ratings = recent_ratings;
        m_ai_factor = ai_factor;
        m_is_super_speedway = is_super_speedway;
        // A superspeedway with no rating yet starts half way up.
        m_track_rating = (track_rating <= 0 && is_super_speedway) ? MAX_TRACK_RATING / 2 : track_rating;
        m_return_rating = m_track_rating;
        UpdateEffectiveRating(false);
    }

    /// <summary>
    /// Re-reads the AI choice: the track settings' preset or custom value, else the speed rating
    /// for qualifying or for the race.
    /// </summary>
    public void UpdateEffectiveRating(bool is_qualifying)
    {
        TrackSettings.Data tsd = GSProxy.gameState.GetTrackSettingsData();
        if (tsd != null)
        {
            m_ai_factor = tsd.aiFactor;
            m_effective = tsd.aiFactor == TrackSettingsConfig.AIFactorType.CUSTOM
                ? tsd.custom_ai
                : TrackSettingsConfig.GetAIFactorInfo(tsd.aiFactor).value;
            return;
        }
        ISpeedRatingRetriever srr = GSProxy.gameState.GetSpeedRatingRetriever();
        DORNEMEXForcedTrackRatingManager forced = DORNEMEXOptionsHub.GetGlobal().GetForcedTrackRatingManager();
        bool is_forced = forced != null && forced.IsForced();
        int rating = is_forced ? forced.GetForcedRating() : m_track_rating;
        if (srr == null)
        {
            m_effective = TrackSettingsConfig.GetAIFactorInfo(TrackSettingsConfig.AIFactorType.NORMAL).value;
            return;
        }
        m_effective = BASE_AI_STRENGTH + srr.GetEffectiveSpeedRating(rating, m_recent_ratings, m_ai_factor, is_qualifying, is_forced, m_is_super_speedway, m_track_rating);
    }

    public int GetEffectiveRating()
    {
        return m_effective;
    }

    public int CalcQualifyRating()
    {
        UpdateEffectiveRating(true);
        return m_effective;
    }

    /// <summary>
    /// The race's AI strength from the player's one-based qualifying place: a point stronger from
    /// the front quarter of the grid, a point weaker from the back quarter.
    /// </summary>
    public int CalcRaceRating(int qual_place)
    {
        UpdateEffectiveRating(false);
        int cars = CarList.GetGlobal().GetRacingCarCount();
        if (cars >= 4)
        {
            if (qual_place <= cars / 4)
            {
                return m_effective + 1;
            }
            if (qual_place > cars - cars / 4)
            {
                return m_effective - 1;
            }
        }
        return m_effective;
    }

    /// <summary>
    /// Rates the race's best lap against the track's target time (0 to 20, 10 at the target, a
    /// point for each 1% faster or slower) and takes the better of that and the old rating; a
    /// win adds a point.
    /// </summary>
    public void UpdateRatings(float best_lap, bool won)
    {
        float target = target_time();
        if (best_lap > 0f && best_lap < float.MaxValue / 2f && target > 0f)
        {
            float pct_faster = (target - best_lap) / target * 100f;
            m_recent_speed_rating = DORNEMEXMath.iBound(MAX_TRACK_RATING / 2 + (int)System.Math.Round(pct_faster), 0, MAX_TRACK_RATING);
        }
        else
        {
            m_recent_speed_rating = 0;
        }
        int rating = DORNEMEXMath.iMax(m_track_rating, m_recent_speed_rating);
        if (won)
        {
            rating++;
        }
        m_return_rating = DORNEMEXMath.iMin(rating, MAX_TRACK_RATING);
    }

    /// <summary>
    /// The track's ghost-car time: the spotter's target less its three-second margin.
    /// </summary>
    private static float target_time()
    {
        DORNEMEXProviderManager pm = DORNEMEXProviderManager.GetGlobal();
        D2DConvertedDataWarehouse.Physics p = pm == null ? null : pm.GetTrackPhysicsTable();
        return (p == null || p.spotter_time_to_beat >= 1000f) ? 0f : p.spotter_time_to_beat - 3f;
    }

    public int GetReturnRating()
    {
        return m_return_rating;
    }

    public int GetRecentSpeedRating()
    {
        return m_recent_speed_rating;
    }
}
