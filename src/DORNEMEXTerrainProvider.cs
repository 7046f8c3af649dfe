/// <summary>
/// The track surface the physics engine drives on, offered to it for the race.
/// </summary>
public class DORNEMEXTerrainProvider
{
}
