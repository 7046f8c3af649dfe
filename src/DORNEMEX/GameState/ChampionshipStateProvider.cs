using System.Collections.Generic;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// Game state of championship mode. The player's driver is chosen for the championship alone:
    /// the choice starts from the saved drivers and does not change them.
    /// </summary>
    public class ChampionshipStateProvider : BaseGameState
    {
        private DriverSelectionInitializedFromSaveData m_selected_drivers;

        public ChampionshipStateProvider()
        {
            m_selected_drivers = new DriverSelectionInitializedFromSaveData();
        }

        /// <summary>
        /// The sessions before each race follow the player's championship setting.
        /// </summary>
        public override GameStatePolicy GetGameStatePolicy()
        {
            GameStatePolicy policy = base.GetGameStatePolicy();
            policy.pqrSetting = GSProxy.playerState.GetSettingsData().championshipPracticeQualify;
            return policy;
        }

        public override ISelectedDrivers GetSelectedDrivers()
        {
            return m_selected_drivers;
        }

        /// <summary>
        /// The field is the championship season's entrants.
        /// </summary>
        public override List<CarEntry> MakeCarList()
        {
            return GetSeasonProgress().MakeParticipantList();
        }

        public override string GetAnalyticsName()
        {
            return "championship";
        }

        public override void OnLeagueChanged()
        {
            m_selected_drivers.OnLeagueChanged();
        }
    }
}
