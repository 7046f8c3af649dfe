using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Resources that exist once per game year live under a folder named after the year.
    /// </summary>
    public static class DORNEMEXResources
    {
        public static ResourceRequest LoadAsyncForGameYear(string path, GameYearManager.GameYear y)
        {
            return Resources.LoadAsync(y.ToString() + "/" + path);
        }

        public static Object LoadForGameYear(string path, GameYearManager.GameYear y)
        {
            return Resources.Load(y.ToString() + "/" + path);
        }
    }
}
