// Stand-in for the FMOD Unity integration: the runtime manager. It owns the studio system, loads
// banks from <content>/FMOD/<bank>.json and, as a hidden object made on first use, updates the
// studio system once a frame; the studio system is released when that object goes.
using System.IO;
using UnityEngine;

namespace FMODUnity
{
    public class RuntimeManager : MonoBehaviour
    {
        static RuntimeManager s_instance;

        static void ensure_updater()
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("FMOD.UnityIntegration.RuntimeManager");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<RuntimeManager>();
            }
        }

        public static FMOD.Studio.System StudioSystem
        {
            get
            {
                ensure_updater();
                return new FMOD.Studio.System();
            }
        }

        public static void LoadBank(string bankName, bool loadSamples = false)
        {
            string file = Path.Combine(Player.ContentRoot, "FMOD", bankName + ".json");
            FMOD.Studio.Bank bank;
            FMOD.RESULT r = StudioSystem.loadBankFile(file, FMOD.Studio.LOAD_BANK_FLAGS.NORMAL, out bank);
            if (r != FMOD.RESULT.OK)
            {
                Debug.LogError("[FMOD] could not load bank " + bankName + ": " + r);
            }
        }

        public static bool HasBankLoaded(string loadedBank)
        {
            return FMOD.Studio.System.s_banks.Contains(loadedBank);
        }

        void Update()
        {
            StudioSystem.update();
        }

        /// <summary>
        /// The studio system goes with the runtime manager (at the end of the run).
        /// </summary>
        void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
                new FMOD.Studio.System().release();
            }
        }
    }
}
