namespace DORNEMEX.Input
{
    /// <summary>
    /// Keyboard keys the game reads directly (debug keys and hot keys).
    /// </summary>
    public enum DORNEMEXKeyCode
    {
        A,
        L,
        N,
        S,
        LEFT_SHIFT,
        RIGHT_SHIFT
    }
}
