using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Career_CarPreview
{
    /// <summary>
    /// FORWARD keeps the car as shown, EDIT asks for the paint kit, BACK backs out.
    /// </summary>
    public class Career_CarPreviewReturn : HandlerReturn
    {
        public enum ReturnValue
        {
            BACK,
            FORWARD,
            EDIT
        }

        public ReturnValue returnValue = ReturnValue.BACK;

        public Career_CarPreviewReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }
}
