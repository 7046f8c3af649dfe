using System.Collections;
using DORNEMEX;
using UnityEngine;

namespace Overlay
{
    /// <summary>
    /// The display over the race's cut scenes: named overlays its timelines show and hide, each
    /// focused on a car, and a black cover it fades in and out. The cover is the CanvasGroup on its
    /// child named "Black"; without one a fade just takes its time.
    /// </summary>
    public class CutSceneOverlay : MonoBehaviour
    {
        private static CutSceneOverlay s_global;

        private CanvasGroup m_black;

        public static CutSceneOverlay TryGlobal()
        {
            return s_global;
        }

        private void Awake()
        {
            s_global = this;
            m_black = VSUtil.FindOptionalChildComponent<CanvasGroup>(gameObject, "Black");
        }

        private void OnDestroy()
        {
            if (s_global == this)
            {
                s_global = null;
            }
        }

        public void SetVisibility(string overlay_name, bool visible)
        {
            Transform t = VSUtil.FindOptionalChildComponent<Transform>(gameObject, overlay_name);
            if (t != null)
            {
                t.gameObject.SetActive(visible);
            }
        }

        /// <summary>
        /// Points the overlay's driver views at the car the focus names.
        /// </summary>
        public void MaybeSetFocusedCar(string overlay_name, VSSelectDriver.FocusType focus)
        {
            Transform t = VSUtil.FindOptionalChildComponent<Transform>(gameObject, overlay_name);
            if (t == null)
            {
                return;
            }
            foreach (IVSSelectableDriver d in t.GetComponentsInChildren<IVSSelectableDriver>(true))
            {
                d.SetFocus(focus);
            }
        }

        private IEnumerator fade(float from, float to, float duration)
        {
            float t = 0f;
            while (t < duration)
            {
                if (m_black != null)
                {
                    m_black.alpha = Mathf.Lerp(from, to, t / duration);
                }
                t += Time.deltaTime;
                yield return null;
            }
            if (m_black != null)
            {
                m_black.alpha = to;
            }
        }

        public IEnumerator FadeToBlack(float duration)
        {
            return fade(0f, 1f, duration);
        }

        public IEnumerator FadeFromBlack()
        {
            return fade(1f, 0f, VSFade.FadeDuration());
        }
    }
}
