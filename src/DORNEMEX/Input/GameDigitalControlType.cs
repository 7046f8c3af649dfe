namespace DORNEMEX.Input
{
    /// <summary>
    /// The game's on/off controls, whatever device drives them. GameControllerState keeps 57 of
    /// them, so the values must stay below 57.
    /// </summary>
    public enum GameDigitalControlType
    {
        UI_ACCEPT,
        UI_CANCEL,
        UI_UP,
        UI_DOWN,
        UI_LEFT,
        UI_RIGHT,
        UI_ALT_1,
        UI_ALT_2,
        UI_LEFT_BUMPER,
        UI_RIGHT_BUMPER,
        UI_START,
        UI_SKIP_ANIMATION,
        HELP,

        MAX
    }
}
