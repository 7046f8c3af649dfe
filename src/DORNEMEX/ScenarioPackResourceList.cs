namespace DORNEMEX
{
    /// <summary>
    /// Editor asset collecting challenge packs.
    /// </summary>
    [System.Serializable]
    public class ScenarioPackResourceList : IdResourceList<ScenarioPackInfo, IScenarioPackInfo, ScenarioPackId>
    {
    }
}
