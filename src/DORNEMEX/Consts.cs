/*
 * Game-wide constants: player and car limits, the organization name, and the title in two
 * spellings.
 */
namespace DORNEMEX {
	public static class Consts {
		public const int MAX_PLAYERS = 2;
		public const int MAX_CARS = 48;
		public const string RACING_ORGANIZATION = "BAZ";
		public const string GAME_TITLE = "Sprint Car Racing";
		public const string SHORT_GAME_TITLE = "SprintCarRacing";
	}
}
