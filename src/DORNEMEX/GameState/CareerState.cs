/*
 * Assembles the career-mode game state. The constructor builds a data provider, speed rating
 * retriever, garage warehouse, track settings, stage result handler and a career progress object,
 * then registers the instance with MemCardSystem under "CareerState". Most IGameState overrides
 * return one of these members, and the season and standings queries forward to the career progress
 * object. Saving packs progress, garage, track settings and the team explanation flag into
 * CareerStateSaveable. Loading checks the object's type, then hands each part back to its owner in
 * a fixed order and stops at the first part that refuses. Resetting rebuilds progress and restores
 * defaults while keeping the other members.
 */
using System;
using System.Collections.Generic;

using DORNEMEX.Common.Util;
using DORNEMEX.Utility.MemCard;

namespace DORNEMEX.GameState
{
    public class CareerState : BaseGameState, IMemCardSavable
    {
        private const int MEMCARD_VERSION = 18;
        /// <summary>
        /// Replaced by a new object in ResetSaveDataGameYearDependent, so any reference obtained
        /// earlier through GetCareerProgress, GetStandingsResultsHandler or
        /// GetParticipantAngerCoordinator still points at the old object after a reset.
        /// </summary>
        private ICareerProgress m_career_progress;

        private class CareerStateSaveable    // do not modify members/types without rev'ing MEMCARD_VERSION AND
        {                                          // adding/changing the NotifyLoad function BEFORE(!) IMPLEMENTING
            public System.Object careerProgress; // Keep care to maintain backwards compatibility here: object type must be buried in all reachable offspring objects (ie. CareerProgress, PlayerCounting, SeasonProgress, etc)
            public System.Object garageSetup;
            public System.Object trackSettings;
            public System.Boolean hasShownTeamExplanation;
        }

        CareerGameDataProvider m_career_game_data_provider;
        CareerSpeedRatingRetriever m_speed_rating_retriever;
        GarageSetupWarehouse m_garage_warehouse;
        TrackSettings m_track_settings;
        ISelectedDrivers m_player_drivers;
        /// <summary>
        /// Written only by the year-dependent reset, which sets it to false, and by the load, which
        /// takes the saved value; it also travels in the save object.
        /// </summary>
        bool m_shown_team_explanation = false;
        /// <summary>
        /// Built once with fixed career flags. GetGameStatePolicy overwrites its pqrSetting on
        /// every call, so the RACE_ONLY value set at construction is only a starting value.
        /// </summary>
        GameStatePolicy m_policy;

        SimpleStageResultHandler m_stage_result_handler;

        public CareerState()
        {
            m_policy = make_career_policy();

            m_career_game_data_provider = new CareerGameDataProvider();
            m_speed_rating_retriever = new CareerSpeedRatingRetriever();
            m_garage_warehouse = make_career_garage_warehouse();
            m_track_settings = new TrackSettings();
            make_career_default_track_settings(m_track_settings);
            m_stage_result_handler = new SimpleStageResultHandler();

            m_career_progress = make_career_progress();

            // Registration comes after every field is assigned, so every member the save, load and
            // reset callbacks read already exists by then.
            MemCardSystem.RegisterSavable("CareerState", MEMCARD_VERSION, 0, this);
        }

        static GarageSetupWarehouse make_career_garage_warehouse()
        {
            return new GarageSetupWarehouse("Custom Career");
        }

        /// <summary>
        /// Normalizes track settings in place. It runs both at construction and on reset, and on
        /// reset it works on whatever data the object already holds. raceLength is raised to
        /// LENGTH_2 only when its integer value is below 15, damage is always forced to
        /// LIGHT_DAMAGE, and a CUSTOM aiFactor is mapped to a preset according to custom_ai.
        /// </summary>
        static void make_career_default_track_settings(TrackSettings s)
        {
            if ((int)s.Get().raceLength < 15)
            {
                s.Get().raceLength = TrackSettingsConfig.RaceLengthType.LENGTH_2;
            }

            s.Get().damage = TrackSettingsConfig.DamageSettings.LIGHT_DAMAGE;

            // If we have not seen this member before, we need to 'grandfather' in its values
            if (s.Get().aiFactor == TrackSettingsConfig.AIFactorType.CUSTOM)
            {
                // Thresholds are checked from the highest down, so each value lands in the first
                // band it reaches. custom_ai 97 fails 105 and 100, passes 95 and becomes HARD,
                // while 89 falls through to EASY. An aiFactor other than CUSTOM is left unchanged.
                if (s.Get().custom_ai >= 105)
                {
                    s.Get().aiFactor = TrackSettingsConfig.AIFactorType.LEGEND;
                }
                else if (s.Get().custom_ai >= 100)
                {
                    s.Get().aiFactor = TrackSettingsConfig.AIFactorType.EXPERT;
                }
                else if (s.Get().custom_ai >= 95)
                {
                    s.Get().aiFactor = TrackSettingsConfig.AIFactorType.HARD;
                }
                else if (s.Get().custom_ai >= 90)
                {
                    s.Get().aiFactor = TrackSettingsConfig.AIFactorType.NORMAL;
                }
                else
                {
                    s.Get().aiFactor = TrackSettingsConfig.AIFactorType.EASY;
                }
            }
        }

        static ICareerProgress make_career_progress()
        {
            return new CareerProgress();
        }

        static GameStatePolicy make_career_policy()
        {
            return new GameStatePolicy()
            {
                shouldAdjustSpeedRatingBasedOnUpgrades = true,

                canRecordFirstTrackRating = false,

                shouldPlayRaceIntroMovie = true,
                shouldSaveRaceResults = true,
                shouldUseDefaultLoadingScreen = false,
                shouldAllowStageQualifying = true,
                allowRaceStories = true,
                shouldPlayRaceIntro = true,
                shouldPlayRaceNarrationIntro = true,
                useCustomNamePlate = true,
                pqrSetting = DORNEMEX.GameState.Settings.PQRSetting.RACE_ONLY
            };
        }

        /// <summary>
        /// Delegates to the provider. Passing LeagueType.MAX gives the list for the league the
        /// LeagueManager reports as current.
        /// </summary>
        public CareerPersonaList GetCareerPersonaListByLeague(LeagueType league)
        {
            return m_career_game_data_provider.GetCareerPersonaList(league);
        }

        #region IGameState
        public override ISeasonProgress GetSeasonProgress()
        {
            return m_career_progress.GetCurrentSeasonProgress();
        }

        public override ISeasonProgressViewModel GetSeasonProgressViewModel()
        {
            return m_career_progress.GetCurrentSeasonProgressViewModel();
        }

        public override ISeasonProgressPlayerViewModel GetSeasonProgressPlayerViewModel()
        {
            return m_career_progress.GetCurrentSeasonProgressPlayerViewModel();
        }

        public override IStandingsResultsHandler GetStandingsResultsHandler()
        {
            // The career progress object is returned as it is, so one object serves as standings
            // handler, anger coordinator and career progress.
            return m_career_progress;
        }

        public override ICareerProgress GetCareerProgress()
        {
            return m_career_progress;
        }

        public override IParticipantAngerCoordinator GetParticipantAngerCoordinator()
        {
            return m_career_progress;
        }

        public override IUpgradeCollection GetUpgrades()
        {
            // The as cast yields null when the upgrades object is not an IUpgradeCollection.
            return m_career_progress.GetUpgrades() as IUpgradeCollection;
        }

        public override PhysType.DraftBuddyConfiguration GetDraftBuddyConfiguration(PersonaId persona_id)
        {
            return m_career_progress.GetDraftBuddyConfiguration(persona_id);
        }

        public override ISpeedRatingRetriever GetSpeedRatingRetriever()
        {
            return (ISpeedRatingRetriever)m_speed_rating_retriever;
        }

        public override GarageSetupWarehouse GetGarageSetupWarehouse()
        {
            return m_garage_warehouse;
        }

        public override IGameDataProvider GetGameDataProvider()
        {
            return (IGameDataProvider)m_career_game_data_provider;
        }

        public override TrackSettings.Data GetTrackSettingsData()
        {
            return m_track_settings.Get();
        }

        public override ISelectedDrivers GetSelectedDrivers()
        {
            // LeagueType.MAX makes the provider resolve the current league, so the selected
            // drivers follow whichever league is current at call time.
            return (ISelectedDrivers)(m_career_game_data_provider.GetCareerPersonaList(LeagueType.MAX));
        }

        public override IStageResultHandler GetStageResultHandler()
        {
            return m_stage_result_handler;
        }

        public override GameStatePolicy GetGameStatePolicy()
        {
            // Reads careerPracticeQualify from the player settings on each call, so a change to
            // that setting shows up the next time the policy is requested. Every caller receives
            // the same policy object.
            m_policy.pqrSetting = GSProxy.playerState.GetSettingsData().careerPracticeQualify;
            return m_policy;
        }

        public override List<CarEntry> MakeCarList()
        {
            // Built from the career progress's current season, so the car list changes whenever
            // the current season does.
            return GetSeasonProgress().MakeParticipantList();
        }

        public override string GetAnalyticsName()
        {
            return "career";
        }

        #endregion

        #region IMemCardSavable
        /// <summary>
        /// Creates a fresh career progress and empties the garage warehouse. Defaults are reapplied
        /// to the existing track settings rather than to a new object. The agnostic reset below has
        /// nothing to clear, because this state saves no year-agnostic data.
        /// </summary>
        void IMemCardSavable.ResetSaveDataGameYearDependent()
        {
            m_career_progress = make_career_progress();
            m_garage_warehouse.Clear();
            make_career_default_track_settings(m_track_settings);
            m_shown_team_explanation = false;
        }

        void IMemCardSavable.ResetSaveDataGameYearAgnostic()
        {
        }

        object IMemCardSavable.GetSaveDataGameYearDependent()
        {
            // Each sub-object comes from its owner's own save method, so its format is set by that
            // owner. This wrapper only groups the three together with the flag.
            return new CareerStateSaveable
            {
                careerProgress = m_career_progress.GetSaveData(),
                garageSetup = m_garage_warehouse.GetGarageSaveData(),
                trackSettings = m_track_settings.GetTrackSettingsSaveData(),
                hasShownTeamExplanation = m_shown_team_explanation
            };
        }

        object IMemCardSavable.GetSaveDataGameYearAgnostic()
        {
            return null;
        }

        bool IMemCardSavable.NotifyLoadGameYearAgnostic(object o)
        {
            return true;
        }

        /// <summary>
        /// Null and wrong-typed input return false before any member is touched. The parts then
        /// load in the order progress, garage, track settings. After the first false the remaining
        /// parts are not attempted, and the flag is assigned only after all three succeed.
        /// </summary>
        bool IMemCardSavable.NotifyLoadGameYearDependent(System.Object data)
        {
            // Make sure we actually got what we expect here...
            // Want to make sure to verify it here BEFORE any of our call mucks with managers (they return true)
            if (data == null)
                return false;

            CareerStateSaveable career_state;
            if (data is CareerStateSaveable)
            {
                career_state = (CareerStateSaveable)data;
            }
            else
            {
                return false;
            }

            if (!m_career_progress.NotifyLoad(career_state.careerProgress))
            {
                return false;
            }

            if (!m_garage_warehouse.NotifyGarageLoad(career_state.garageSetup))
            {
                return false;
            }

            if (!m_track_settings.NotifyTrackSettingsLoad(career_state.trackSettings))
            {
                return false;
            }

            m_shown_team_explanation = career_state.hasShownTeamExplanation;

            return true;
        }
        #endregion

        #region CareerGameDataProvider

        /// <summary>
        /// Holds one CareerPersonaList per league in a LeagueBundle and resolves the current league
        /// on demand whenever LeagueType.MAX is passed.
        /// </summary>
        public class CareerGameDataProvider : BaseGameDataProvider
        {
            // These persona lists are generally all of the all the drivers in our league
            // for the current seasons for which we'll be racing.
            LeagueBundle<CareerPersonaList> m_career_persona_lists;

            public CareerGameDataProvider()
            {
                // Only the cup, xfinity and truck slots are filled here; SetNewPersonaList can
                // replace a slot later by league.
                m_career_persona_lists = new LeagueBundle<CareerPersonaList>();
                // We're just about to change leagues after this is called, so we
                // need to do it by hand.
                m_career_persona_lists.cup = new CareerPersonaList(LeagueType.CUP);
                m_career_persona_lists.xfinity = new CareerPersonaList(LeagueType.XFINITY);
                m_career_persona_lists.truck = new CareerPersonaList(LeagueType.TRUCK);
            }

            CareerPersonaList get_persona_list(LeagueType league = LeagueType.MAX)
            {
                if (league == LeagueType.MAX)
                {
                    // MAX serves as a current-league marker. It is swapped for the league type in
                    // the LeagueManager's current league info before the bundle lookup.
                    league = DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
                }

                return m_career_persona_lists.GetByLeague(league);
            }

            public void SetNewPersonaList(CareerPersonaList pl, LeagueType league)
            {
                m_career_persona_lists.SetByLeague(league, pl);
            }

            // Not to be confused with GetCountOfAllDriversInEvents...
            public CareerPersonaList GetCareerPersonaList(LeagueType league = LeagueType.MAX)
            {
                return get_persona_list(league);
            }

            /// <summary>
            /// Always returns the current league's list, because the call passes no league and so
            /// defaults to MAX.
            /// </summary>
            public override IPersonaList personaList
            {
                get
                {
                    return get_persona_list();
                }
            }

            public override ISeasonList championshipSeasonList
            {
                get
                {
                    // Career provides no championship season list here, so callers get null.
                    return null;
                }
            }
        }
        #endregion
    }
}
