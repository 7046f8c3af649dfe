namespace DORNEMEX.Input
{
    /// <summary>
    /// One input device (keyboard, pad or wheel), read as the game's controls through its
    /// mapping. "Hit" means the control went down this frame.
    /// </summary>
    public interface IMGIInputDevice
    {
        string GetName();
        bool IsConnected();
        bool IsWheel();

        bool GetButton(GameDigitalControlType c);
        bool GetButtonHit(GameDigitalControlType c);
        float GetAnalog(GameAnalogControlType c);

        /// <summary>
        /// True on the frame the device's own button went down.
        /// </summary>
        bool IsPressingButton(ControllerDigitalControlType c);

        /// <summary>
        /// The game controls of this frame.
        /// </summary>
        IGameControllerState GetGameControllerState();
    }
}
