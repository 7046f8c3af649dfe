namespace DORNEMEX.UI
{
    /// <summary>
    /// The option picked in a popup with up to three options, by position.
    /// </summary>
    public enum OptionChosen
    {
        OPTION1,
        OPTION2,
        OPTION3
    }
}
