namespace DORNEMEX.Platform.PC
{
    /// <summary>
    /// What the PC platforms add to the platform features: the game's own handling of PC
    /// controllers.
    /// </summary>
    public interface IPCPlatformFeatures
    {
        PCControllerManager GetPCControllerManager();
    }
}
