using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DORNEMEX.Types;

namespace DORNEMEX
{
    /// <summary>
    /// Mounts the DLC the platform finds the user owns and hands its files to every registered
    /// loadable. A DLC path is either a folder, whose files (in all its subfolders) belong to the
    /// DLC, or a single file. The loadables and the files belong to the one instance, so they
    /// last as long as the program's run.
    /// </summary>
    public class DLCManager : Singleton<DLCManager>
    {
        private readonly List<IDLCLoadable> m_loadables = new List<IDLCLoadable>();
        private readonly Dictionary<DLCType, List<string>> m_files = new Dictionary<DLCType, List<string>>();

        /// <summary>
        /// The loadable gets its LoadDLC at every UpdateDLC from now on.
        /// </summary>
        public static void AddDLCLoadable(IDLCLoadable loadable)
        {
            List<IDLCLoadable> loadables = Instance.m_loadables;
            if (!loadables.Contains(loadable))
            {
                loadables.Add(loadable);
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

            Instance.index_files(loader.GetAllDLCPaths());

            foreach (IDLCLoadable loadable in Instance.m_loadables.ToArray())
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
            if (!Instance.m_files.TryGetValue(type, out files))
            {
                return new List<string>();
            }

            return new List<string>(files);
        }

        private void index_files(string[] dlc_paths)
        {
            m_files.Clear();
            foreach (DLCType t in Enum.GetValues(typeof(DLCType)))
            {
                m_files[t] = new List<string>();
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

            foreach (List<string> l in m_files.Values)
            {
                l.Sort(StringComparer.Ordinal);
            }
        }

        private void add_file(string path)
        {
            if (string.Equals(Path.GetExtension(path), ".txt", StringComparison.OrdinalIgnoreCase))
            {
                m_files[DLCType.UNLOCK].Add(path);
            }
        }
    }
}
