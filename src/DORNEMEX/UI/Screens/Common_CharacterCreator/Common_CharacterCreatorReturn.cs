using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Common_CharacterCreator
{
    /// <summary>
    /// How the driver editor was left: with the driver saved, or without saving.
    /// </summary>
    public class Common_CharacterCreatorReturn : HandlerReturn
    {
        public enum ReturnValue
        {
            EXIT,
            SAVE_AND_EXIT
        }

        public ReturnValue selection;

        public Common_CharacterCreatorReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }
}
