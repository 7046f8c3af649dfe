namespace Overlay
{
    /// <summary>
    /// What an overlay is told: its own activation, a frame passing (Tick) or a player's input.
    /// </summary>
    public enum Message
    {
        Tick,
        Activate,
        Deactivate,
        PrimarySelect,
        SecondarySelect,
        TertiarySelect,
        Start,
        Cancel,
        Up,
        Down,
        Left,
        Right,
        AnalogUp,
        AnalogDown,
        AnalogLeft,
        AnalogRight
    }
}
