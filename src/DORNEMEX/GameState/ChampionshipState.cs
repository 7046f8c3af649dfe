using System;
using DORNEMEX.Game;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// One championship: the season being raced, the driver the player chose for it and the car
    /// the player races in. The field is the player in front of the league's drivers, so it must
    /// be made while the season's league is the current one.
    /// </summary>
    public class ChampionshipState
    {
        [Serializable]
        private class ChampionshipStateSaveable
        {
            public SeasonId seasonId;
            public PersonaId basePersonaId;
            public object seasonProgress;
        }

        private PersonaId m_base_persona_id;
        private SeasonProgressBundle m_season_progress_bundle;

        /// <summary>
        /// A new championship at the start of the season.
        /// </summary>
        public ChampionshipState(ISeasonInfo season_info, PersonaId base_persona_id, CarAppearanceId appearance_id)
        {
            m_base_persona_id = base_persona_id;

            // The player races under the first player slot's persona, which stands for the chosen
            // driver.
            SeasonProgress season_progress = new SeasonProgress(season_info, new ChampionshipPersonaList(base_persona_id), ChampionshipPersonaList.GetPlayerPersonaId(0), appearance_id);
            m_season_progress_bundle = new SeasonProgressBundle(season_progress);
            m_season_progress_bundle.ConnectViewModels();
        }

        /// <summary>
        /// The championship saved in data, or null when the data is not a championship's or its
        /// season is not in the current league's data.
        /// </summary>
        public static ChampionshipState FromSaveData(object data)
        {
            ChampionshipStateSaveable save = data as ChampionshipStateSaveable;
            if (save == null)
            {
                return null;
            }

            ISeasonInfo season_info = find_season(save.seasonId);
            if (season_info == null)
            {
                return null;
            }

            ChampionshipState state = new ChampionshipState(season_info, save.basePersonaId, null);
            state.m_season_progress_bundle.DisconnectViewModels();
            bool loaded = state.m_season_progress_bundle.GetSeasonProgress().NotifyLoad(save.seasonProgress);
            state.m_season_progress_bundle.ConnectViewModels();
            return loaded ? state : null;
        }

        private static ISeasonInfo find_season(SeasonId season_id)
        {
            ISeasonList seasons = GameDataManager.GetLeagueData().seasonList;
            return (season_id != null && seasons.ContainsId(season_id)) ? seasons.GetById(season_id) : null;
        }

        public object GetSaveData()
        {
            SeasonProgress season_progress = GetSeasonProgress();
            return new ChampionshipStateSaveable
            {
                seasonId = season_progress.GetSeasonInfo().id,
                basePersonaId = m_base_persona_id,
                seasonProgress = season_progress.GetSaveData()
            };
        }

        /// <summary>
        /// The driver the player chose; the player races under a player slot persona standing
        /// for it.
        /// </summary>
        public PersonaId GetBasePersonaId()
        {
            return m_base_persona_id;
        }

        public CarAppearanceId GetCarAppearanceId()
        {
            return GetSeasonProgress().GetPlayerCarAppearanceId();
        }

        public void SetCarAppearanceId(CarAppearanceId appearance_id)
        {
            GetSeasonProgress().SetPlayerCarAppearanceId(appearance_id);
        }

        public SeasonProgress GetSeasonProgress()
        {
            return m_season_progress_bundle.GetSeasonProgress();
        }

        public ISeasonProgressViewModel GetSeasonProgressViewModel()
        {
            return m_season_progress_bundle.GetSeasonProgressViewModel();
        }

        public ISeasonProgressPlayerViewModel GetSeasonProgressPlayerViewModel()
        {
            return m_season_progress_bundle.GetSeasonProgressPlayerViewModel();
        }

        /// <summary>
        /// Where the championship stands, for the slot's header. currentPlace is the player's
        /// 0-based bracket position.
        /// </summary>
        public ChampionshipPeekStats MakePeekStats()
        {
            SeasonProgress season_progress = GetSeasonProgress();
            ChampionshipPeekStats stats = new ChampionshipPeekStats();
            stats.seasonInfo = season_progress.GetSeasonInfo();
            stats.eventCount = stats.seasonInfo.seasonEventList.Count;
            stats.currentEvent = season_progress.GetCurrentEventIdx();
            stats.isSeasonFinished = season_progress.IsSeasonFinished();
            stats.currentPlace = GetSeasonProgressPlayerViewModel().GetBracketPos();
            return stats;
        }
    }
}
