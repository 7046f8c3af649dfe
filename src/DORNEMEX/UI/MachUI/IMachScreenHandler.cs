using System.Collections;
using UnityEngine;

namespace DORNEMEX.UI.MachUI
{
    /// <summary>
    /// A handler that can also run as a child screen of another (a tab of a tab root): the parent
    /// loads it, shows and hides it, and gives it each frame's input.
    /// </summary>
    public interface IMachScreenHandler : IScreenHandler
    {
        string GetTabName();

        /// <summary>
        /// Makes the view under parent and initializes screen and handler (and the child's own
        /// children); the view stays hidden until ActivateChildScreen.
        /// </summary>
        IEnumerator LoadChildScreen(Transform parent);

        /// <summary>
        /// Shows the view; its update starts again if it had ended.
        /// </summary>
        void ActivateChildScreen();

        void DeactivateChildScreen();

        /// <summary>
        /// Runs one frame of the child's update on the given input.
        /// </summary>
        void UpdateChildScreen(MachUIInputState input_state);

        IEnumerator ChildTransitionOn();

        IEnumerator ChildTransitionOff();

        /// <summary>
        /// Closes the view.
        /// </summary>
        IEnumerator UnloadChildScreen();

        /// <summary>
        /// True while the child has a popup of its own open; its parent then gives it all input.
        /// </summary>
        bool SubscreenPopupIsUp();

        bool ChangesWereMade();

        IEnumerator CancelChanges(bool save);

        bool DoingNetworkCommunication();

        AMachScreen GetScreen();
    }
}
