using System;
using System.Collections.Generic;
using DORNEMEX.Types;

namespace DORNEMEX.Utility.MemCard
{
    /// <summary>
    /// Keeps every savable part of the game state under its name, with the version of its save
    /// data, and tells listeners around saves and after a load.
    /// </summary>
    public class MemCardSystem : Singleton<MemCardSystem>
    {
        /// <summary>
        /// One registered savable. version is the savable's current save data version;
        /// min_version is the oldest saved version it still accepts.
        /// </summary>
        private class Registration
        {
            public string name;
            public int version;
            public int min_version;
            public IMemCardSavable savable;
        }

        /// <summary>
        /// In registration order, so blocks are always handled in the same order.
        /// </summary>
        private List<Registration> m_registrations = new List<Registration>();

        /// <summary>
        /// Raised after a save has been loaded into the registered savables.
        /// </summary>
        public event Action e_OnLoad;

        /// <summary>
        /// Raised before and after a save is written.
        /// </summary>
        public event Action e_OnPreSave;
        public event Action e_OnPostSave;

        private int find_registration(string name)
        {
            for (int i = 0; i < m_registrations.Count; ++i)
            {
                if (m_registrations[i].name == name)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Registering a name again replaces the earlier savable, so a rebuilt state object takes
        /// over its block.
        /// </summary>
        public static void RegisterSavable(string name, int version, int min_version, IMemCardSavable savable)
        {
            MemCardSystem sys = Instance;

            Registration reg = new Registration
            {
                name = name,
                version = version,
                min_version = min_version,
                savable = savable
            };

            int idx = sys.find_registration(name);
            if (idx >= 0)
            {
                sys.m_registrations[idx] = reg;
            }
            else
            {
                sys.m_registrations.Add(reg);
            }
        }
    }
}
