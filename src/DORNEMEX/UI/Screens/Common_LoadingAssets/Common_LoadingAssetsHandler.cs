using System.Collections;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Common_LoadingAssets
{
    /// <summary>
    /// Shows the loading screen while a piece of work runs (a coroutine, such as a marketplace
    /// transaction or a screen getting its assets ready) and closes it when the work is done.
    /// </summary>
    public class Common_LoadingAssetsHandler : AMachScreenHandler<Common_LoadingAssetsReturn>
    {
        private readonly IEnumerator m_work;

        public Common_LoadingAssetsHandler(IEnumerator work)
            : base(typeof(Common_LoadingAssets).ToString(), HandlerAction.HA_PRESENT)
        {
            m_work = work;
        }

        /// <summary>
        /// The loading screen is kept out of the screen history.
        /// </summary>
        protected override bool m_uses_screen_history_system
        {
            get { return false; }
        }

        protected override IEnumerator mach_update()
        {
            yield return m_work;
            SetReturnValue(new Common_LoadingAssetsReturn(HandlerAction.HA_ACCEPT));
        }

        public override Common_LoadingAssetsReturn GetExitValue()
        {
            return new Common_LoadingAssetsReturn(HandlerAction.HA_EXIT);
        }
    }
}
