/*
 * Shows the event's final results as the last overlay state before the track is left. Primary and
 * Start do the same thing: play the action sound, leave the track, then return the library's
 * TrackLeft overlay. Scroll input goes to the details presenter when the package has one. Cancel
 * and every other message keep the overlay where it is.
 */
using System.Collections.Generic;

namespace Overlay
{
    /// <summary>
    /// The event's final results. Primary leaves the track; up and down scroll the results.
    /// </summary>
    class EventOverOverlay : IOverlay
    {
        IOverlayLibrary m_lib;
        IVisualPackage m_pkg;

        public EventOverOverlay(IOverlayLibrary lib, IVisualLibrary vl)
        {
            m_lib = lib;
            m_pkg = vl["EventOver"];
        }

        IOverlay IOverlay.Update(OverlayMessage k)
        {
            switch (k.msg)
            {
                case Message.PrimarySelect:
                case Message.Start:
                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Action);
                    OverlayHelper.LeaveTrack();
                    return m_lib["TrackLeft"];
                case Message.Up:
                case Message.Down:
                case Message.AnalogUp:
                case Message.AnalogDown:
                    // The presenter is fetched on each press; a package without it drops the
                    // input.
                    DORNEMEXRaceResultsDetailsPresenter d = OverlayHelper.GetComponentFromVisualPackage<DORNEMEXRaceResultsDetailsPresenter>(m_pkg);
                    if (d != null)
                    {
                        d.ButtonPress(k);
                    }
                    break;
            }
            return this;
        }

        string IOverlay.GetName()
        {
            return "EventOver";
        }

        IEnumerator<IVisual> IOverlay.GetVisuals()
        {
            return m_pkg.GetVisuals().GetEnumerator();
        }

        bool IOverlay.ShouldReactivate()
        {
            return false;
        }
    }
}
