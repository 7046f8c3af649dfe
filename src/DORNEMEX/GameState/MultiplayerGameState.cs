/*
 * Multiplayer game state that builds one network game model and shares it between the car list and
 * a nested data provider, so both read from the same source. Driver selection uses a quick-race
 * persona list built with 1, while stage results and rolling seasons use plain default handlers.
 * The policy turns off race stories and the race intro. Team, hot-seat, incentive, logo and
 * sponsor data are reported as null, so those features have nothing to read in this mode.
 */
using System.Collections.Generic;
using DORNEMEX;
using DORNEMEX.Game;
using DORNEMEX.Types;
using UnityEngine;

namespace DORNEMEX.GameState
{
    public class MultiplayerGameState : BaseGameState
	{
        private INetGameModel m_net_game_model;
        private MultiplayerGameDataProvider m_data_provider;
        private QuickRacePersonaList m_player_drivers;
        /// <summary>
        /// Created by the field initializer, so it exists before the constructor body runs.
        /// </summary>
        private IRollingSeasonTracker m_rolling_season_tracker = new RollingSeasonTracker();
        private IStageResultHandler m_stage_result_handler;

        public MultiplayerGameState()
        {
            // The net model has to be built first, because the data provider on the next line
            // keeps a reference to it.
            m_net_game_model = new NetGameModel();
            m_data_provider = new MultiplayerGameDataProvider(m_net_game_model);
            m_stage_result_handler = new SimpleStageResultHandler();
            m_player_drivers = new QuickRacePersonaList(1);
            // The policy is fixed once here; the state does not rebuild it later.
            SetGameStatePolicy(make_mp_policy());
        }

        private static GameStatePolicy make_mp_policy()
        {
            // Starts from the default policy and changes only two flags, so every other default
            // setting still applies.
            GameStatePolicy policy = BaseGameState.make_default_policy();
            policy.allowRaceStories = false;
            policy.shouldPlayRaceIntro = false;
            return policy;
        }
        
        public override INetGameModel GetNetGameModel() { return m_net_game_model; }
        public override IGameDataProvider GetGameDataProvider() { return m_data_provider; }
        public override ISelectedDrivers GetSelectedDrivers() { return m_player_drivers; }
        /// <summary>
        /// Each call asks the net model for its current car list; nothing is cached here.
        /// </summary>
        public override List<CarEntry> MakeCarList() { return m_net_game_model.GetCarList(); }
        public override IStageResultHandler GetStageResultHandler() { return m_stage_result_handler; }
        public override IRollingSeasonTracker GetRollingSeasonTracker() { return m_rolling_season_tracker; }

        public override string GetAnalyticsName()
        {
            return "multiplayer";
        }

		public override void OnLeagueChanged()
		{
			// League changes go only to the driver list; the net model and data provider are not
			// told.
			m_player_drivers.OnLeagueChanged ();
		}

        class MultiplayerGameDataProvider : BaseGameDataProvider
        {
            INetGameModel m_ngm;

            public MultiplayerGameDataProvider(INetGameModel m)
            {
                m_ngm = m;
            }

            public override IPersonaList personaList
            {
                get
                {
                    // The net model's persona list is preferred. When it is null, the list from
                    // the current league's data provider is used instead.
                    IPersonaList result = m_ngm.GetPersonaList();
                    if (result != null)
                    {
                        return result;
                    }
                    else
                    {
                        ILeagueManager league_manager = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance;
                        ILeagueDataProvider league_data_provider = league_manager.GetCurrentLeagueDataProvider();
                        return league_data_provider.personaList;
                    }
                }
            }

            // We do not support these modes of play
            public override ITeamList teamList               { get { return null; } }
            /// <summary>
            /// Each of these getters returns null, so callers must check for null before using the
            /// list.
            /// </summary>
            public override IEventList hotSeatSchedule       { get { return null; } }
            public override IHotSeatList hotSeatList         { get { return null; } }
            public override IIncentiveOfferList incentiveOfferList { get { return null; } }
            public override IIncentivePayoutSchedule incentivePayoutSchedule { get { return null; } }
            public override IIncentiveList incentiveList     { get { return null; } }
            public override ICustomTeamLogoList customTeamLogoList { get { return null; } }
            public override ISponsorInfoList sponsorInfoList { get { return null; } }
            public override IEventList teamPickSchedule      { get { return null; } }

        }
    }
}
