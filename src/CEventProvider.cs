/// <summary>
/// Where the physics engine reports race incidents (spins, contacts, cautions caused) to the host.
/// </summary>
public class CEventProvider
{
}
