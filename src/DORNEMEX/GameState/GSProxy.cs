/*
 * Holds one instance of each game-mode state plus the player state, and routes callers to
 * whichever state matches the selected game mode. Start builds every state, makes the null state
 * active and subscribes to memory card loads, which forward league changes to the mode states.
 * Another state becomes active only after SetCurrentGameMode is called. After a race,
 * UpdateRaceCompleteData folds the player's result into the per-track and cross-year records, then
 * recounts win badges. A cloned track record can be cached before a race so it can be compared
 * with the live record afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX;
using DORNEMEX.Utility;
using DORNEMEX.UI;
using DORNEMEX.Game;
using DORNEMEX.CarManager;
using DORNEMEX.Utility.MemCard;
using DORNEMEX.Types;

namespace DORNEMEX.GameState
{
    // Cached stuff
	public class GSProxy : MonoPersistentSingleton<GSProxy> 
    {
        /// <summary>
        /// Set at the end of Start. OnLeagueChanged returns early while this is false, so league
        /// notifications that arrive before the states exist are dropped.
        /// </summary>
        private bool m_has_initialized = false;

        /// <summary>
        /// Filled by CachePlayerRacesAtTrack and cleared by ClearCacheWinsAtCurrentTrack. Null
        /// means nothing is cached, and GetCachedTrackRecord then returns null.
        /// </summary>
        private TrackRecord m_track_record_cache = null;

        private PlayerState m_player_state;
		private CareerState m_career_state;
		private QuickRaceState m_quick_race_state;
		private ChallengeState m_challenge_state;
		private MultiplayerGameState m_multiplayer_state;
        private NullGameState m_null_state;
        private ChampionshipStateProvider m_championship_provider;

        public enum GameMode
		{
			MAIN_MENU = 0,
			QUICK_RACE,
            CHALLENGES,
            CHAMPIONSHIP,
            MULTIPLAYER,
			CAREER,
			INVALID
		};

        #region Debug State

        /// <summary>
        /// Starts as INVALID, so IsSeasonMode, IsCareerMode and IsMultiplayerMode all report false
        /// until SetCurrentGameMode runs.
        /// </summary>
        private GameMode m_current_game_mode = GameMode.INVALID;

        #endregion

        #region Project Settings

        /// <summary>
        /// Assigned in the Unity inspector and returned unchanged by GetStreamingInstallEventInfo
        /// and GetDefaultTrackProjectEventInfo. It is null when left unassigned.
        /// </summary>
        [SerializeField] private EventInfo streamingInstallEvent;
        [SerializeField] private EventInfo defaultTrackProjectEvent;

        #endregion

        #region Default Config Settings

        public const TrackSettingsConfig.RaceLengthType MULTIPLAYER_RACE_LENGTH_DEFAULT = TrackSettingsConfig.RaceLengthType.LENGTH_0;
		public const TrackSettingsConfig.WearFactorType MULTIPLAYER_TIRE_WEAR_DEFAULT = TrackSettingsConfig.WearFactorType.WEAR_1X;
		
        #endregion
        
	    /// <summary>
	    /// Queries the league manager singleton on each call, so track records are keyed by the
	    /// league that is current at that moment.
	    /// </summary>
	    private static LeagueType get_current_league()
	    {
            ILeagueManager league_manager = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance;
            ILeagueInfo league_info = league_manager.GetCurrentLeagueInfo();
            LeagueType league_type = league_info.leagueType;
            return league_type;
	    }

	    /// <summary>
	    /// Handler for the memory card load event. After a load, the league-dependent mode states
	    /// are told to refresh.
	    /// </summary>
	    private void on_load()
        {
            GSProxy.OnLeagueChanged();
        }

		/// <summary>
		/// The null state is created and made active before the other states, so gameState has a
		/// value from this point on. m_has_initialized is set last, once every state exists and the
		/// load handler is attached.
		/// </summary>
		void Start()
		{
            m_player_state = new PlayerState();

            m_null_state = new NullGameState();
            m_game_state = m_null_state;
        
            m_quick_race_state = new QuickRaceState(1);
            m_championship_provider = new ChampionshipStateProvider();
            m_challenge_state = new ChallengeState();
            m_multiplayer_state = new MultiplayerGameState();
            m_career_state = new CareerState();

            BaseSingleton<MemCardSystem>.Instance.e_OnLoad += this.on_load;

            m_has_initialized = true;
		}

        /// <summary>
        /// Unsubscribes only when the memory card singleton is instantiated, so the handler added
        /// in Start is removed without requiring that singleton at teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            if (BaseSingleton<MemCardSystem>.isInstantiated)
            {
                BaseSingleton<MemCardSystem>.Instance.e_OnLoad -= this.on_load;
            }

            base.OnDestroy();
        }

        public static bool IsInited()
        {
            return Instance.m_has_initialized;
        }

        /// <summary>
        /// Static so other systems can call it. It does nothing if the singleton is missing or
        /// Start has not run. It notifies the null, championship, quick race and multiplayer
        /// states; the career and challenge states are not notified here.
        /// </summary>
        public static void OnLeagueChanged()
        {
            if (!isInstantiated || !Instance.m_has_initialized)
            {
                return;
            }

            Instance.m_null_state.OnLeagueChanged();
            ((IGameState)Instance.m_championship_provider).OnLeagueChanged();
            Instance.m_quick_race_state.OnLeagueChanged();
            Instance.m_multiplayer_state.OnLeagueChanged();
        }

        private IGameState m_game_state;

        /// <summary>
        /// Returns the null state after Start until SetCurrentGameMode selects another state.
        /// </summary>
        public static IGameState gameState
        {
            get { return Instance.m_game_state; }
        }

        /// <summary>
        /// Records are keyed by the current league, the race's track and player index 0. The record
        /// returned by GetTrackRecord is changed directly. Badges are recounted last so that they
        /// see the updated win total.
        /// </summary>
        public static void UpdateRaceCompleteData(RaceResultsHandler raceReturn)
        {
            TrackId trackId = raceReturn.TrackId;

            LeagueType leagueType = get_current_league();

            PlayerRaceResult player_result = raceReturn.GetPlayerResult();

            TrackRecord track_record = playerState.GetTrackRecord(leagueType, trackId, 0);

            track_record.races += player_result.GetRacesIncrease();
            track_record.wins  += player_result.GetWinsIncrease();

            // Multiplayer totals grow only when the active state has a network game model.
            if (gameState.GetNetGameModel() != null)
            {
                track_record.mp_races += player_result.GetRacesIncrease();
                track_record.mp_wins  += player_result.GetWinsIncrease();
            }

            // First adds the wins increase, then adds one more when the recent finish place is 1
            // to 9. For example, a 4th place with no wins increase adds 1, while a place of 0 or
            // 10 adds nothing from the second check.
            track_record.top_tens += player_result.GetWinsIncrease();

            if (0 < player_result.RecentFinishPlace && player_result.RecentFinishPlace < 10)
            {
                track_record.top_tens++;
            }

            track_record.rating = player_result.TrackRating;

            TrackSettings.Data track_settings = gameState.GetTrackSettingsData();
            // With no track settings, the difficulty falls back to CUSTOM. Only types whose
            // integer value is 0 to 4 index per_difficulty; any other type skips this whole block.
            TrackSettingsConfig.AIFactorType trophy_type = track_settings != null ? TrackSettingsConfig.GetTrophyDifficultyLevel(track_settings.aiFactor, track_settings.custom_ai) : TrackSettingsConfig.AIFactorType.CUSTOM;
            if ((int)trophy_type <= 4)
            {
                track_record.per_difficulty[(int)trophy_type].wins += player_result.GetWinsIncrease();

                // A negative stored place means nothing is recorded yet, so the first non-negative
                // result replaces it. After that, only a lower place does. Example: with 3 stored,
                // a result of 2 stores 2, and a result of 5 leaves 3.
                if (player_result.BestFinishPlace >= 0)
                {
                    if (track_record.per_difficulty[(int)trophy_type].best_finish_place < 0 || player_result.BestFinishPlace < track_record.per_difficulty[(int)trophy_type].best_finish_place)
                    {
                        track_record.per_difficulty[(int)trophy_type].best_finish_place = player_result.BestFinishPlace;
                    }
                }

                // These flags are only ever set to true here and are never cleared.
                if (player_result.JustBeatPracticeGoal) track_record.per_difficulty[(int)trophy_type].practice_goal_beaten = true;
                if (player_result.JustBeatQualifyGoal)  track_record.per_difficulty[(int)trophy_type].qualify_goal_beaten  = true;
            }

            // The cross-year stats accumulate distance, wins and races regardless of track or
            // difficulty.
            GameYearAgnosticStats years_agnostic_stats = playerState.GetGameYearAgnosticStats();

            years_agnostic_stats.miles_raced += player_result.DistanceRaced;
            years_agnostic_stats.wins  += player_result.GetWinsIncrease();
            years_agnostic_stats.races += player_result.GetRacesIncrease();

            Instance.update_player_badge_count(leagueType, raceReturn.TrackId, 0);
        }

        public static IPreferredDriverSaveData GetPreferredDriverSaveData()
        {
            return Instance.m_player_state;
        }

        public static GameMode GetCurrentGameMode()
        {
            return Instance.m_current_game_mode;
        }

        /// <summary>
        /// Sets the mode and swaps the active state together. INVALID and any unlisted value fall
        /// back to the null state. Quick race and challenges hand over the state exposed by their
        /// gameState property rather than the holder object itself.
        /// </summary>
        public static void SetCurrentGameMode(GameMode game_mode)
        {
            Instance.m_current_game_mode = game_mode;

            // Initialize active game state along with game mode
            switch (game_mode)
            {
            case GameMode.QUICK_RACE:
                Instance.m_game_state = Instance.m_quick_race_state.gameState;
                break;
            case GameMode.CHAMPIONSHIP:
                Instance.m_game_state = Instance.m_championship_provider;
                break;
            case GameMode.CAREER:
                Instance.m_game_state = Instance.m_career_state;
                break;
            case GameMode.MAIN_MENU:
                Instance.m_game_state = Instance.m_null_state;
                break;
            case GameMode.CHALLENGES:
                Instance.m_game_state = Instance.m_challenge_state.gameState;
                break;
            case GameMode.MULTIPLAYER:
                Instance.m_game_state = Instance.m_multiplayer_state;
				break;
			default:
				Instance.m_game_state = Instance.m_null_state;
				break;
			}
        }

        // If someone wipes an existing career, reset career memory sensitive things in GSProxy
        public static IEnumerator ResetCareerData()
        {
            IMemCardSavable sav = Instance.m_career_state;

            sav.ResetSaveDataGameYearDependent();
            sav.ResetSaveDataGameYearAgnostic();

            // Purpose here - commit event unlock(s) to disk
            var store_task = MemCardSystem.Save();
            yield return store_task;
        }

        /// <summary>
        /// Season mode covers both championship and career.
        /// </summary>
        public static bool IsSeasonMode()
        {
            return Instance.m_current_game_mode == GameMode.CHAMPIONSHIP || ( Instance.m_current_game_mode == GameMode.CAREER);
        }

        public static bool IsCareerMode()
        {
            return Instance.m_current_game_mode == GameMode.CAREER;
        }

        public static bool IsMultiplayerMode()
        {
            return Instance.m_current_game_mode == GameMode.MULTIPLAYER;
        }

        public static void ClearCacheWinsAtCurrentTrack()
        {
            Instance.m_track_record_cache = null;
        }

        public static TrackRecord GetCachedTrackRecord()
        {
            return Instance.m_track_record_cache;
        }

        /// <summary>
        /// Stores the Clone of player 0's record for the current league and track, rather than the
        /// live record itself.
        /// </summary>
        public static void CachePlayerRacesAtTrack(TrackId track_id)
        {
            LeagueType league_type = get_current_league();
            Instance.m_track_record_cache = Instance.m_player_state.GetTrackRecord(league_type, track_id, 0).Clone();
        }

        /// <summary>
        /// Index 0 is the local platform user; any other index gets a one-based label, so index 1
        /// gives "Player 2".
        /// </summary>
        public static string GetPlayerName(int player_idx)
        {
            if (player_idx == 0)
            {
                return PlatformProxy.platformUserFeatures.GetUserInfo().name;
            }
            else
            {
                return string.Format("Player {0}", player_idx + 1);
            }
        }

        /// <summary>
        /// Asks the active state for its selected-event memory. A state without one yields 0 here,
        /// and SetSelectedEventIndexAtTrack does nothing for it.
        /// </summary>
        public static int GetSelectedEventIndexAtTrack(TrackId track_id)
        {
            var state = Instance.m_game_state;
            ISelectedEventMemory memory = state.GetSelectedEventMemory();

            return null != memory ? memory.GetSelectedEventIdx(track_id) : 0;
        }

        public static void SetSelectedEventIndexAtTrack(TrackId track_id, int event_idx)
        {
            var state = Instance.m_game_state;
            ISelectedEventMemory memory = state.GetSelectedEventMemory();
            if (null != memory)
            {
                memory.SetSelectedEventIdx(track_id, event_idx);
            }
        }

        /// <summary>
        /// Plain flag; nothing in this class acts on it beyond the getter and setter.
        /// </summary>
        private bool m_force_ai_driving = false;

        public static bool GetForceAIDriving()
        {
            return Instance.m_force_ai_driving;
        }

        public static void SetForceAIDriving(bool force_ai)
        {
            Instance.m_force_ai_driving = force_ai;
        }

        /// <summary>
        /// Win counts at which successive badges are earned. The badge count stops at the array
        /// length, five.
        /// </summary>
        private int[] m_badge_win_thresholds = { 5, 10, 25, 50, 100 };
		
		//Takes into account that the number of wins is 1-based and badge count is 0-based
		private int get_next_player_badge_threshold(int badge_idx)
		{
			// Adding one cancels the minus one applied by the caller, so the index read equals the
			// current badge count. The caller's length check runs first, so the largest index read
			// is 4.
			int one_based_badge_idx = badge_idx + 1;
            return m_badge_win_thresholds[one_based_badge_idx];
		}

		/// <summary>
		/// Raises win_badge_count while the next threshold is met, so several badges can be earned
		/// at once; the count is never lowered. Example: with 27 wins and 1 badge, it checks 10
		/// (met, 2), then 25 (met, 3), then 50 (not met), and stores 3.
		/// </summary>
		private void update_player_badge_count(LeagueType league, TrackId track_id, int player_idx)
		{
			TrackRecord track_records =  m_player_state.GetTrackRecord(league, track_id, player_idx);
			int num_wins = track_records.wins;
			int badge_count = track_records.win_badge_count;

			while(badge_count < m_badge_win_thresholds.Length && (num_wins >= (get_next_player_badge_threshold(badge_count-1))))
            {
				badge_count++;
			}

			track_records.win_badge_count = badge_count;
        }

        public static IEventInfo GetDefaultTrackProjectEventInfo()
        {
            return Instance.defaultTrackProjectEvent;
        }

        public static IEventInfo GetStreamingInstallEventInfo()
        {
            return Instance.streamingInstallEvent;
        }

        /// <summary>
        /// The same PlayerState that GetPreferredDriverSaveData returns, exposed with its concrete
        /// type.
        /// </summary>
        public static PlayerState playerState { get { return Instance.m_player_state; } }
    }
}
