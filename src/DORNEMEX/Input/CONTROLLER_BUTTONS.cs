namespace DORNEMEX.Input
{
    /// <summary>
    /// The buttons a prompt can show; the value indexes the button prompt icon list.
    /// </summary>
    public enum CONTROLLER_BUTTONS
    {
        ACCEPT,
        CANCEL,
        ALT1,
        ALT2,
        START,
        HELP,
    }
}
