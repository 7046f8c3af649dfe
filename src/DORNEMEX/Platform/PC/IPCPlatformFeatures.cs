namespace DORNEMEX.Platform.PC
{
    /// <summary>
    /// What a PC platform adds to the platform features: its controllers.
    /// </summary>
    public interface IPCPlatformFeatures
    {
        PCControllerManager GetPCControllerManager();
    }
}
