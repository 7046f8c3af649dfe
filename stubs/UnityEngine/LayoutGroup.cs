// Stand-in for the Unity engine: UnityEngine.UI.LayoutGroup, which places its children (nothing is
// laid out here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
    }
}
