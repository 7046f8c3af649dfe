using System;

namespace DORNEMEX.GameState.Settings
{
    /// <summary>
    /// The settings each local player keeps for themselves.
    /// </summary>
    [Serializable]
    public class PerPlayerSettings
    {
        public PhysType.CameraTypeEnum cameraType;
    }
}
