using System;
using UnityEngine;

using DORNEMEX;
using DORNEMEX.GameState;

namespace DORNEMEX
{
    /// <summary>
    /// Keyed by the TeamInfo's resource Id instead of the team Id.
    /// </summary>
    [Serializable, CreateAssetMenu(fileName = "New Team List.asset",
        menuName = "DORNEMEX/Team List")]
    public class TeamResourceList : IdResourceList<TeamInfo, ITeamInfo, TeamId>
    {
    }
}
