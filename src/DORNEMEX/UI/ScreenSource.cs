namespace DORNEMEX.UI
{
    /// <summary>
    /// The mode a shared screen (the options) was opened from.
    /// </summary>
    public enum ScreenSource
    {
        OPTIONS,
        RACE,
        CAREER_INTRO,
        CAREER,
        CHAMPIONSHIP
    }
}
