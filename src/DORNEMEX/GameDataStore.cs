using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// The game data shared by all leagues of a game year: tweets, the car numbers a player can
    /// pick, the race stories and the challenge unlocks. GameDataManager loads it from the year's
    /// resources.
    /// </summary>
    public class GameDataStore : ScriptableObject
    {
        [SerializeField] private TweetResourceList m_tweet_res_list;
        [SerializeField] private CareerCarNumberResourceList m_career_car_number_res_list;
        /// <summary>
        /// An asset that implements IRaceStoryAssetManager.
        /// </summary>
        [SerializeField] private ScriptableObject m_race_story_asset_manager;
        [SerializeField] private ChallengeUnlockList m_challenge_unlocks;

        public TweetResourceList tweetResourceList { get { return m_tweet_res_list; } }
        public CareerCarNumberResourceList careerCarNumberResourceList { get { return m_career_car_number_res_list; } }
        public IRaceStoryAssetManager raceStoryAssetManager { get { return m_race_story_asset_manager as IRaceStoryAssetManager; } }
        public ChallengeUnlockList challengeUnlocks { get { return m_challenge_unlocks; } }
    }
}
