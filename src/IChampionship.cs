/*
 * Manages championships stored in save slots indexed by season_slot_idx. It checks whether a slot
 * holds data or needs activation and peeks at its stats. It activates, begins or selects a
 * championship through methods that return IEnumerator, so that work is stepped by iteration. It
 * also reads, clears or deletes the current state.
 */
using System.Collections;
using DORNEMEX;
using DORNEMEX.GameState;

public interface IChampionship {
   void NotifyEnteringChampionshipMode();
   bool SaveContainsDataForChampionship( int season_slot_idx);
   bool ChampionshipNeedsActivation( int season_slot_idx);
   IEnumerator ActivateChampionship( int season_slot_idx);
   ChampionshipPeekStats PeekAtChampionshipStats( int season_slot_idx);
   IEnumerator BeginChampionship( int season_slot_idx, SeasonId season_id, PersonaId player, CarAppearanceId appearance_id);
   IEnumerator SetCurrentChampionship( int season_slot_idx);
   void UpdateHeader();
   ChampionshipState GetCurrentChampionshipState();
   void ClearCurrentChampionship();
   void DeleteChampionship(int season_slot_idx);
}
