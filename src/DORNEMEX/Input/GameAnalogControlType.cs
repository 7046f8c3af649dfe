namespace DORNEMEX.Input
{
    /// <summary>
    /// The game's analog controls: STEER and the UI axes run -1 to 1, GAS and BRAKE 0 to 1.
    /// GameControllerState keeps 19 of them, so the values must stay below 19.
    /// </summary>
    public enum GameAnalogControlType
    {
        STEER,
        GAS,
        BRAKE,
        UI_HORIZONTAL,
        UI_ROTATE_LEFT_RIGHT,
        UI_ZOOM_IN_OUT,

        MAX
    }
}
