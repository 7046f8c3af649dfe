/// <summary>
/// The players' driving controls as the physics engine reads them.
/// </summary>
public class CMGIInputControlProvider
{
}
