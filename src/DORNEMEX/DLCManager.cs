using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace DORNEMEX
{
    /// <summary>
    /// Mounts the DLC the platform finds the user owns and hands its files to every registered
    /// loadable. A DLC path is either a folder, whose files (in all its subfolders) belong to the
    /// DLC, or a single file.
    /// </summary>
    public static class DLCManager
    {
        private static readonly List<IDLCLoadable> s_loadables = new List<IDLCLoadable>();
        private static readonly Dictionary<DLCType, List<string>> s_files = new Dictionary<DLCType, List<string>>();

        /// <summary>
        /// The loadable gets its LoadDLC at every UpdateDLC from now on.
        /// </summary>
        public static void AddDLCLoadable(IDLCLoadable loadable)
        {
            if (!s_loadables.Contains(loadable))
            {
                s_loadables.Add(loadable);
            }
        }

        /// <summary>
        /// Coroutine: mounts the DLC, reads which files each holds, then runs every loadable, in
        /// the order they were added.
        /// </summary>
        public static IEnumerator UpdateDLC()
        {
            IPlatformDLCLoader loader = PlatformProxy.platformFeatures.GetDLCLoader();
            yield return loader.MountAllDLC();

            index_files(loader.GetAllDLCPaths());

            foreach (IDLCLoadable loadable in s_loadables.ToArray())
            {
                yield return loadable.LoadDLC();
            }
        }

        /// <summary>
        /// The files of the given type in the DLC mounted at the last UpdateDLC, sorted.
        /// </summary>
        public static List<string> GetAllFiles(DLCType type)
        {
            List<string> files;
            if (!s_files.TryGetValue(type, out files))
            {
                return new List<string>();
            }

            return new List<string>(files);
        }

        private static void index_files(string[] dlc_paths)
        {
            s_files.Clear();
            foreach (DLCType t in Enum.GetValues(typeof(DLCType)))
            {
                s_files[t] = new List<string>();
            }

            foreach (string path in dlc_paths)
            {
                if (Directory.Exists(path))
                {
                    foreach (string f in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                    {
                        add_file(f);
                    }
                }
                else if (File.Exists(path))
                {
                    add_file(path);
                }
            }

            foreach (List<string> l in s_files.Values)
            {
                l.Sort(StringComparer.Ordinal);
            }
        }

        private static void add_file(string path)
        {
            if (string.Equals(Path.GetExtension(path), ".txt", StringComparison.OrdinalIgnoreCase))
            {
                s_files[DLCType.UNLOCK].Add(path);
            }
        }
    }
}
