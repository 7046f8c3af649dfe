/*
 * Carries the action the store handler exits with back to its caller.
 */
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Common_Store
{
    public class Common_StoreReturn : HandlerReturn
    {
        public Common_StoreReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }
}
