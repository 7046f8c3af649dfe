namespace DORNEMEX.GameState
{
    /// <summary>
    /// Turns the player's track rating into the rating the AI field is set up against.
    /// </summary>
    public interface ISpeedRatingRetriever
    {
        int GetEffectiveSpeedRating(int rating, int[] recent_ratings, TrackSettingsConfig.AIFactorType difficulty_choice, bool is_qualifying, bool is_forced, bool is_super_speedway, int current_base_rating);

        /// <summary>
        /// Maps a rating to the old rating scale that starts at 85.
        /// </summary>
        int GetOldRating(int new_rating);
    }
}
