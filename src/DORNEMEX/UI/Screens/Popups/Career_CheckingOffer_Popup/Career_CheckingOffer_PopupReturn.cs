using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Popups.Career_CheckingOffer_Popup
{
    /// <summary>
    /// Whether the call found an offer.
    /// </summary>
    public class Career_CheckingOffer_PopupReturn : HandlerReturn
    {
        public bool hasOffer;

        public Career_CheckingOffer_PopupReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }
}
