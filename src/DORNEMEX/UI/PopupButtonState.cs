namespace DORNEMEX.UI
{
    /// <summary>
    /// Whether a popup option gets a button.
    /// </summary>
    public enum PopupButtonState
    {
        HIDE,
        VALUE
    }
}
