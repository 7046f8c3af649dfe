/*
 * One instance per race mode, named through OverlayPolicy.GetPauseOverlay; for example, RM_QUALIFY
 * gives "PauseQualify" for both the name and its visual package. Activate pauses through the pause
 * controller, and every path back into play or out of the session unpauses first. Cancel leaves
 * the game paused, since the dialog's Cancel returns to this overlay.
 */
using System.Collections.Generic;

namespace Overlay
{
    /// <summary>
    /// The paused session. Primary or Start resumes; Secondary ends the session: practice and
    /// qualifying keep their results (cars without a qualifying lap get one simulated), a race is
    /// abandoned and its race-day menu shown again. Cancel asks to leave the track.
    /// </summary>
    class PauseOverlay : IOverlay
    {
        IOverlayLibrary m_lib;
        IVisualLibrary m_vl;
        IVisualPackage m_pkg;
        PhysType.RaceMode m_rm;
        string m_name;

        public PauseOverlay(IOverlayLibrary lib, IVisualLibrary vl, PhysType.RaceMode rm)
        {
            m_lib = lib;
            m_vl = vl;
            m_rm = rm;
            m_name = OverlayPolicy.GetPauseOverlay(rm);
            m_pkg = vl[m_name];
        }

        static void unpause()
        {
            DORNEMEXPauseController.GetGlobal().Unpause();
        }

        IOverlay IOverlay.Update(OverlayMessage k)
        {
            JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
            switch (k.msg)
            {
                case Message.Activate:
                    DORNEMEXPauseController.GetGlobal().Pause();
                    break;
                case Message.PrimarySelect:
                case Message.Start:
                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Unpause);
                    // Unpause comes before handing back to the session's in-game overlay, which
                    // sets up split screen again on its own activation.
                    unpause();
                    return m_lib[OverlayPolicy.GetInGameOverlay(m_rm)];
                case Message.SecondarySelect:
                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.AltAction);
                    unpause();
                    // A race is reported over with true, unlike the false that a finished session
                    // sends. The fade then restarts the engine in VRM_SLEEPY_PRACTICE with
                    // ToRaceday, so the cars are parked, and ends on the race's race-day menu. No
                    // custom action is given, so the fade runs only the restart.
                    if (m_rm == PhysType.RaceMode.RM_RACE)
                    {
                        gm.NotifyContestOver(m_name, true);
                        return OverlayHelper.MakeFadeRestartOverlayWithCustomAction(m_lib, m_vl, m_name,
                            OverlayPolicy.GetRaceDayMenuOverlay(m_rm), PhysType.RaceMode.VRM_SLEEPY_PRACTICE,
                            TimeOfDayToggle.GetTimeSlotForStartOfRaceMode(m_rm), OverlayHelper.RestartType.ToRaceday, null);
                    }
                    // Practice and qualifying end the same way InGameOverlay ends a finished
                    // session: they report false and go to their results overlay.
                    gm.NotifyContestOver(m_name, false);
                    return m_lib[OverlayPolicy.GetContestResultsOverlay(m_rm)];
                case Message.Cancel:
                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Back);
                    // The dialog gets this overlay to return to, the "AbandonContest" overlay as
                    // its accept target, and no restart overlay, so Secondary in it does nothing.
                    // The controller index comes from the Cancel message.
                    return OverlayHelper.MakeLeaveTrackDialog(m_vl, this, m_lib["AbandonContest"], null, k.controller_idx);
            }
            return this;
        }

        string IOverlay.GetName()
        {
            return m_name;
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
