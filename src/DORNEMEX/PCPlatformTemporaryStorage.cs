using System.IO;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Scratch folders on PC live under tmp/ in the game's persistent data folder.
    /// </summary>
    public class PCPlatformTemporaryStorage : IPlatformTemporaryStorage
    {
        /// <summary>
        /// The folder is made if it is not there yet. A null name gives the tmp folder itself.
        /// </summary>
        public string GetSubdir(string name)
        {
            string path = Path.Combine(Application.persistentDataPath, "tmp");
            if (name != null)
            {
                path = Path.Combine(path, name);
            }

            Directory.CreateDirectory(path);
            return path;
        }
    }
}
