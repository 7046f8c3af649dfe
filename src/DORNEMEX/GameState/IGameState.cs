using System.Collections.Generic;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// What a game mode offers the rest of the game. A mode that has no use for a part returns
    /// null for it, so callers check before using the optional parts.
    /// </summary>
    public interface IGameState
    {
        GameStatePolicy GetGameStatePolicy();
        IGameDataProvider GetGameDataProvider();
        ISelectedDrivers GetSelectedDrivers();
        ISelectedEventMemory GetSelectedEventMemory();
        ISpeedRatingRetriever GetSpeedRatingRetriever();
        TrackSettings.Data GetTrackSettingsData();
        GarageSetupWarehouse GetGarageSetupWarehouse();
        IStageResultHandler GetStageResultHandler();
        IRollingSeasonTracker GetRollingSeasonTracker();

        ISeasonProgress GetSeasonProgress();
        ISeasonProgressViewModel GetSeasonProgressViewModel();
        ISeasonProgressPlayerViewModel GetSeasonProgressPlayerViewModel();
        IStandingsResultsHandler GetStandingsResultsHandler();
        ICareerProgress GetCareerProgress();
        IParticipantAngerCoordinator GetParticipantAngerCoordinator();
        IUpgradeCollection GetUpgrades();
        IChampionship GetChampionship();
        IScenarioManager GetScenarioManager();
        IQuickRace GetQuickRace();
        INetGameModel GetNetGameModel();

        PhysType.DraftBuddyConfiguration GetDraftBuddyConfiguration(PersonaId persona_id);

        /// <summary>
        /// The field for the next race; a mode that builds no field returns null.
        /// </summary>
        List<CarEntry> MakeCarList();

        /// <summary>
        /// The mode's name in post-race analytics.
        /// </summary>
        string GetAnalyticsName();

        void OnLeagueChanged();
    }
}
