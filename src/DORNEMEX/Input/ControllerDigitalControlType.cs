namespace DORNEMEX.Input
{
    /// <summary>
    /// A device's own buttons, by where they sit on a pad (SOUTH is A or cross); used to find
    /// which device a player is pressing, before any game control is mapped.
    /// </summary>
    public enum ControllerDigitalControlType
    {
        SOUTH,
        EAST,
        WEST,
        NORTH,
        DPAD_UP,
        DPAD_DOWN,
        DPAD_LEFT,
        DPAD_RIGHT,
        START,
        SELECT,

        MAX
    }
}
