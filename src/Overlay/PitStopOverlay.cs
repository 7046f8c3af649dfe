/*
 * Polls the car's pit-stop status on each Tick and returns m_back once the stop is done. Every
 * other message is ignored, so input cannot take the player out of this overlay.
 */
using System.Collections.Generic;

namespace Overlay
{
    /// <summary>
    /// A player's car in its pit stall. It shows the pit times until the crew is done, then
    /// returns to the caution.
    /// </summary>
    class PitStopOverlay : IOverlay
    {
        IVisualPackage m_pkg;
        IOverlay m_back;
        int m_car;
        /// <summary>
        /// Set once the car's status first leaves Inactive and never cleared here, so one instance
        /// follows a single stop.
        /// </summary>
        bool m_started;

        public PitStopOverlay(IVisualPackage pkg, IOverlay back, int car)
        {
            m_pkg = pkg;
            m_back = back;
            m_car = car;
        }

        IOverlay IOverlay.Update(OverlayMessage k)
        {
            if (k.msg == Message.Tick)
            {
                PhysType.LCarPitStopStatus ps;
                PhysDLL.LMPhysicsGetPitStopStatus(out ps, m_car);
                if (ps.status != PhysType.PitStopStatus.Inactive)
                {
                    m_started = true;
                }
                else if (m_started || JalvoTixMaster.GetGlobal().GetRaceFlag() != PhysType.RaceFlag.RF_YELLOW)
                {
                    return m_back;
                }
            }
            return this;
        }

        string IOverlay.GetName()
        {
            return "PitStop";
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
