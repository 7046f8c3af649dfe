/*
 * Wraps one career season's progress in a SeasonProgressBundle and manages that bundle's view
 * model connections. It is built either with the regular career car or with a swapped car, meaning
 * any id other than null or CAREER_ID. When the car is swapped, fixup_replacement_driver falls
 * back to the career car if the car's owning persona is no longer in the league's career persona
 * list. Loading restores the season progress, then runs the same fixup while the view models are
 * disconnected and reconnects them. GetSaveData and NotifyLoad exchange the same private saveable
 * pair.
 */
using UnityEngine;
using System.Xml.Serialization;
using DORNEMEX.Types;
using DORNEMEX.Game;


namespace DORNEMEX.Game
{
    public class CareerSeriesManager
    {
        public CareerSeriesManager( LeagueType league_type, IGameDataProvider game_data_provider, ISeasonInfo season_info, CarAppearanceId next_season_car )
        {
            // A swap is any non-null car id other than CAREER_ID; a swap builds the persona list
            // around that car.
            bool is_swap = next_season_car != null && next_season_car != CarAppearanceId.CAREER_ID;

            CareerPersonaList persona_list = is_swap ?
                new CareerPersonaList( league_type, next_season_car ) :
                new CareerPersonaList( league_type );

            GameState.SeasonProgress season_progress = new GameState.SeasonProgress(
                season_info,
                persona_list,
                PersonaId.CAREER_PERSONA_ID,
                next_season_car );

            m_mod_data.seasonProgressBundle = new SeasonProgressBundle( season_progress );

            // The fixup runs before ConnectViewModels, so the view models are connected only after
            // the player car id is settled.
            if( is_swap )
                fixup_replacement_driver( season_progress, league_type );

            m_mod_data.seasonProgressBundle.ConnectViewModels();
        }

        private LeagueType get_league()
        {
            return m_mod_data.seasonProgressBundle.GetSeasonProgress().GetSeasonInfo().leagueType;
        }

        /// <summary>
        /// A car that no persona owns (a null persona) is left unchanged; only a car whose persona
        /// is missing from the league's career list is reset to CAREER_ID.
        /// </summary>
        private void fixup_replacement_driver( GameState.SeasonProgress season_progress, LeagueType league )
        {
            IPersonaList persona_list = LeagueManager.Instance.GetLeagueDataProvider( league ).careerPersonaList;

            // if the car's driver is no longer among the career personas, fall back to the career car
            PersonaId car_persona_id = CarAppearanceManager.GetPersonaForCarAppearance( season_progress.GetPlayerCarAppearanceId() );
            if( car_persona_id != null && !persona_list.ContainsId( car_persona_id ) )
                season_progress.SetPlayerCarAppearanceId( CarAppearanceId.CAREER_ID );
        }

        public GameState.SeasonProgress GetSeasonProgress()
        {
            return m_mod_data.seasonProgressBundle.GetSeasonProgress();
        }

        public GameState.ISeasonProgressViewModel GetSeasonProgressViewModel()
        {
            return m_mod_data.seasonProgressBundle.GetSeasonProgressViewModel();
        }

        public GameState.ISeasonProgressPlayerViewModel GetSeasonProgressPlayerViewModel()
        {
            return m_mod_data.seasonProgressBundle.GetSeasonProgressPlayerViewModel();
        }

        public void DisconnectViewModels()
        {
            m_mod_data.seasonProgressBundle.DisconnectViewModels();
        }

        public bool AreViewModelsConnected()
        {
            return m_mod_data.seasonProgressBundle.AreViewModelsConnected();
        }

        public LeagueType GetLeague()
        {
            return get_league();
        }

        /// <summary>
        /// Returns false when the data is not this class's saveable or when the season progress
        /// fails to load. m_data is replaced before the season load, so it has already changed if
        /// that load fails. The view models are disconnected around the driver fixup and then
        /// reconnected.
        /// </summary>
        public bool NotifyLoad( object data )
        {
            var saveable = data as CareerSeriesManagerSaveable;

            if( saveable == null )  return false;

            this.m_data = saveable.data;

            if( !m_mod_data.seasonProgressBundle.GetSeasonProgress().NotifyLoad( saveable.seasonProgress ) )
                return false;

            m_mod_data.seasonProgressBundle.DisconnectViewModels();

            GameState.SeasonProgress season_progress = m_mod_data.seasonProgressBundle.GetSeasonProgress();

            CarAppearanceId player_car_appearance_id = season_progress.GetPlayerCarAppearanceId();

            bool is_swap = player_car_appearance_id != null && player_car_appearance_id != CarAppearanceId.CAREER_ID;

            LeagueType league = get_league();

            if( is_swap )
                fixup_replacement_driver( season_progress, league );

            m_mod_data.seasonProgressBundle.ConnectViewModels();

            return true;
        }

        /// <summary>
        /// Pairs m_data with the season progress save data, in the shape NotifyLoad expects.
        /// </summary>
        public object GetSaveData()
        {
            return new CareerSeriesManagerSaveable{ data = this.m_data, seasonProgress = m_mod_data.seasonProgressBundle.GetSeasonProgress().GetSaveData() };
        }

        private class Data
        {
        }

        private class ModData
        {
            public SeasonProgressBundle seasonProgressBundle;
        }

        private class CareerSeriesManagerSaveable
        {
            public Data data;
            public object seasonProgress;
        }

        private Data    m_data = new Data();
        private ModData m_mod_data = new ModData();
    }
}
