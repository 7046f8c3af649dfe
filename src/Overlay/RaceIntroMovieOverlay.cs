using System.Collections.Generic;

namespace Overlay
{
    /// <summary>
    /// The race's intro movie (started by the race-day overlay's restart), shown until the player
    /// skips it with Primary or Start; then the race's own overlay.
    /// </summary>
    class RaceIntroMovieOverlay : IOverlay
    {
        IOverlayLibrary m_lib;
        IVisualPackage m_pkg;

        public RaceIntroMovieOverlay(IOverlayLibrary lib, IVisualLibrary vl)
        {
            m_lib = lib;
            m_pkg = vl["RaceIntro"];
        }

        IOverlay IOverlay.Update(OverlayMessage k)
        {
            VSMoviePlayer mp = OverlayHelper.GetComponentFromVisualPackage<VSMoviePlayer>(m_pkg);
            switch (k.msg)
            {
                case Message.Tick:
                    if (mp == null)
                    {
                        return m_lib[OverlayPolicy.GetInGameOverlay(PhysType.RaceMode.RM_RACE)];
                    }
                    break;
                case Message.PrimarySelect:
                case Message.Start:
                    // Leaving hides the package, and the hidden player stops its movie.
                    return m_lib[OverlayPolicy.GetInGameOverlay(PhysType.RaceMode.RM_RACE)];
            }
            return this;
        }

        string IOverlay.GetName()
        {
            return OverlayPolicy.RACE_INTRO_MOVIE;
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
