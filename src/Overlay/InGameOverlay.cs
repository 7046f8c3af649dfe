using System.Collections.Generic;

namespace Overlay
{
    /// <summary>
    /// The display while a session runs. It watches the race director: when the session is over it
    /// closes the contest and shows its results, and a caution in the race brings up the caution
    /// overlay. Start or Cancel pauses.
    /// </summary>
    class InGameOverlay : IOverlay
    {
        IOverlayLibrary m_lib;
        IVisualPackage m_pkg;
        PhysType.RaceMode m_rm;
        string m_name;

        public InGameOverlay(IOverlayLibrary lib, IVisualLibrary vl, PhysType.RaceMode rm)
        {
            m_lib = lib;
            m_rm = rm;
            m_name = OverlayPolicy.GetInGameOverlay(rm);
            m_pkg = vl[m_name];
        }

        IOverlay IOverlay.Update(OverlayMessage k)
        {
            JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
            switch (k.msg)
            {
                case Message.Activate:
                    OverlayHelper.EnterSplitscreenMode();
                    gm.UnforceAllCameras(JalvoTixMaster.UnforceType.ReturnToPlayerCamera);
                    break;
                case Message.Tick:
                    if (gm.GetDeityMessage().is_contest_over)
                    {
                        gm.NotifyContestOver(m_name, false);
                        return m_lib[OverlayPolicy.GetContestResultsOverlay(m_rm)];
                    }
                    if (m_rm == PhysType.RaceMode.RM_RACE && gm.GetRaceFlag() == PhysType.RaceFlag.RF_YELLOW && !gm.IsSpectatorMode())
                    {
                        return m_lib["Caution"];
                    }
                    break;
                case Message.Start:
                case Message.Cancel:
                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Pause);
                    return m_lib[OverlayPolicy.GetPauseOverlay(m_rm)];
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
