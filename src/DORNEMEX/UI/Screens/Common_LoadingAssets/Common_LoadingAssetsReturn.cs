using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Common_LoadingAssets
{
    /// <summary>
    /// The loading screen closes when its work is done; it has no choice to report.
    /// </summary>
    public class Common_LoadingAssetsReturn : HandlerReturn
    {
        public Common_LoadingAssetsReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }
}
