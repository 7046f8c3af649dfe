/*
 * Holds a current scenario pack and a current scenario by index. It records completion per pack
 * and index, and counts completed scenarios. It prepares a launch either as an IEnumerator or
 * directly for a test scenario, handles the return from a scenario, and builds a CarEntry
 * participant list.
 */
using System.Collections.Generic;
using System.Collections;

public interface IScenarioManager {
   void SetCurrentPack(IScenarioPack pack );
   IScenarioPack GetCurrentPack();
   void SetCurrentScenario( int scenario_idx);
   DORNEMEXScenario GetCurrentScenario();
   int GetCurrentScenarioIdx();
   void SetCurrentScenarioCompleted();
   bool IsCurrentScenarioComplete();
   bool IsScenarioCompleted( ScenarioPackId pack_id, int scenario_idx);
   int GetCompletedScenarioCount( ScenarioPackId pack_id);
   IEnumerator PrepareToLaunchScenario();
   void PrepareToLaunchScenarioForTesting(DORNEMEXScenario s);
   void NotifyReturnedFromScenario();
   List<CarEntry> MakeParticipantList();
}
