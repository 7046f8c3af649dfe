namespace DORNEMEX.GameState
{
    /// <summary>
    /// A network error queued by the net game model for the screens to report.
    /// </summary>
    public interface INetError
    {
        NetErrorType Type();
        string Message();

        /// <summary>
        /// The user can no longer stay in multiplayer and goes back to the main menu.
        /// </summary>
        bool UserShouldGetBouncedToMainMenu();

        /// <summary>
        /// The user's sign-in is gone and goes back to the title screen.
        /// </summary>
        bool UserShouldTryLoggingInAgain();
    }
}
