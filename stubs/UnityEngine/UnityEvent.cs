// Stand-in for the Unity engine: UnityEngine.Events.UnityEvent. The game names the namespace in its
// usings but invokes no event of its own through it.
namespace UnityEngine.Events
{
    public class UnityEvent
    {
    }
}
