// Stand-in for the Unity engine: UnityEngine.UI.LayoutElement, the sizes a layout group reads (stored).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        public float minWidth { get; set; } = -1f;
        public float minHeight { get; set; } = -1f;
    }
}
