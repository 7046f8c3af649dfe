using System.Collections;
using DORNEMEX.Types;
using UnityEngine;

namespace DORNEMEX.Globals
{
    /// <summary>
    /// The boot: the first object of the program. It lives for the whole run, owns the system
    /// objects and brings the game's systems up in the order they need each other.
    /// </summary>
    public class AppManager : MonoBehaviour
    {
        /// <summary>
        /// GAME_PROJECT is the whole game from its front end; TRACK_PROJECT is a race scene run on
        /// its own, with the boot made by that scene.
        /// </summary>
        public enum AppRunMode
        {
            GAME_PROJECT,
            TRACK_PROJECT
        }

        private static AppManager s_instance;

        [SerializeField] private AppRunMode m_run_mode = AppRunMode.GAME_PROJECT;

        private bool m_inited = false;

        public static bool IsInited()
        {
            return s_instance != null && s_instance.m_inited;
        }

        public static bool AppRunModeIsGameProject()
        {
            return s_instance != null && s_instance.m_run_mode == AppRunMode.GAME_PROJECT;
        }

        public static GameObject GetAppManagerGameObject()
        {
            return s_instance.gameObject;
        }

        /// <summary>
        /// A system object lives under the app manager, so it outlives every scene.
        /// </summary>
        public static GameObject CreateSysGameObject(string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(s_instance.transform);
            return go;
        }

        private void Awake()
        {
            s_instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private IEnumerator Start()
        {
            LoadingIndicator.PushLoad("Boot");

            // The league data: every other system reads its league, events and personas.
            LeagueManager league_manager = (LeagueManager)InterfaceSingleton<LeagueManager, ILeagueManager>.Instance;
            yield return league_manager.Init();

            LoadingIndicator.PopLoad("Boot");
            m_inited = true;
        }

        private void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }
    }
}
