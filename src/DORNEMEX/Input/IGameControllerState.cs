namespace DORNEMEX.Input
{
    /// <summary>
    /// The game controls of one moment: which are held and where the analog ones are.
    /// </summary>
    public interface IGameControllerState
    {
        bool GetButton(GameDigitalControlType c);
        float GetAnalog(GameAnalogControlType c);
    }
}
