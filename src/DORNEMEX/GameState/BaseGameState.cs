using System.Collections.Generic;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// The parts every mode shares: the policy, league data for the current league, and null for
    /// every optional part. Modes override what they have.
    /// </summary>
    public abstract class BaseGameState : IGameState
    {
        private GameStatePolicy m_base_policy;
        private IGameDataProvider m_base_game_data_provider;

        protected BaseGameState()
        {
            m_base_policy = make_default_policy();
            m_base_game_data_provider = new BaseGameDataProvider();
        }

        /// <summary>
        /// The policy of a plain local race: intros and race stories on, the default loading
        /// screen, no upgrades, results not saved to a season, and a first track rating may be
        /// recorded.
        /// </summary>
        protected static GameStatePolicy make_default_policy()
        {
            return new GameStatePolicy()
            {
                shouldAdjustSpeedRatingBasedOnUpgrades = false,

                canRecordFirstTrackRating = true,

                shouldPlayRaceIntroMovie = false,
                shouldSaveRaceResults = false,
                shouldUseDefaultLoadingScreen = true,
                shouldAllowStageQualifying = true,
                shouldPlayRaceIntro = true,
                allowRaceStories = true,
                shouldPlayRaceNarrationIntro = false,
                useCustomNamePlate = false,

                pqrSetting = Settings.PQRSetting.OFF
            };
        }

        protected void SetGameStatePolicy(GameStatePolicy policy)
        {
            m_base_policy = policy;
        }

        public virtual GameStatePolicy GetGameStatePolicy()
        {
            return m_base_policy;
        }

        /// <summary>
        /// By default the current league's data.
        /// </summary>
        public virtual IGameDataProvider GetGameDataProvider()
        {
            return m_base_game_data_provider;
        }

        public virtual ISelectedDrivers GetSelectedDrivers() { return null; }
        public virtual ISelectedEventMemory GetSelectedEventMemory() { return null; }
        public virtual ISpeedRatingRetriever GetSpeedRatingRetriever() { return null; }
        public virtual TrackSettings.Data GetTrackSettingsData() { return null; }
        public virtual GarageSetupWarehouse GetGarageSetupWarehouse() { return null; }
        public virtual IStageResultHandler GetStageResultHandler() { return null; }
        public virtual IRollingSeasonTracker GetRollingSeasonTracker() { return null; }

        public virtual ISeasonProgress GetSeasonProgress() { return null; }
        public virtual ISeasonProgressViewModel GetSeasonProgressViewModel() { return null; }
        public virtual ISeasonProgressPlayerViewModel GetSeasonProgressPlayerViewModel() { return null; }
        public virtual IStandingsResultsHandler GetStandingsResultsHandler() { return null; }
        public virtual ICareerProgress GetCareerProgress() { return null; }
        public virtual IParticipantAngerCoordinator GetParticipantAngerCoordinator() { return null; }
        public virtual IUpgradeCollection GetUpgrades() { return null; }
        public virtual IChampionship GetChampionship() { return null; }
        public virtual IScenarioManager GetScenarioManager() { return null; }
        public virtual IQuickRace GetQuickRace() { return null; }
        public virtual INetGameModel GetNetGameModel() { return null; }

        /// <summary>
        /// Draft buddies are a career feature; other modes get the plain configuration.
        /// </summary>
        public virtual PhysType.DraftBuddyConfiguration GetDraftBuddyConfiguration(PersonaId persona_id)
        {
            return new PhysType.DraftBuddyConfiguration();
        }

        public abstract List<CarEntry> MakeCarList();

        public abstract string GetAnalyticsName();

        public virtual void OnLeagueChanged()
        {
        }
    }
}
