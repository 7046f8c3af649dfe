/*
 * An id-keyed pack with a display order, icon, name, scenario set and sponsored flag; it gives
 * scenarios by index, each with its own unlock state.
 */
using UnityEngine;

public interface IScenarioPack: IIdResourceType<ScenarioPackId>
{
   int displayOrder { get; }
   Sprite packIcon { get; }
   string packName { get; }
   ScenarioSet scenarioSet { get; }
   bool isSponsored { get; }
   
   int GetNumberOfScenarios();
   DORNEMEXScenario GetScenario( int idx);
   void UnlockScenario( int idx);
   bool IsScenarioUnlocked( int idx);
}
