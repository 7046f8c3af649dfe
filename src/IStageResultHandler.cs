/*
 * Takes race-mode restarts and stage results, then answers per-car stage wins and per-participant
 * point and win totals.
 */
using PhysType;
using DORNEMEX;

public interface IStageResultHandler {
   void NotifyRestartNewRaceMode( RaceMode rm);
   void NotifyStageComplete( StageCarID[] r);
   bool DidCarWinAnyStages( int car_idx);
   int FindTotalAccruedStagePoints( ParticipantId p);
   int FindTotalStageWins( ParticipantId p);
}
