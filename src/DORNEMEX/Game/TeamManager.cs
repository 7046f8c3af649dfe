using System.Collections.Generic;
using DORNEMEX.GameState;

namespace DORNEMEX.Game
{
    /// <summary>
    /// The career's league teams, one team list per league. A team's ranking is its star rating
    /// (3 to 5). Positions are 0-based standings positions; a team's unlockFinishPos is the finish
    /// it asks for counted from 1, so position 9 meets an unlock finish of 10.
    /// </summary>
    public class TeamManager : ITeamManager
    {
        private LeagueBundle<ITeamList> m_teams;

        public TeamManager(LeagueBundle<ITeamList> teams)
        {
            m_teams = teams;
        }

        private List<ITeamInfo> find_teams_by_rank_excluding_teams(int rank, List<TeamId> exclude_teams, LeagueType league)
        {
            ITeamList team_list = m_teams.GetByLeague(league);
            List<ITeamInfo> found = new List<ITeamInfo>();
            for (int i = 0; i < team_list.Count; ++i)
            {
                ITeamInfo team = team_list[i];
                if (team.ranking == rank && !exclude_teams.Contains(team.id))
                {
                    found.Add(team);
                }
            }

            return found;
        }

        private static bool has_rivals(ITeamInfo team, List<PersonaId> rivals)
        {
            return team.members.Exists((Persona p) => { return rivals.Contains(p.id); });
        }

        /// <summary>
        /// A team asking for friend invites is signed through a special invite only.
        /// </summary>
        private static bool needs_friend_invite(ITeamInfo team)
        {
            return team.inviteFriendReq > 0;
        }

        public ITeamList GetAllTeamsByLeague(LeagueType league)
        {
            return m_teams.GetByLeague(league);
        }

        /// <summary>
        /// Searches every career league; null when no league has the team.
        /// </summary>
        public ITeamInfo FindTeamById(TeamId team_id)
        {
            LeagueType league = m_teams.GetLeagueByPriority((ITeamList teams) => { return teams.ContainsId(team_id); });
            return FindTeamByIdAndLeague(team_id, league);
        }

        /// <summary>
        /// Null when the league has no such team.
        /// </summary>
        public ITeamInfo FindTeamByIdAndLeague(TeamId team_id, LeagueType league)
        {
            ITeamList team_list = m_teams.GetByLeague(league);
            if (team_list == null || !team_list.ContainsId(team_id))
            {
                return null;
            }

            return team_list.GetById(team_id);
        }

        public List<ITeamInfo> FindTeamsByRank(int rank, LeagueType league)
        {
            return find_teams_by_rank_excluding_teams(rank, new List<TeamId>(), league);
        }

        public int CountTeamsByRankExcludingTeams(int rank, List<TeamId> exclude_teams, LeagueType league)
        {
            return find_teams_by_rank_excluding_teams(rank, exclude_teams, league).Count;
        }

        /// <summary>
        /// A random team of exactly this rank that is not excluded; null when there is none.
        /// </summary>
        public ITeamInfo FindRandomTeamByRankExcludingTeams(int rank, List<TeamId> exclude_teams, LeagueType league)
        {
            List<ITeamInfo> found = find_teams_by_rank_excluding_teams(rank, exclude_teams, league);
            if (found.Count == 0)
            {
                return null;
            }

            return found[UnityEngine.Random.Range(0, found.Count)];
        }

        public bool MeetsPosReq(int pos, ITeamInfo team)
        {
            return pos + 1 <= team.unlockFinishPos;
        }

        public bool MeetsRepReq(int reputation, ITeamInfo team)
        {
            return reputation >= team.reputationReq;
        }

        public bool MeetsNoRivalsReq(bool team_has_rivals, ITeamInfo team)
        {
            return !team.noRivalsOnTeamReq || !team_has_rivals;
        }

        public bool MeetsInviteFriendReq(int friend_score, ITeamInfo team)
        {
            return friend_score >= team.inviteFriendReq;
        }

        /// <summary>
        /// The team the player drove for and a special invite team are always open. Any other
        /// team needs the position, reputation and no-rivals requirements met, and must not be
        /// one that asks for friend invites.
        /// </summary>
        public bool CalcIsTeamAvailable(ITeamInfo team, int bracket_pos, int reputation, bool has_rivals, bool team_was_joined, bool team_is_special)
        {
            if (team_was_joined || team_is_special)
            {
                return true;
            }

            return MeetsPosReq(bracket_pos, team)
                && MeetsRepReq(reputation, team)
                && MeetsNoRivalsReq(has_rivals, team)
                && !needs_friend_invite(team);
        }

        /// <summary>
        /// The league's teams the player may sign with now and has not been offered yet (not in
        /// team_picks), in team list order. The player's current team stays in the list, marked.
        /// </summary>
        public List<TeamStatusDisplay> FindAvailableTeams(int pos, int reputation, List<PersonaId> rivals, TeamId current_team_id, LeagueType league, List<TeamId> team_picks, SponsorManager sponsor_manager)
        {
            ITeamList team_list = m_teams.GetByLeague(league);
            List<TeamStatusDisplay> available = new List<TeamStatusDisplay>();
            for (int i = 0; i < team_list.Count; ++i)
            {
                ITeamInfo team = team_list[i];
                if (team_picks.Contains(team.id))
                {
                    continue;
                }

                bool team_has_rivals = has_rivals(team, rivals);
                bool is_current_team = current_team_id != null && team.id == current_team_id;
                if (!CalcIsTeamAvailable(team, pos, reputation, team_has_rivals, is_current_team, false))
                {
                    continue;
                }

                available.Add(new TeamStatusDisplay()
                {
                    team = new TeamDisplay(team, sponsor_manager.GetSponsorByTeam(team)),
                    metPosReq = MeetsPosReq(pos, team),
                    metRepReq = MeetsRepReq(reputation, team),
                    metNoRivalsReq = MeetsNoRivalsReq(team_has_rivals, team),
                    metInviteReq = !needs_friend_invite(team),
                    isCurrentTeam = is_current_team,
                    isSpecialInviteTeam = false
                });
            }

            return available;
        }

        /// <summary>
        /// The league's teams that ask for friend invites and whose members the player's friends
        /// satisfy, leaving out the excluded teams.
        /// </summary>
        public List<TeamDisplay> FindSpecialInviteTeams(LeagueType league, RelationManager relation_manager, List<TeamId> exclude_teams, SponsorManager sponsor_manager)
        {
            ITeamList team_list = m_teams.GetByLeague(league);
            List<TeamDisplay> found = new List<TeamDisplay>();
            for (int i = 0; i < team_list.Count; ++i)
            {
                ITeamInfo team = team_list[i];
                if (exclude_teams.Contains(team.id) || !needs_friend_invite(team))
                {
                    continue;
                }

                if (MeetsInviteFriendReq(relation_manager.CalcFriendScore(team.members), team))
                {
                    found.Add(new TeamDisplay(team, sponsor_manager.GetSponsorByTeam(team)));
                }
            }

            return found;
        }
    }
}
