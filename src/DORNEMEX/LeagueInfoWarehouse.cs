/*
 * Component holding an inspector-set LeagueInfo list, which LeagueManager searches by league type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX
{
    public class LeagueInfoWarehouse : MonoBehaviour, ILeagueInfoWarehouse
    {
        [SerializeField] private List<LeagueInfo> m_leagues = new List<LeagueInfo>();

        /// <summary>
        /// Returns the live serialized list, not a copy.
        /// </summary>
        List<LeagueInfo> ILeagueInfoWarehouse.GetLeagueInfos() { return m_leagues; }
    }
}
