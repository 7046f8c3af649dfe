namespace DORNEMEX.GameState
{
    /// <summary>
    /// Speed rating outside career: a forced rating is taken as given; otherwise the rating comes
    /// from the player's record at all tracks and is eased or toughened by how often the player
    /// finishes in the top ten. Qualifying is made a bit tougher at the end.
    /// </summary>
    public class BasicSpeedRatingRetriever : ASpeedRatingRetriever, ISpeedRatingRetriever
    {
        public BasicSpeedRatingRetriever()
        {
        }

        public override int GetEffectiveSpeedRating(int rating, int[] recent_ratings, TrackSettingsConfig.AIFactorType difficulty_choice, bool is_qualifying, bool is_forced, bool is_super_speedway, int current_base_rating)
        {
            int effective;

            if (is_forced)
            {
                effective = convert_rating_new_to_old(rating);
            }
            else
            {
                effective = calc_fake_rating_from_previous_track_ratings(rating, is_qualifying, current_base_rating);
                effective = calc_recent_finish_adjusted_rating(effective);
            }

            effective = calc_difficulty_rating(effective, difficulty_choice);

            if (is_qualifying)
            {
                effective = calc_qualify_rating(effective, is_super_speedway);
            }

            return effective;
        }
    }
}
