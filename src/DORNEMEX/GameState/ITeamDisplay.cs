using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// A team as the career screens show it, whether a league team (TeamDisplay) or the player's
    /// own (PlayerOwnedTeam).
    /// </summary>
    public interface ITeamDisplay
    {
        TeamId id { get; set; }
        string teamName { get; set; }
        Sprite teamLogo { get; set; }

        LeagueType league { get; set; }
        Sprite leagueLogo { get; set; }

        /// <summary>
        /// Finish position needed to be offered this team.
        /// </summary>
        int unlockFinishPosition { get; set; }

        Sprite manufacturerLogo { get; set; }
        string manufacturerName { get; set; }

        string description { get; set; }
        bool isPlayerOwned { get; }

        SponsorDisplay sponsor { get; set; }

        int reputationReq { get; set; }
        bool noRivalsOnTeamReq { get; set; }
        int friendInviteReq { get; set; }

        /// <summary>
        /// Star ranking, 3 to 5.
        /// </summary>
        int ranking { get; set; }
        /// <summary>
        /// Star ranking used for incentive offers.
        /// </summary>
        int incentiveRating { get; set; }
        /// <summary>
        /// Race pay.
        /// </summary>
        int payout { get; set; }

        List<IPersona> members { get; set; }
    }
}
