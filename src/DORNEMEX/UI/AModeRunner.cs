using System.Collections;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Utility.Coroutines;
using UnityEngine;

namespace DORNEMEX.UI
{
    /// <summary>
    /// A game mode's front end: Run walks the mode's screens until the player leaves the mode.
    /// </summary>
    public abstract class AModeRunner
    {
        protected AModeRunner()
        {
        }

        public abstract IEnumerator Run();

        /// <summary>
        /// Runs one screen on the shared coroutine runner; yield the result to wait for it.
        /// </summary>
        protected Coroutine DoScreen(IScreenHandler handler)
        {
            return DORNEMEXCoroutine.StartCoroutine(MachUIWindowManager.DoScreen(handler));
        }

        /// <summary>
        /// Runs another mode inside this one (a challenge picked from quick race); yield the
        /// result to wait until the player leaves it.
        /// </summary>
        protected Coroutine DoRunner(AModeRunner runner)
        {
            return DORNEMEXCoroutine.StartCoroutine(runner.Run());
        }
    }
}
