using System.Collections;

namespace DORNEMEX.UI.MachUI
{
    /// <summary>
    /// A handler the window manager can run as a screen of its own.
    /// </summary>
    public interface IScreenHandler
    {
        /// <summary>
        /// The full name of the screen class; the view is found by its short name.
        /// </summary>
        string GetScreenId();

        /// <summary>
        /// Runs the screen from its view being made to its view being closed; transition (may be
        /// null) runs beside the screen's transition on and is waited for before the screen
        /// takes input.
        /// </summary>
        IEnumerator RunScreen(IEnumerator transition);

        /// <summary>
        /// Closes a view that was kept after its screen ended, waiting for the next screen.
        /// </summary>
        IEnumerator CloseKeptScreen();

        /// <summary>
        /// Forgets the input read this frame (a screen above just took it).
        /// </summary>
        void ClearInputState();
    }
}
