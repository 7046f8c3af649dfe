using UnityEngine;

namespace Overlay
{
    /// <summary>
    /// A visual that is one object of the display: shown by activating it, after its viewport-bound
    /// parts are told which viewport they serve.
    /// </summary>
    public class GameObjectVisual : IVisual
    {
        private GameObject m_go;

        public GameObjectVisual(GameObject go)
        {
            m_go = go;
        }

        public GameObject GetGameObject()
        {
            return m_go;
        }

        public void Show(int viewport_idx)
        {
            foreach (IVisualRequiringViewport v in m_go.GetComponentsInChildren<IVisualRequiringViewport>(true))
            {
                v.SetViewportIndex(viewport_idx);
            }
            m_go.SetActive(true);
        }

        public void Hide()
        {
            m_go.SetActive(false);
        }
    }
}
