using System;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.Types;
using DORNEMEX.Utility.Coroutines;
using UnityEngine;

namespace DORNEMEX.Utility.MemCard
{
    /// <summary>
    /// Keeps every savable part of the game state under its name, with the version of its save
    /// data, and tells listeners around saves and after a load.
    ///
    /// The save is two files of the user's memory card transport: one of the blocks shared by
    /// every game year ("common"), one of the blocks of the current game year ("year0", "year1").
    /// Each block carries its savable's name and version; a block whose version the savable no
    /// longer accepts, or whose load the savable refuses, is reset to a new profile's data
    /// instead. When there is no save at all, every savable is reset (the shared blocks first)
    /// and the new profile is saved at once.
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
        /// One savable's saved data.
        /// </summary>
        [Serializable]
        private class Block
        {
            public string name;
            public int version;
            public object data;
        }

        [Serializable]
        private class SaveFile
        {
            public int fileVersion;
            public List<Block> blocks = new List<Block>();
        }

        /// <summary>
        /// The layout of the save files themselves; a file of another layout is not loaded.
        /// </summary>
        private const int FILE_VERSION = 1;
        private const string GAME_YEAR_AGNOSTIC_SAVE_ID = "common";

        /// <summary>
        /// In registration order, so blocks are always handled in the same order.
        /// </summary>
        private List<Registration> m_registrations = new List<Registration>();

        /// <summary>
        /// The blocks of the last load, for savables that register after it.
        /// </summary>
        private Dictionary<string, Block> m_loaded_agnostic = new Dictionary<string, Block>();
        private Dictionary<string, Block> m_loaded_dependent = new Dictionary<string, Block>();
        private bool m_has_loaded;
        private bool m_saving;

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
        /// over its block. A savable that registers after the save was loaded is given its blocks
        /// of that load at once.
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

            if (sys.m_has_loaded)
            {
                load_block(reg, sys.m_loaded_agnostic, true);
                load_block(reg, sys.m_loaded_dependent, false);
            }
        }

        public static bool HasLoaded()
        {
            return Instance.m_has_loaded;
        }

        /// <summary>
        /// Coroutine: writes every savable's blocks. A save asked for while another is being
        /// written waits for it, then writes the state as it is by then.
        /// </summary>
        public static IEnumerator Save()
        {
            return Instance.save();
        }

        /// <summary>
        /// Coroutine: loads the user's save into the savables, or makes and saves a new profile
        /// when the user has none; then raises e_OnLoad.
        /// </summary>
        public static IEnumerator Load()
        {
            return Instance.load();
        }

        private static string get_game_year_save_id()
        {
            return "year" + (int)LazySingleton<GameYearManager>.Instance.GetCurrentYear();
        }

        private static IMemCardTransport get_transport()
        {
            return PlatformProxy.platformUserFeatures.GetMemCardTransport();
        }

        private SaveFile make_file(bool agnostic)
        {
            SaveFile file = new SaveFile { fileVersion = FILE_VERSION };
            foreach (Registration r in m_registrations)
            {
                object data = agnostic ? r.savable.GetSaveDataGameYearAgnostic() : r.savable.GetSaveDataGameYearDependent();
                file.blocks.Add(new Block { name = r.name, version = r.version, data = data });
            }

            return file;
        }

        private IEnumerator save()
        {
            while (m_saving)
            {
                yield return null;
            }

            IMemCardTransport transport = get_transport();
            if (transport == null)
            {
                UnityEngine.Debug.LogError("MemCardSystem: no memory card transport, nothing saved");
                yield break;
            }

            m_saving = true;
            if (e_OnPreSave != null)
            {
                e_OnPreSave();
            }

            string agnostic = MemCardSerializer.Serialize(make_file(true));
            string dependent = MemCardSerializer.Serialize(make_file(false));

            yield return transport.Save(GAME_YEAR_AGNOSTIC_SAVE_ID, agnostic);
            yield return transport.Save(get_game_year_save_id(), dependent);
            yield return transport.FlushSave();

            m_saving = false;
            if (e_OnPostSave != null)
            {
                e_OnPostSave();
            }
        }

        /// <summary>
        /// Yields the file's blocks by name, or nothing when the file is missing or unreadable.
        /// </summary>
        private static IEnumerator read_file(IMemCardTransport transport, string save_id)
        {
            ProductiveCoroutine<string> read = new ProductiveCoroutine<string>(transport.Load(save_id));
            yield return read;

            if (!read.HasValue())
            {
                UnityEngine.Debug.Log("MemCardSystem: no save " + save_id);
                yield break;
            }

            SaveFile file = null;
            try
            {
                file = MemCardSerializer.Deserialize<SaveFile>(read.Value());
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("MemCardSystem: save " + save_id + " cannot be read: " + e.Message);
                yield break;
            }

            if (file == null || file.fileVersion != FILE_VERSION || file.blocks == null)
            {
                UnityEngine.Debug.LogError("MemCardSystem: save " + save_id + " is not of this game's layout");
                yield break;
            }

            Dictionary<string, Block> blocks = new Dictionary<string, Block>();
            foreach (Block b in file.blocks)
            {
                blocks[b.name] = b;
            }

            UnityEngine.Debug.Log("MemCardSystem: loaded save " + save_id);
            yield return blocks;
        }

        private static void load_block(Registration r, Dictionary<string, Block> blocks, bool agnostic)
        {
            Block b;
            bool loaded = false;
            if (blocks.TryGetValue(r.name, out b) && b.version >= r.min_version && b.version <= r.version)
            {
                loaded = agnostic ? r.savable.NotifyLoadGameYearAgnostic(b.data) : r.savable.NotifyLoadGameYearDependent(b.data);
            }

            if (!loaded)
            {
                if (agnostic)
                {
                    r.savable.ResetSaveDataGameYearAgnostic();
                }
                else
                {
                    r.savable.ResetSaveDataGameYearDependent();
                }
            }
        }

        private IEnumerator load()
        {
            IMemCardTransport transport = get_transport();
            if (transport == null)
            {
                UnityEngine.Debug.LogError("MemCardSystem: no memory card transport, nothing loaded");
                yield break;
            }

            UnityEngine.Debug.Log("MemCardSystem: looking for a save");

            ProductiveCoroutine<Dictionary<string, Block>> agnostic = new ProductiveCoroutine<Dictionary<string, Block>>(read_file(transport, GAME_YEAR_AGNOSTIC_SAVE_ID));
            yield return agnostic;
            ProductiveCoroutine<Dictionary<string, Block>> dependent = new ProductiveCoroutine<Dictionary<string, Block>>(read_file(transport, get_game_year_save_id()));
            yield return dependent;

            bool new_profile = !agnostic.HasValue();
            m_loaded_agnostic = agnostic.HasValue() ? agnostic.Value() : new Dictionary<string, Block>();
            m_loaded_dependent = dependent.HasValue() ? dependent.Value() : new Dictionary<string, Block>();

            // Every shared block first, then every game year block.
            foreach (Registration r in m_registrations.ToArray())
            {
                load_block(r, m_loaded_agnostic, true);
            }
            foreach (Registration r in m_registrations.ToArray())
            {
                load_block(r, m_loaded_dependent, false);
            }
            m_has_loaded = true;

            if (e_OnLoad != null)
            {
                e_OnLoad();
            }

            if (new_profile)
            {
                UnityEngine.Debug.Log("MemCardSystem: no save found, saving a new profile");
                yield return save();
            }
        }
    }
}
