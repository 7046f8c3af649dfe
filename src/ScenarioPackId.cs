/// <summary>
/// Id of a challenge scenario pack; scenario completion is saved per pack id.
/// </summary>
[System.Serializable]
public class ScenarioPackId : BaseIdType<int, ScenarioPackId>
{
    public ScenarioPackId()
    {
    }

    public ScenarioPackId(int val) : base(val)
    {
    }
}
