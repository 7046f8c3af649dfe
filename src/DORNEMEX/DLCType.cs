namespace DORNEMEX
{
    /// <summary>
    /// The kinds of file a DLC brings. UNLOCK files are text files (.txt) of unlock ids, one a
    /// line.
    /// </summary>
    public enum DLCType
    {
        UNLOCK
    }
}
