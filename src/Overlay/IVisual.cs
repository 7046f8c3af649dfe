using UnityEngine;

namespace Overlay
{
    /// <summary>
    /// A part of the in-race display that an overlay shows or hides.
    /// </summary>
    public interface IVisual
    {
        GameObject GetGameObject();
        void Show(int viewport_idx);
        void Hide();
    }
}
