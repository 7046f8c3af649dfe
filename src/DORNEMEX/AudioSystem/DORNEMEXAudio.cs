namespace DORNEMEX.AudioSystem
{
    using System.Collections.Generic;
    using DORNEMEX.AudioSystem.SerializableTypes;
    using DORNEMEX.GameState;
    using DORNEMEX.TrackSupport;
    using UnityEngine;

    /// <summary>
    /// The game's audio: it loads the FMOD banks and owns the mixers, the music, jingle and
    /// spotter players and the UI sounds. It lives for the whole run, made from the prefab at
    /// PREFAB_PATH (or bare, with no sounds) on first use. It keeps the mixers on the volumes in
    /// the player's settings, plays the music from the start, and starts the spotter while a race
    /// scene's message relayer exists; leaving the track puts the mixers back on the settings.
    /// </summary>
    public class DORNEMEXAudio : MonoBehaviour
    {
        public const string PREFAB_PATH = "Audio/DORNEMEXAudio";

        /// <summary>
        /// Seconds the music takes to fade in when the audio comes up.
        /// </summary>
        public const float MUSIC_FADE_IN = 2.0f;

        [SerializeField] private string[] m_banks;
        /// <summary>
        /// One entry per Mixer, in the enum's order.
        /// </summary>
        [SerializeField] private MixerInfo[] m_mixers;
        /// <summary>
        /// One entry per UISound, in the enum's order.
        /// </summary>
        [SerializeField] private FMOD_EventWrapper[] m_ui_sounds;
        /// <summary>
        /// One entry per UILoop, in the enum's order.
        /// </summary>
        [SerializeField] private FMOD_EventWrapper[] m_ui_loops;
        [SerializeField] private List<SpotterBankInfo> m_spotter_banks;
        [SerializeField] private List<DORNEMEXMusicPlayer.MusicInfo> m_music;
        [SerializeField] private List<DORNEMEXJinglePlayer.JingleInfo> m_jingles;

        [SerializeField] private EngineSoundSet m_engine_sounds;
        [SerializeField] private MiscSoundSet m_misc_sounds;
        [SerializeField] private SurfaceSoundSet m_surface_sounds;
        [SerializeField] private TransmissionSoundSet m_transmission_sounds;

        private static DORNEMEXAudio s_instance;

        private bool m_inited = false;
        private DORNEMEXMixerManager m_mixer_manager;
        private DORNEMEXMusicPlayer m_music_player;
        private DORNEMEXJinglePlayer m_jingle_player;
        private DORNEMEXSpotterPlayer m_spotter_player;
        private DORNEMEXRaceDayAudio m_race_day_audio;
        private DORNEMEXAudioEvent[] m_ui_loop_events;
        private bool m_spotter_started = false;

        private int m_applied_music_volume = -1;
        private int m_applied_effects_volume = -1;
        private int m_applied_spotter_volume = -1;

        public static DORNEMEXMixerManager mixerManager { get { return get().m_mixer_manager; } }
        public static DORNEMEXMusicPlayer musicPlayer { get { return get().m_music_player; } }
        public static DORNEMEXJinglePlayer jinglePlayer { get { return get().m_jingle_player; } }
        public static DORNEMEXSpotterPlayer spotterPlayer { get { return get().m_spotter_player; } }

        /// <summary>
        /// Makes the car sounds of a race day from the sound sets.
        /// </summary>
        public static DORNEMEXRaceDayAudio raceDayAudio { get { return get().m_race_day_audio; } }

        public static bool EventExists(string path)
        {
            get();
            FMOD.Studio.EventDescription desc;
            return FMODUnity.RuntimeManager.StudioSystem.getEvent(path, out desc) == FMOD.RESULT.OK;
        }

        /// <summary>
        /// Plays a menu sound once; a sound with no event is silent.
        /// </summary>
        public static void PlayUISound(UISound s)
        {
            DORNEMEXAudio a = get();
            if (a.m_ui_sounds == null || (int)s >= a.m_ui_sounds.Length)
            {
                return;
            }
            DORNEMEXAudioEvent evt = new DORNEMEXAudioEvent();
            if (evt.CreateInstance(a.m_ui_sounds[(int)s].FMOD_Event, DORNEMEXAudioEvent.CallbackMode.DISABLED))
            {
                evt.Play();
                evt.DestroyInstance();
            }
        }

        /// <summary>
        /// Starts a menu loop; it plays until StopUILoop. Starting a loop already playing does
        /// nothing.
        /// </summary>
        public static void PlayUILoop(UILoop l)
        {
            DORNEMEXAudio a = get();
            DORNEMEXAudioEvent evt = a.m_ui_loop_events[(int)l];
            if (evt.isPlaying || a.m_ui_loops == null || (int)l >= a.m_ui_loops.Length)
            {
                return;
            }
            if (evt.CreateInstance(a.m_ui_loops[(int)l].FMOD_Event, DORNEMEXAudioEvent.CallbackMode.DISABLED))
            {
                evt.Play();
            }
        }

        public static void StopUILoop(UILoop l)
        {
            DORNEMEXAudioEvent evt = get().m_ui_loop_events[(int)l];
            evt.Stop(false);
            evt.DestroyInstance();
        }

        /// <summary>
        /// Puts the mixers on the music, effects and spotter volumes of the player's settings.
        /// </summary>
        public static void ApplyVolumeSettings()
        {
            get().apply_volume_settings(true, false);
        }

        private static DORNEMEXAudio get()
        {
            if (s_instance == null)
            {
                GameObject prefab = Resources.Load<GameObject>(PREFAB_PATH);
                GameObject go = prefab != null ? Instantiate(prefab) : new GameObject("DORNEMEXAudio");
                DontDestroyOnLoad(go);
                s_instance = go.GetComponent<DORNEMEXAudio>();
                if (s_instance == null)
                {
                    s_instance = go.AddComponent<DORNEMEXAudio>();
                }
            }
            s_instance.init();
            return s_instance;
        }

        private void Awake()
        {
            if (s_instance == null)
            {
                s_instance = this;
            }
        }

        private void init()
        {
            if (m_inited)
            {
                return;
            }
            m_inited = true;

            foreach (string bank in m_banks ?? new string[0])
            {
                FMODUnity.RuntimeManager.LoadBank(bank);
            }

            m_mixer_manager = new DORNEMEXMixerManager(m_mixers);
            apply_volume_settings(true, false);
            m_jingle_player = new DORNEMEXJinglePlayer(m_jingles, m_mixer_manager);
            m_music_player = new DORNEMEXMusicPlayer(m_music, m_jingle_player);
            m_race_day_audio = new DORNEMEXRaceDayAudio(m_engine_sounds, m_misc_sounds, m_surface_sounds, m_transmission_sounds);

            m_ui_loop_events = new DORNEMEXAudioEvent[(int)UILoop.MAX];
            for (int i = 0; i < m_ui_loop_events.Length; ++i)
            {
                m_ui_loop_events[i] = new DORNEMEXAudioEvent();
            }

            if (m_spotter_banks == null || m_spotter_banks.Count == 0)
            {
                // The spotter needs a pack to select: with none set up it speaks from the bare
                // event prefix.
                SpotterBankInfo none = new SpotterBankInfo();
                none.IsDefault = true;
                none.FriendlyName = DORNEMEXSpotterPlayer.DEFAULT_SPOTTER_STRING;
                m_spotter_banks = new List<SpotterBankInfo>() { none };
            }
            m_spotter_player = new DORNEMEXSpotterPlayer(m_spotter_banks);
            string spotter_bank = m_spotter_player.GetBankForCurrentSpotter();
            if (!string.IsNullOrEmpty(spotter_bank))
            {
                FMODUnity.RuntimeManager.LoadBank(spotter_bank);
            }
        }

        private void Start()
        {
            init();
            m_music_player.Play(MUSIC_FADE_IN);
        }

        private void Update()
        {
            float dt = Time.unscaledDeltaTime;
            m_mixer_manager.Update(dt);
            m_music_player.Update(dt);
            m_jingle_player.Update();

            apply_volume_settings(false, false);

            bool at_track = DORNEMEXRaceMessageRelayer.IsInstantiated;
            if (at_track != m_spotter_started)
            {
                m_spotter_started = at_track;
                if (at_track)
                {
                    m_spotter_player.Start();
                }
                else
                {
                    m_spotter_player.Stop();
                    // The race day's levels (racing music, fades) end with it.
                    apply_volume_settings(true, true);
                }
            }
        }

        /// <summary>
        /// Applies the settings' volumes that changed since they were last applied (all of them
        /// when forced); reset_relative also puts the relative levels back to full. Nothing is
        /// applied before the player's state is loaded.
        /// </summary>
        private void apply_volume_settings(bool force, bool reset_relative)
        {
            if (!GSProxy.IsInited())
            {
                return;
            }
            Settings.Data data = GSProxy.playerState.GetSettingsData();
            if (force || data.musicVolume != m_applied_music_volume)
            {
                m_applied_music_volume = data.musicVolume;
                m_mixer_manager.SetVolume0to10(Mixer.MUSIC, data.musicVolume, !reset_relative);
            }
            if (force || data.effectsVolume != m_applied_effects_volume)
            {
                m_applied_effects_volume = data.effectsVolume;
                m_mixer_manager.SetVolume0to10(Mixer.EFFECTS, data.effectsVolume, !reset_relative);
            }
            if (force || data.spotterVolume != m_applied_spotter_volume)
            {
                m_applied_spotter_volume = data.spotterVolume;
                m_mixer_manager.SetVolume0to10(Mixer.SPOTTER, data.spotterVolume, !reset_relative);
            }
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
