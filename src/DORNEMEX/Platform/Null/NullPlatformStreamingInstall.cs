namespace DORNEMEX.Platform.Null
{
    /// <summary>
    /// For platforms that install the whole game before it starts.
    /// </summary>
    public class NullPlatformStreamingInstall : IPlatformStreamingInstall
    {
        public bool IsInstallComplete()
        {
            return true;
        }
    }
}
