/*
 * The leave-track dialog that OverlayHelper.MakeLeaveTrackDialog builds. It holds the overlays it
 * may hand on, and Update answers each message by returning the overlay to show next, or this
 * dialog when nothing changes. Tick and the direction messages fall through to that default.
 */
using System.Collections.Generic;

namespace Overlay
{
    /// <summary>
    /// Asks whether to leave the track. Primary accepts: the abandon overlay runs when there is one,
    /// else the track is left at once. Secondary takes the restart overlay when there is one.
    /// Cancel returns to the overlay that asked.
    /// </summary>
    class LeaveTrackDialogOverlay : IOverlay
    {
        IVisualPackage m_pkg;
        /// <summary>
        /// The overlay that asked. PauseOverlay passes itself here, so Cancel returns to the pause.
        /// </summary>
        IOverlay m_back;
        /// <summary>
        /// Either of these may be null. A null abandon means Primary leaves the track directly, and
        /// a null restart disables Secondary.
        /// </summary>
        IOverlay m_abandon;
        IOverlay m_restart;
        int m_controller_idx;

        public LeaveTrackDialogOverlay(IVisualPackage pkg, IOverlay back, IOverlay abandon, IOverlay restart, int controller_idx)
        {
            m_pkg = pkg;
            m_back = back;
            m_abandon = abandon;
            m_restart = restart;
            m_controller_idx = controller_idx;
        }

        IOverlay IOverlay.Update(OverlayMessage k)
        {
            switch (k.msg)
            {
                case Message.Activate:
                    // The dialog reuses the caution-confirm presenter and switches it to its
                    // LeaveTrack mode. The check covers a package where
                    // GetComponentFromVisualPackage found or made nothing.
                    DORNEMEXCautionConfirmPresenter p = OverlayHelper.GetComponentFromVisualPackage<DORNEMEXCautionConfirmPresenter>(m_pkg);
                    if (p != null)
                    {
                        p.SetMode(DORNEMEXCautionConfirmPresenter.Mode.LeaveTrack);
                    }
                    break;
                case Message.PrimarySelect:
                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Action);
                    // With an abandon overlay the track is not left here; that overlay takes over
                    // instead. PauseOverlay passes the library's "AbandonContest".
                    if (m_abandon != null)
                    {
                        return m_abandon;
                    }
                    // With no abandon overlay the race day ends at once, and an EmptyOverlay named
                    // "TrackLeft" is returned because Update must return an overlay.
                    OverlayHelper.LeaveTrack();
                    return new EmptyOverlay("TrackLeft");
                case Message.SecondarySelect:
                    // The sound plays only when the choice exists. With no restart overlay,
                    // Secondary is silent and the dialog stays.
                    if (m_restart != null)
                    {
                        OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.AltAction);
                        return m_restart;
                    }
                    break;
                case Message.Cancel:
                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Back);
                    return m_back;
            }
            return this;
        }

        string IOverlay.GetName()
        {
            return "LeaveTrack";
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
