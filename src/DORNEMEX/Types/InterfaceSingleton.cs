namespace DORNEMEX.Types
{
    /// <summary>
    /// A singleton reached through its interface: Instance is typed as TIface and made as TImpl.
    /// </summary>
    public class InterfaceSingleton<TImpl, TIface> : BaseSingleton<TIface>
        where TImpl : class, TIface, new()
        where TIface : class
    {
        public static new TIface Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new TImpl();
                }
                return s_instance;
            }
        }
    }
}
