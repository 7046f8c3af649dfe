using System;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.GameState;
using DORNEMEX.Types;

namespace DORNEMEX.Common.Util
{
    /// <summary>
    /// Keeps the challenge pack and scenario being played, which scenarios of each pack are
    /// completed (the only part that is saved), and the driver and field a scenario races with.
    /// </summary>
    public class ScenarioManager : IScenarioManager, ISelectedDrivers
    {
        /// <summary>
        /// Completed scenario indices of one pack.
        /// </summary>
        [Serializable]
        private class PackProgress
        {
            public ScenarioPackId pack_id;
            public List<int> completed;
        }

        /// <summary>
        /// Scenario completion per pack. The object from Get is what the challenge state saves;
        /// Set takes back only an object of that kind.
        /// </summary>
        private class Progress : ISerializableScenarioObject
        {
            [Serializable]
            private class SaveData
            {
                public List<PackProgress> packs;
            }

            private List<PackProgress> m_packs = new List<PackProgress>();

            private PackProgress find(ScenarioPackId pack_id)
            {
                return m_packs.Find(p => p.pack_id == pack_id);
            }

            public bool IsCompleted(ScenarioPackId pack_id, int scenario_idx)
            {
                PackProgress p = find(pack_id);
                return p != null && p.completed.Contains(scenario_idx);
            }

            public int GetCompletedCount(ScenarioPackId pack_id)
            {
                PackProgress p = find(pack_id);
                return p != null ? p.completed.Count : 0;
            }

            public void SetCompleted(ScenarioPackId pack_id, int scenario_idx)
            {
                PackProgress p = find(pack_id);
                if (p == null)
                {
                    p = new PackProgress { pack_id = pack_id, completed = new List<int>() };
                    m_packs.Add(p);
                }

                if (!p.completed.Contains(scenario_idx))
                {
                    p.completed.Add(scenario_idx);
                }
            }

            public void Clear()
            {
                m_packs = new List<PackProgress>();
            }

            public object Get()
            {
                return new SaveData { packs = m_packs };
            }

            public bool Set(object o)
            {
                SaveData data = o as SaveData;
                if (data == null || data.packs == null)
                {
                    return false;
                }

                m_packs = data.packs;
                return true;
            }
        }

        /// <summary>
        /// Challenges are played by one player.
        /// </summary>
        private const int PLAYER_COUNT = 1;

        private Progress m_progress = new Progress();

        private IScenarioPack m_current_pack;
        private int m_current_scenario_idx;

        /// <summary>
        /// Set by PrepareToLaunchScenarioForTesting; it stands in for the pack's scenario until the
        /// race returns or another pack or scenario is chosen.
        /// </summary>
        private DORNEMEXScenario m_testing_scenario;

        /// <summary>
        /// The player's slot first, then every persona of the current league. Rebuilt when a
        /// scenario is prepared, after its league is set.
        /// </summary>
        private ChampionshipPersonaList m_persona_list;

        private PreferredDriverInfo[] m_player_drivers = new PreferredDriverInfo[PLAYER_COUNT];

        public ScenarioManager()
        {
            m_persona_list = new ChampionshipPersonaList();
            prepare_drivers(InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType);
        }

        /// <summary>
        /// The player races as their own driver in the league's default appearance for it.
        /// </summary>
        private void prepare_drivers(LeagueType league)
        {
            for (int i = 0; i < m_player_drivers.Length; ++i)
            {
                PersonaId persona_id = PersonaId.CUSTOM_PLAYER_ID;
                m_player_drivers[i] = new PreferredDriverInfo(persona_id, CarAppearanceManager.GetDefaultCarAppearanceForPersona(persona_id), league);
            }

            update_persona_list();
        }

        private void update_persona_list()
        {
            PersonaId[] base_persona_ids = new PersonaId[m_player_drivers.Length];
            for (int i = 0; i < m_player_drivers.Length; ++i)
            {
                base_persona_ids[i] = m_player_drivers[i].base_persona_id;
            }

            m_persona_list.UpdatePlayerSelection(base_persona_ids);
        }

        /// <summary>
        /// The persona list the challenge game data is built on.
        /// </summary>
        public ChampionshipPersonaList GetPersonaList()
        {
            return m_persona_list;
        }

        #region Save data

        public object GetSaveData()
        {
            return m_progress.Get();
        }

        public bool NotifyLoad(object data)
        {
            return m_progress.Set(data);
        }

        /// <summary>
        /// Forgets every completed scenario.
        /// </summary>
        public void Reset()
        {
            m_progress.Clear();
        }

        #endregion

        #region IScenarioManager

        /// <summary>
        /// Choosing a pack starts it at its first scenario.
        /// </summary>
        public void SetCurrentPack(IScenarioPack pack)
        {
            m_current_pack = pack;
            m_current_scenario_idx = 0;
            m_testing_scenario = null;
        }

        public IScenarioPack GetCurrentPack()
        {
            return m_current_pack;
        }

        public void SetCurrentScenario(int scenario_idx)
        {
            m_current_scenario_idx = scenario_idx;
            m_testing_scenario = null;
        }

        public DORNEMEXScenario GetCurrentScenario()
        {
            if (m_testing_scenario != null)
            {
                return m_testing_scenario;
            }

            return m_current_pack.GetScenario(m_current_scenario_idx);
        }

        public int GetCurrentScenarioIdx()
        {
            return m_current_scenario_idx;
        }

        public void SetCurrentScenarioCompleted()
        {
            m_progress.SetCompleted(m_current_pack.id, m_current_scenario_idx);
        }

        public bool IsCurrentScenarioComplete()
        {
            return m_progress.IsCompleted(m_current_pack.id, m_current_scenario_idx);
        }

        public bool IsScenarioCompleted(ScenarioPackId pack_id, int scenario_idx)
        {
            return m_progress.IsCompleted(pack_id, scenario_idx);
        }

        public int GetCompletedScenarioCount(ScenarioPackId pack_id)
        {
            return m_progress.GetCompletedCount(pack_id);
        }

        /// <summary>
        /// Switches to the scenario's league, then sets up the player's driver and the persona list
        /// from that league.
        /// </summary>
        public IEnumerator PrepareToLaunchScenario()
        {
            LeagueType league = GetCurrentScenario().GetLeague();
            yield return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(league);
            prepare_drivers(league);
        }

        /// <summary>
        /// The league is left as it is: the test scene sets it.
        /// </summary>
        public void PrepareToLaunchScenarioForTesting(DORNEMEXScenario s)
        {
            m_testing_scenario = s;
            prepare_drivers(s.GetLeague());
        }

        public void NotifyReturnedFromScenario()
        {
            m_testing_scenario = null;
        }

        /// <summary>
        /// The player's car and AI cars from the persona list, up to the scenario's car count.
        /// </summary>
        public List<CarEntry> MakeParticipantList()
        {
            CarPassport[] passports = new CarPassport[m_player_drivers.Length];
            for (int i = 0; i < m_player_drivers.Length; ++i)
            {
                passports[i] = new CarPassport(ChampionshipPersonaList.GetPlayerPersonaId(i),
                                               ParticipantId.QUICKRACE_PLAYER_ID[i],
                                               m_player_drivers[i].appearance_id);
            }

            return CarListUtility.MakeSimpleCarList(GetCurrentScenario().GetCarCount(), passports, m_persona_list);
        }

        #endregion

        #region ISelectedDrivers

        public ISelectedDriverInfo this[int player_idx]
        {
            get { return m_player_drivers[player_idx]; }
        }

        /// <summary>
        /// A challenge has one driver choice whatever the league.
        /// </summary>
        public ISelectedDriverInfo GetForLeague(LeagueType lt, int player_idx)
        {
            return m_player_drivers[player_idx];
        }

        /// <summary>
        /// Kept until the next scenario is prepared.
        /// </summary>
        public void Set(int player_idx, PersonaId persona, CarAppearanceId appearance)
        {
            LeagueType league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            m_player_drivers[player_idx] = new PreferredDriverInfo(persona, appearance, league);
            update_persona_list();
        }

        #endregion
    }
}
