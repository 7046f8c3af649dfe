namespace DORNEMEX.GameState
{
    /// <summary>
    /// Invisible errors are consumed without a dialog.
    /// </summary>
    public enum NetErrorType
    {
        Invisible,
        SomeKindOfError,
        UserGotBootedFromGameSession
    }
}
