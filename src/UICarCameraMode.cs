/// <summary>
/// What the garage camera around the UI car is set up for; NONE when the garage is not shown.
/// </summary>
public enum UICarCameraMode
{
    NONE,
    CHARACTER_CREATOR,
    PAINTKIT,
    CHAMPIONSHIP,
    DRIVERSELECT
}
