using System;
using System.Collections.Generic;
using DORNEMEX.GameState;
using DORNEMEX.Types;

namespace DORNEMEX.Game
{
    /// <summary>
    /// A team's garage in one league: its facility level and its bays, one per driver, one of them
    /// the player's. Bays hold the departments, car parts, work plans and pit crew. The facility's
    /// tables (upgrades, training, prices) come from TeamDataLibrary's static data for the league.
    /// (TeamFacility.cs holds the helper data classes.)
    /// </summary>
    public class TeamFacility
    {
        /// <summary>
        /// A facility holds one bay, the player's, as a bay builds one chassis
        /// (TeamBay.CHASSIS_COUNT_MAX).
        /// </summary>
        public const int BAY_COUNT_MAX = 1;

        private LeagueType m_league;
        private int m_facility_level;
        private int m_player_bay_idx;
        private TeamBay[] m_bays;

        /// <summary>
        /// A new facility is at level 0 with no bays until it is configured.
        /// </summary>
        public TeamFacility(LeagueType league)
        {
            m_league = league;
            m_facility_level = 0;
            m_player_bay_idx = 0;
            m_bays = new TeamBay[0];
        }

        /// <summary>
        /// The part with the given id in the array, or null when none has it.
        /// </summary>
        public static CarPart FindCarPart(CarPart[] car_parts, CarPartId car_part_id)
        {
            return Array.Find(car_parts, (CarPart cp) => { return cp.id == car_part_id; });
        }

        /// <summary>
        /// New parts, at full condition, of every catalogue part not among the given ones, in
        /// catalogue order.
        /// </summary>
        public static CarPart[] GeneratePurchasableParts(CarPart[] owned_parts)
        {
            CarPartInfo[] part_infos = TeamDataLibrary.GetFilteredCarPartInfos(owned_parts);
            CarPart[] parts = new CarPart[part_infos.Length];
            for (int i = 0; i < part_infos.Length; ++i)
            {
                parts[i] = new CarPart(part_infos[i].id);
            }

            return parts;
        }

        public TeamBay[] GetBays()
        {
            return m_bays;
        }

        public int GetBayCountMax()
        {
            return BAY_COUNT_MAX;
        }

        public int GetPlayerBayIdx()
        {
            return m_player_bay_idx;
        }

        public int GetFacilityLevel()
        {
            return m_facility_level;
        }

        /// <summary>
        /// The last level of the league's facility upgrade table (level 0 is the free start).
        /// </summary>
        public int GetFacilityLevelMax()
        {
            return TeamDataLibrary.GetStaticDataByLeague(m_league).facilityUpgrades.Length - 1;
        }

        /// <summary>
        /// Every part the bay owns, installed or not.
        /// </summary>
        public CarPart[] GetAllCarParts(int bay_idx)
        {
            return m_bays[bay_idx].parts;
        }

        public WorkPlanNode[] GetWorkPlans(int bay_idx)
        {
            return m_bays[bay_idx].workPlans;
        }

        /// <summary>
        /// The drivers of the bays, in bay order, as a new list.
        /// </summary>
        public List<IPersona> GetMembers()
        {
            ILeagueManager league_manager = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance;
            List<IPersona> members = new List<IPersona>(m_bays.Length);
            for (int i = 0; i < m_bays.Length; ++i)
            {
                members.Add(league_manager.GetPersonaFromAnyLeagueByPersonaId(m_bays[i].driverId));
            }

            return members;
        }
    }
}
