/*
 * Tracks a current league and serves league info and data providers for it or for a given league.
 * SetCurrentLeague and Reload return IEnumerator, so their work is stepped by iteration. Events,
 * personas and event sets are looked up by id across leagues.
 */
using System.Collections;
using DORNEMEX;

public interface  ILeagueManager { 
   ILeagueInfo GetCurrentLeagueInfo();
   ILeagueInfo GetLeagueInfo( LeagueType league);
   ILeagueDataProvider  GetCurrentLeagueDataProvider();
   ILeagueDataProvider GetLeagueDataProvider( LeagueType league);
   bool CurrentLeagueMatches( LeagueType league);
   IEnumerator SetCurrentLeague( LeagueType league);
   IEventInfo GetEventInfoFromAnyLeagueByEventId(EventId event_id);
   IPersona GetPersonaFromAnyLeagueByPersonaId( PersonaId persona_id);
   IEventSet GetEventSetFromAnyLeague( EventSetId id);
   IEnumerator Reload();
}
