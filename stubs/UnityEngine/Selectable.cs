// Stand-in for the Unity engine: UnityEngine.UI.Selectable, a UI control that takes focus.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public Navigation navigation { get; set; }
    }
}
