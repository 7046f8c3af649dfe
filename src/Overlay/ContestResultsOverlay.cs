/*
 * Shows one session's results and, on Primary or Start, picks the next overlay from the session's
 * race mode. The overlay's name comes from OverlayPolicy for that mode and serves as the key of
 * its visual package, as its own name and as the name passed to the fade restart. Going to a menu
 * restarts the race day behind a fade. Only the end of the event goes straight to the final
 * results.
 */
using System.Collections.Generic;

namespace Overlay
{
    /// <summary>
    /// The results of a finished session. Primary goes on: after practice or qualifying to the next
    /// session's menu, after a heat to the next heat's menu, after the race (or the last main) to
    /// the event's final results. Up and down scroll the results.
    /// </summary>
    class ContestResultsOverlay : IOverlay
    {
        IOverlayLibrary m_lib;
        IVisualLibrary m_vl;
        IVisualPackage m_pkg;
        PhysType.RaceMode m_rm;
        string m_name;

        public ContestResultsOverlay(IOverlayLibrary lib, IVisualLibrary vl, PhysType.RaceMode rm)
        {
            m_lib = lib;
            m_vl = vl;
            m_rm = rm;
            m_name = OverlayPolicy.GetContestResultsOverlay(rm);
            m_pkg = vl[m_name];
        }

        /// <summary>
        /// The status is read before any advance, so a qualifying that has already finished is not
        /// advanced. Otherwise the loop steps until the state leaves InProgress.
        /// </summary>
        static void complete_qualifying()
        {
            PhysType.QualifyStatus qs;
            PhysDLL.QMGetQualifyStatus(out qs);
            while (qs.state == PhysType.QMState.InProgress)
            {
                PhysDLL.QMAdvance();
                PhysDLL.QMGetQualifyStatus(out qs);
            }
        }

        IOverlay to_menu(PhysType.RaceMode rm)
        {
            // Restarts into sleepy practice at the time slot where the given mode starts, then
            // shows that mode's race-day menu; no custom action runs.
            return OverlayHelper.MakeFadeRestartOverlayWithCustomAction(m_lib, m_vl, m_name,
                OverlayPolicy.GetRaceDayMenuOverlay(rm), PhysType.RaceMode.VRM_SLEEPY_PRACTICE,
                TimeOfDayToggle.GetTimeSlotForStartOfRaceMode(rm), OverlayHelper.RestartType.ToRaceday, null);
        }

        IOverlay go_on()
        {
            JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
            // Example: after qualifying, the rest of qualifying is run out, then the menu of the
            // next enabled mode opens. After a race with heats left, the race menu opens again for
            // the next heat. Otherwise the event ends and the EventOver overlay follows.
            if (m_rm == PhysType.RaceMode.RM_QUALIFY)
            {
                complete_qualifying();
            }
            if (m_rm != PhysType.RaceMode.RM_RACE)
            {
                return to_menu(OverlayPolicy.GetNextEnabledRaceMode(m_rm));
            }
            if (gm.AreAnyHeatsRemaining())
            {
                return to_menu(PhysType.RaceMode.RM_RACE);
            }
            gm.NotifyEventOver();
            return m_lib["EventOver"];
        }

        IOverlay IOverlay.Update(OverlayMessage k)
        {
            switch (k.msg)
            {
                case Message.Activate:
                    // Only race results have a presenter to activate; results of other sessions
                    // show as they are.
                    if (m_rm == PhysType.RaceMode.RM_RACE)
                    {
                        DORNEMEXRaceResultsPresenter p = OverlayHelper.GetComponentFromVisualPackage<DORNEMEXRaceResultsPresenter>(m_pkg);
                        if (p != null)
                        {
                            p.Activate();
                        }
                    }
                    break;
                case Message.PrimarySelect:
                case Message.Start:
                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Action);
                    return go_on();
                case Message.Up:
                case Message.Down:
                case Message.AnalogUp:
                case Message.AnalogDown:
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
