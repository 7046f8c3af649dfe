/*
 * Career team lookup by id, league and rank, including rank queries that ignore a given list of
 * team ids, plus checks of a team's requirements on standings position, reputation, rivals and
 * friend score. CalcIsTeamAvailable takes all of these player values at once, together with
 * whether the team was already joined or is special. FindAvailableTeams and FindSpecialInviteTeams
 * return display lists and take sponsor and relation managers as inputs.
 */
using System.Collections.Generic;
using DORNEMEX.GameState;

namespace DORNEMEX.Game
{
    /// <summary>
    /// Finds the career's league teams and judges whether the player may sign with them.
    /// </summary>
    public interface ITeamManager
    {
        ITeamList GetAllTeamsByLeague(LeagueType league);
        ITeamInfo FindTeamById(TeamId team_id);
        ITeamInfo FindTeamByIdAndLeague(TeamId team_id, LeagueType league);
        List<ITeamInfo> FindTeamsByRank(int rank, LeagueType league);
        /// <summary>
        /// Takes the same rank, exclusion list and league as FindRandomTeamByRankExcludingTeams
        /// below.
        /// </summary>
        int CountTeamsByRankExcludingTeams(int rank, List<TeamId> exclude_teams, LeagueType league);
        ITeamInfo FindRandomTeamByRankExcludingTeams(int rank, List<TeamId> exclude_teams, LeagueType league);

        bool MeetsPosReq(int pos, ITeamInfo team);
        bool MeetsRepReq(int reputation, ITeamInfo team);
        bool MeetsNoRivalsReq(bool team_has_rivals, ITeamInfo team);
        bool MeetsInviteFriendReq(int friend_score, ITeamInfo team);
        /// <summary>
        /// Unlike the Meets checks above, which each test one requirement, this takes every player
        /// value in a single call.
        /// </summary>
        bool CalcIsTeamAvailable(ITeamInfo team, int bracket_pos, int reputation, bool has_rivals, bool team_was_joined, bool team_is_special);

        List<TeamStatusDisplay> FindAvailableTeams(int pos, int reputation, List<PersonaId> rivals, TeamId current_team_id, LeagueType league, List<TeamId> team_picks, SponsorManager sponsor_manager);
        List<TeamDisplay> FindSpecialInviteTeams(LeagueType league, RelationManager relation_manager, List<TeamId> exclude_teams, SponsorManager sponsor_manager);
    }
}
