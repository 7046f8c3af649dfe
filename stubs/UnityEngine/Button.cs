// Stand-in for the Unity engine: UnityEngine.UI.Button.
namespace UnityEngine.UI
{
    public class Button : Selectable
    {
    }
}
