namespace DORNEMEX.Platform.Null
{
    /// <summary>
    /// For platforms whose network connection never drops from under the game: the handler is
    /// kept, and never called.
    /// </summary>
    public class NullNetworkConnectionManager : IPlatformNetworkConnectionManager
    {
        private PlatformNetworkConnectionDisconnectHandler m_handler;

        public void InstallDisconnectHandler(PlatformNetworkConnectionDisconnectHandler handler)
        {
            m_handler = handler;
        }

        public void UninstallDisconnectHandler()
        {
            m_handler = null;
        }
    }
}
