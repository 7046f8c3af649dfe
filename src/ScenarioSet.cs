/// <summary>
/// Which set a challenge pack belongs to. Only Standard packs grant paint scheme unlocks and have
/// the all-challenges-complete video; DLC packs come from the store.
/// </summary>
public enum ScenarioSet
{
    Standard,
    DLC
}
