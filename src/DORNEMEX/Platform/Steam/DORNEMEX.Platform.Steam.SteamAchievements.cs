/*
 * Sends each achievement to Steam under its AwardType member name and stores stats at once;
 * UserBegin requests current stats, and nothing runs unless SteamManager is initialized.
 */
using Steamworks;

namespace DORNEMEX.Platform.Steam {
	public class SteamAchievements : IPlatAchievements {
		public SteamAchievements() {
		}

		public void UserBegin() {
			if (SteamManager.Initialized) {
				SteamUserStats.RequestCurrentStats();		
			}
		}

		public void UserEnd() {
		}

		void IPlatAchievements.NotifyAchievementCompleted(AwardType ach) {
			if (SteamManager.Initialized) {
				SteamUserStats.SetAchievement(ach.ToString());
				SteamUserStats.StoreStats();		
			}
		}
	}
}
