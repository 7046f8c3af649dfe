using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Career_CustomStartSelect
{
    /// <summary>
    /// The chosen start; NONE when the screen was backed out of.
    /// </summary>
    public class Career_CustomStartSelectReturn : HandlerReturn
    {
        public Career_CustomStartSelectReturnValue selection = Career_CustomStartSelectReturnValue.NONE;

        public Career_CustomStartSelectReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }
}
