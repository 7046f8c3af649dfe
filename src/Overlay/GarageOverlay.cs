/*
 * Edits one player's car setup in the garage package and hands control back to the overlay it came
 * from. The VSGarage is looked up in the package on every message, so a package without one does
 * nothing except return. On Activate the garage is told which player's setup to show. The player
 * index fixed at construction is reused each time the garage is activated.
 */
using System.Collections.Generic;

namespace Overlay
{
    /// <summary>
    /// The garage on the race-day menu for one player. Directions go to the setup panels; Primary
    /// or Cancel keeps the edits and returns to the menu.
    /// </summary>
    class GarageOverlay : IOverlay
    {
        IVisualPackage m_pkg;
        IOverlay m_back;
        int m_player_idx;

        public GarageOverlay(IVisualPackage pkg, IOverlay back, int player_idx)
        {
            m_pkg = pkg;
            m_back = back;
            m_player_idx = player_idx;
        }

        VSGarage garage()
        {
            return OverlayHelper.GetComponentFromVisualPackage<VSGarage>(m_pkg);
        }

        IOverlay IOverlay.Update(OverlayMessage k)
        {
            VSGarage g = garage();
            switch (k.msg)
            {
                case Message.Activate:
                    if (g != null)
                    {
                        g.SetSubjectPlayer(m_player_idx);
                    }
                    break;
                case Message.PrimarySelect:
                // Both exits play the back sound and commit before returning. Start and any other
                // unlisted button are not handled and leave the garage open.
                case Message.Cancel:
                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Back);
                    if (g != null)
                    {
                        g.CommitSetup();
                    }
                    return m_back;
                case Message.Up:
                case Message.Down:
                case Message.Left:
                case Message.Right:
                case Message.AnalogUp:
                case Message.AnalogDown:
                case Message.AnalogLeft:
                case Message.AnalogRight:
                    // All eight directions, digital and analog, go to the garage unchanged.
                    if (g != null)
                    {
                        g.ButtonPress(k);
                    }
                    break;
            }
            return this;
        }

        string IOverlay.GetName()
        {
            return "Garage";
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
