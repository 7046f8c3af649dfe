/*
 * Describes one conditional news message. It carries an id, a priority, a prerequisite id, a
 * repeat flag, a message type, a style and an agent. Its fields cover league, hot seat, season
 * count, progress and standing, fans, earnings, wins, top finishes, incidents, rivals and friends,
 * finish and streak factors, close results, momentum, the chase, team and persona. Message text
 * comes from an array of messageArraySize entries, read by index with GetMessage or picked by
 * GetRandomMessageIndex. SetId takes a new integer id.
 */
using DORNEMEX;
using PhysType;

public interface ITweetInfo {
   int id { get; }
   int priority { get; }
   int prerequisiteId { get; }
   bool isRepeatable {get; }
   ConditionalMessageType messageType { get; }
   NewsMessageStyle newsMessageStyle { get; }
   AgentPersona agentPersona { get; }
   bool postRace { get; }
   LeagueType league { get; }
   bool racingInLeague { get; }
   HotSeatMessageRequirement isHotSeat { get; }
   int seasonCount { get; }
   bool isSeasonFinished { get; }
   bool isPostSeason { get; }
   int seasonStanding { get; }
   int maxSeasonStanding { get; }
   int fansRequired { get; }
   int careerEarnings { get; }
   WinMessageRequirement didWin { get; }
   bool gotTop5 { get; }
   bool gotTop10 { get; }
   bool gotTop20 { get; }
   int numberOfWins { get; }
   int numberOfRaces { get; }
   int winsInARow { get; }
   int lifetimeWins { get; }
   int incidentCount { get; }
   AIIncidentType incidentSeverity { get; }
   IncidentComparison incidentComparison { get; }
   bool recentRival { get; }
   bool recentFriend { get; }
   int rivalLevel { get; }
   int rivalCount { get; }
   int friendLevel { get; }
   int friendCount { get; }
   int badFinishFactor { get; }
   int goodFinishFactor { get; }
   int slumpFactor { get; }
   int streakFactor { get; }
   float closeWinFactor { get; }
   float closeLossFactor { get; }
   bool gainedMomentum { get; }
   bool isInChase { get; }
   bool joinedNewTeam { get; }
   TeamId teamId { get; }
   int teamRanking { get; }
   PersonaId personaId { get; }
   string videoName { get; }
   int messageArraySize { get; }
   PersonaId override_display_persona_do_not_use { get; }
   int GetRandomMessageIndex();
   string GetMessage( int index);
   void SetId( int tweetId);
}
