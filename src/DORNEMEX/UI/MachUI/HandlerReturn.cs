namespace DORNEMEX.UI.MachUI
{
    /// <summary>
    /// What a screen handler hands back when its screen closes; each screen derives its own with
    /// the choice it reports.
    /// </summary>
    public class HandlerReturn
    {
        public HandlerAction actionToExit;

        public HandlerReturn(HandlerAction action_to_exit)
        {
            actionToExit = action_to_exit;
        }
    }
}
