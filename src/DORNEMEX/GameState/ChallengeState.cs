using System;
using System.Collections.Generic;

using DORNEMEX.Common.Util;
using DORNEMEX.Utility.MemCard;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// Saves and restores challenge scenario progress and exposes the game state that challenge
    /// races run under.
    /// </summary>
    public class ChallengeState : IMemCardSavable
    {
        /// <summary>
        /// Passed to MemCardSystem at registration. It has to change whenever
        /// ChallengeStateSaveable changes.
        /// </summary>
        private const int MEMCARD_VERSION = 0;

        private ScenarioManager m_scenario_manager;
        private ChallengeGameState m_game_state;

        /// <summary>
        /// One ScenarioManager is shared by the save callbacks and the game state, so a load shows
        /// up in gameState straight away.
        /// </summary>
        public ChallengeState()
        {
            m_scenario_manager = new ScenarioManager();
            m_game_state = new ChallengeGameState(m_scenario_manager);
            MemCardSystem.RegisterSavable("ChallengeState", MEMCARD_VERSION, 0, this);
        }

        public IGameState gameState
        {
            get { return m_game_state; }
        }

        #region IMemCardSavable

        // ResetSaveDataGameYearAgnostic is called BEFORE registering
        // any new game year with the mem card system at profile creation time.
        // So even though this call does nothing, it also does not save our data.
        //
        // GetSaveData*/NotifyLoad* are called after a new year (with reset) has been established.
        // So all the data saved in the reset is overwritten by all of the system.
        // This is why challenge does save its base configuration here....
        //
        // ALSO because of registration at challenge boot AFTER mem card startup, thus after
        // the point that ResetSaveDataGameYearAgnostic has been called.
        void IMemCardSavable.ResetSaveDataGameYearAgnostic()
        {
        }

        /// <summary>
        /// Clears scenario progress for a new game year.
        /// </summary>
        void IMemCardSavable.ResetSaveDataGameYearDependent()
        {
            m_scenario_manager.Reset();
        }

        /// <summary>
        /// Wraps the scenario data so the load can check it got this exact type back.
        /// </summary>
        [Serializable]
        private class ChallengeStateSaveable
        {
            public System.Object scenarioManagerData;
        }

        object IMemCardSavable.GetSaveDataGameYearAgnostic()
        {
            return null;
        }

        object IMemCardSavable.GetSaveDataGameYearDependent()
        {
            return new ChallengeStateSaveable
            {
                scenarioManagerData = m_scenario_manager.GetSaveData()
            };
        }

        bool IMemCardSavable.NotifyLoadGameYearAgnostic(object o)
        {
            return true;
        }

        bool IMemCardSavable.NotifyLoadGameYearDependent(object data)
        {
            // Make sure we actually got what we expect here...
            // Want to make sure to verify it here BEFORE anyone else of our call mucks with managers (they return true)
            ChallengeStateSaveable state_data = data as ChallengeStateSaveable;
            if (state_data == null)
                return false;

            if (!m_scenario_manager.NotifyLoad(state_data.scenarioManagerData))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region IGameState implementation for Challenge
        /// <summary>
        /// Game state used during challenges. Scenarios, drivers and the car list all come from the
        /// scenario manager.
        /// </summary>
        private class ChallengeGameState : BaseGameState
        {
            private ScenarioManager m_scenario_mgr;
            private IGameDataProvider m_gamedata_provider;

            public ChallengeGameState(ScenarioManager sm)
            {
                SetGameStatePolicy(make_challenge_policy());
                m_scenario_mgr = sm;
                // The persona list is taken once, when this state is built.
                m_gamedata_provider = new BaseGameDataProviderWithCustomPersonaList(sm.GetPersonaList());
            }

            /// <summary>
            /// Challenges skip intros and race stories, do not save race results, use the default
            /// loading screen, and may record a first track rating.
            /// </summary>
            private static GameStatePolicy make_challenge_policy()
            {
                    return new GameStatePolicy()
                    {
                        shouldAdjustSpeedRatingBasedOnUpgrades = false,

                        canRecordFirstTrackRating = true,

                        shouldPlayRaceIntroMovie = false,
                        shouldPlayRaceIntro = false,

                        allowRaceStories = false,

                        shouldSaveRaceResults = false,
                        shouldUseDefaultLoadingScreen = true,

                        pqrSetting = DORNEMEX.GameState.Settings.PQRSetting.RACE_ONLY
                    };
            }

            public override IScenarioManager GetScenarioManager()
            {
                return m_scenario_mgr;
            }

            public override IGameDataProvider GetGameDataProvider()
            {
                return m_gamedata_provider;
            }

            public override ISelectedDrivers GetSelectedDrivers()
            {
                return m_scenario_mgr;
            }

            public override List<CarEntry> MakeCarList()
            {
                return m_scenario_mgr.MakeParticipantList();
            }

            public override string GetAnalyticsName()
            {
                return "challenge";
            }
        }
        #endregion
    }
}
