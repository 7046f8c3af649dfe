namespace DORNEMEX.UI.Screens.Career_TabRoot
{
    /// <summary>
    /// The tab the career hub opens on.
    /// </summary>
    public enum CareerTabStartScreen
    {
        DEFAULT,
        ABOUT
    }
}
