/*
 * Supplies tweet, car-number, race-story and challenge-unlock data; InitializeGameData sets the
 * game data up.
 */
namespace DORNEMEX
{
	public interface IGameDataWarehouse
	{
		TweetResourceList			GetTweetResourceList();
		CareerCarNumberResourceList GetCareerCarNumberResourceList();
		IRaceStoryAssetManager		GetRaceStoryAssetManager();
		ChallengeUnlockList			GetChallengeUnlocks();

		void InitializeGameData();
	}
}
