namespace DORNEMEX.UI.Screens.Career_CustomStartSelect
{
    /// <summary>
    /// The career starts chosen on the custom start screen. TRADITIONAL is the full career from
    /// the first series; NONE is backing out without a choice.
    /// </summary>
    public enum Career_CustomStartSelectReturnValue
    {
        TRADITIONAL,
        MIDGET,
        SPRINT305,
        SPRINT410,
        NONE
    }
}
