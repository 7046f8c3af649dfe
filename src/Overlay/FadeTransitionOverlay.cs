/*
 * Runs its action as a coroutine on the overlay system's host while the fade package is shown. It
 * moves on to the next overlay on the first Tick after the action has finished. Unity runs the
 * yielded action to its end before the done flag is set.
 */
using System.Collections;
using System.Collections.Generic;

namespace Overlay
{
    /// <summary>
    /// Fades out from one overlay, runs an action (a restart, a custom step) behind the fade and
    /// then shows the next overlay.
    /// </summary>
    class FadeTransitionOverlay : IOverlay
    {
        IOverlay m_from;
        IEnumerator m_action;
        IOverlay m_to;
        IVisualPackage m_fade;
        bool m_started;
        bool m_done;

        public FadeTransitionOverlay(IOverlay from, IEnumerator action, IOverlay to, IVisualPackage fade)
        {
            m_from = from;
            m_action = action;
            m_to = to;
            m_fade = fade;
        }

        IEnumerator run()
        {
            // Without an action, the coroutine marks itself done on its first step.
            if (m_action != null)
            {
                yield return m_action;
            }
            m_done = true;
        }

        IOverlay IOverlay.Update(OverlayMessage k)
        {
            // The started flag keeps a repeated Activate from launching the action twice.
            if (k.msg == Message.Activate && !m_started)
            {
                m_started = true;
                OverlaySys.GetGlobal().StartCoroutine(run());
            }
            if (k.msg == Message.Tick && m_done)
            {
                return m_to;
            }
            return this;
        }

        string IOverlay.GetName()
        {
            return "fade";
        }

        IEnumerator<IVisual> IOverlay.GetVisuals()
        {
            return m_fade.GetVisuals().GetEnumerator();
        }

        bool IOverlay.ShouldReactivate()
        {
            return false;
        }
    }
}
