/// <summary>
/// The pit road the physics engine reads: its lines and each car's stall.
/// </summary>
public interface IPitInfoProvider
{
}
