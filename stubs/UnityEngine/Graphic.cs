// Stand-in for the Unity engine: UnityEngine.UI.Graphic, the base of what the UI draws. Nothing is
// drawn here; colour and material are kept.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public virtual Material material { get; set; }

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        public virtual void SetLayoutDirty() { }
    }
}
