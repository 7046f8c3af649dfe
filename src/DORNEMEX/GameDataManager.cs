using DORNEMEX.Types;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Serves the game data: the current league's data, and the data shared by every league that
    /// InitializeGameData loads for the current game year.
    /// </summary>
    public class GameDataManager : Singleton<GameDataManager>, IGameDataWarehouse
    {
        private const string GAME_DATA_STORE = "GameDataStore";

        private GameDataStore m_store;
        private TweetList m_tweet_list;
        private ICareerCarNumberList m_career_car_number_list;

        /// <summary>
        /// The data of the league LeagueManager has current.
        /// </summary>
        public static ILeagueDataProvider GetLeagueData()
        {
            return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueDataProvider();
        }

        public ChallengeUnlockList challengeUnlocks
        {
            get { return GetChallengeUnlocks(); }
        }

        /// <summary>
        /// Built from the loaded tweet resources.
        /// </summary>
        public TweetList tweetList
        {
            get { return m_tweet_list; }
        }

        public ICareerCarNumberList careerCarNumberList
        {
            get { return m_career_car_number_list; }
        }

        /// <summary>
        /// Loads the store of the current game year; calling it again after a game year switch
        /// loads that year's store.
        /// </summary>
        public void InitializeGameData()
        {
            GameYearManager.GameYear year = LazySingleton<GameYearManager>.Instance.GetCurrentYear();
            m_store = Resources.Load<GameDataStore>(year.ToString() + "/" + GAME_DATA_STORE);

            m_tweet_list = new TweetList(m_store.tweetResourceList);
            m_career_car_number_list = new CareerCarNumberList(m_store.careerCarNumberResourceList);
        }

        public TweetResourceList GetTweetResourceList()
        {
            return m_store.tweetResourceList;
        }

        public CareerCarNumberResourceList GetCareerCarNumberResourceList()
        {
            return m_store.careerCarNumberResourceList;
        }

        public IRaceStoryAssetManager GetRaceStoryAssetManager()
        {
            return m_store.raceStoryAssetManager;
        }

        public ChallengeUnlockList GetChallengeUnlocks()
        {
            return m_store.challengeUnlocks;
        }
    }
}
