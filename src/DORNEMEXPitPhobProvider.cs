/// <summary>
/// How willing the AI crews are to pit under a caution, offered to the physics engine with the pit
/// tasks.
/// </summary>
public class DORNEMEXPitPhobProvider
{
}
