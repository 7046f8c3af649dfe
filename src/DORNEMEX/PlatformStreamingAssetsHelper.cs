using System.IO;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Where the streaming assets are: those every platform shares, and those built for this
    /// platform, which live in a folder named after it.
    /// </summary>
    public static class PlatformStreamingAssetsHelper
    {
        public enum Location
        {
            Common,
            PlatformSpecific
        }

        public static string GetPath(Location location)
        {
            if (location == Location.Common)
            {
                return Application.streamingAssetsPath;
            }

            PlatformType plat = PlatformProxy.platformFeatures.GetPlatformType();
            return Path.Combine(Application.streamingAssetsPath, plat.platform.ToString());
        }
    }
}
