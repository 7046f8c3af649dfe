using DORNEMEX.GameState;

namespace DORNEMEX.Game
{
    /// <summary>
    /// A season's progress with its two view models. The view models show the season only while
    /// connected; they are disconnected while the season is being changed behind them (e.g. on
    /// load) and connected again after.
    /// </summary>
    public class SeasonProgressBundle
    {
        private SeasonProgress m_season_progress;
        private SeasonProgressViewModel m_view_model;
        private SeasonProgressPlayerViewModel m_player_view_model;

        /// <summary>
        /// The view models start disconnected.
        /// </summary>
        public SeasonProgressBundle(SeasonProgress season_progress)
        {
            m_season_progress = season_progress;
            m_view_model = new SeasonProgressViewModel();
            m_player_view_model = new SeasonProgressPlayerViewModel();
        }

        public SeasonProgress GetSeasonProgress()
        {
            return m_season_progress;
        }

        public ISeasonProgressViewModel GetSeasonProgressViewModel()
        {
            return m_view_model;
        }

        public ISeasonProgressPlayerViewModel GetSeasonProgressPlayerViewModel()
        {
            return m_player_view_model;
        }

        public void ConnectViewModels()
        {
            m_view_model.Connect(m_season_progress);
            m_player_view_model.Connect(m_season_progress);
        }

        public void DisconnectViewModels()
        {
            m_view_model.Disconnect();
            m_player_view_model.Disconnect();
        }

        public bool AreViewModelsConnected()
        {
            return m_view_model.IsConnected() && m_player_view_model.IsConnected();
        }
    }
}
