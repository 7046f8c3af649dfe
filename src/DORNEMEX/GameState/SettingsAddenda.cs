namespace DORNEMEX.GameState
{
    /// <summary>
    /// All settings added after release: each patch's addendum builds on the one before, and this
    /// class is the latest of them.
    /// </summary>
    public class SettingsAddenda : SettingsAddenda1
    {
    }
}
