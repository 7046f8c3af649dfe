namespace DORNEMEX.UI
{
    /// <summary>
    /// The payload of a popup button built from a ButtonInfo list.
    /// </summary>
    public enum ButtonOptions
    {
        OPTION1,
        OPTION2
    }
}
