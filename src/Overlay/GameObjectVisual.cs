using UnityEngine;

namespace Overlay
{
    /// <summary>
    /// A visual that is one object of the display. Its viewport-bound parts are told which viewport
    /// they serve before it shows. An object that is a visual component runs its own animated
    /// transition; any other is activated or deactivated.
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

        private bool transition(Vis v)
        {
            VisualComponent vc = m_go.GetComponent<VisualComponent>();
            OverlaySys sys = OverlaySys.GetGlobal();
            if (vc == null || sys == null)
            {
                return false;
            }
            sys.StartCoroutine(vc.StartTransition(v, TransitionType.Animated));
            return true;
        }

        public void Show(int viewport_idx)
        {
            foreach (IVisualRequiringViewport v in m_go.GetComponentsInChildren<IVisualRequiringViewport>(true))
            {
                v.SetViewportIndex(viewport_idx);
            }
            if (!transition(Vis.On))
            {
                m_go.SetActive(true);
            }
        }

        public void Hide()
        {
            if (!transition(Vis.Off))
            {
                m_go.SetActive(false);
            }
        }
    }
}
