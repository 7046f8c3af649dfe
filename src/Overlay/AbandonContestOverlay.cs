using System.Collections.Generic;

namespace Overlay
{
    /// <summary>
    /// Gives up the race day: a session still running is closed as abandoned, the engine runs again
    /// if it was paused, and the track is left.
    /// </summary>
    class AbandonContestOverlay : IOverlay
    {
        IOverlayLibrary m_lib;

        public AbandonContestOverlay(IOverlayLibrary lib)
        {
            m_lib = lib;
        }

        IOverlay IOverlay.Update(OverlayMessage k)
        {
            if (k.msg == Message.Activate)
            {
                JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
                PhysType.RaceMode rm = PhysDLL.GetRaceMode();
                bool in_session = rm == PhysType.RaceMode.RM_PRACTICE || rm == PhysType.RaceMode.RM_QUALIFY || rm == PhysType.RaceMode.RM_RACE;
                if (in_session && !gm.GetDeityMessage().is_contest_over)
                {
                    gm.NotifyContestOver("AbandonContest", true);
                }
                DORNEMEXPauseController.GetGlobal().Unpause();
                OverlayHelper.LeaveTrack();
                return m_lib["TrackLeft"];
            }
            return this;
        }

        string IOverlay.GetName()
        {
            return "AbandonContest";
        }

        IEnumerator<IVisual> IOverlay.GetVisuals()
        {
            return new List<IVisual>().GetEnumerator();
        }

        bool IOverlay.ShouldReactivate()
        {
            return false;
        }
    }
}
