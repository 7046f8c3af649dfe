namespace DORNEMEX.Input
{
    /// <summary>
    /// The controls of one local player: the devices associated with the player (the primary one
    /// first) read together.
    /// </summary>
    public interface IPlayerControls
    {
        bool HasPrimaryDevice();
        IMGIInputDevice GetPrimaryDevice();

        /// <summary>
        /// Adds a device to the player; the first becomes the primary device.
        /// </summary>
        void AssociateDevice(IMGIInputDevice device);

        /// <summary>
        /// Lets go of the player's devices; the primary one only when include_primary.
        /// </summary>
        void ClearAssociatedDevices(bool include_primary);

        bool HasWheel();

        /// <summary>
        /// True on the frame the control went down on any of the player's devices, unless hits
        /// were cleared since.
        /// </summary>
        bool ButtonHit(GameDigitalControlType c);
        void ClearButtonHits();

        IGameControllerState GetGameControllerState();
    }
}
