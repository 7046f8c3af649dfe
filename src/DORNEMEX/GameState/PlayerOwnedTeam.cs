/*
 * Presents the player's own team through the ITeamDisplay interface. The constructor resolves the
 * logo sprite, league logo, team id and manufacturer name from its arguments. Requirement
 * properties are fixed and ignore writes. Members and the star ranking are computed on each read
 * from the facility given through SetFacility. Without a facility, members are empty and the
 * ranking is 3.
 */
using DORNEMEX.Game;
using DORNEMEX.Types;
using System.Collections.Generic;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// Implementation of ITeamDisplay interface so that the player owned team
    /// integrates well with the team display logic.
    /// </summary>
    public class PlayerOwnedTeam : ITeamDisplay
    {
        // caching the team logo ID specifically, since the team must have one for it to be valid
        private CustomTeamLogoId m_team_logo_id;
        private TeamFacility m_team_facility;

        public PlayerOwnedTeam(string team_name, CustomTeamLogoId team_logo_id, LeagueType league_type, SponsorDisplay _sponsor)
        {
            m_team_logo_id = team_logo_id;
            // Looks up the sprite from the custom logo list by id, while the raw id is kept for
            // GetTeamLogoId.
            teamLogo = TeamDataLibrary.GetCustomTeamLogoList().GetById(team_logo_id).sprite;
            teamName = team_name;
            league = league_type;
            // The league logo comes from the league manager's info for the league passed in.
            leagueLogo = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(league_type).logo;
            sponsor = _sponsor;
            // Called after league is set, because init_id switches on that league.
            init_id(league);
            manufacturerLogo = null;

            // A dirt-league team, or a team without a sponsor, gets an empty manufacturer name.
            // Otherwise the name is the display name of the sponsor's car model.
            if (_sponsor == null || league_type == LeagueType.DIRT)
            {
                manufacturerName = string.Empty;
            }
            else
            {
                manufacturerName = Utility.CareerProgressUtil.GetCarModelDisplayName(_sponsor.model);
            }
        }

        // implement properties of ITeamDisplay
        public TeamId id { get; set; }
        public string teamName { get; set; }
        public UnityEngine.Sprite teamLogo { get; set; }

        public LeagueType league { get; set; }
        public UnityEngine.Sprite leagueLogo { get; set; }

        public int unlockFinishPosition { get; set; }

        public UnityEngine.Sprite manufacturerLogo { get; set; }
        public string manufacturerName { get; set; }

        public string description { get; set; }
        /// <summary>
        /// Lets display code tell this team apart from the teams in the team list.
        /// </summary>
        public bool isPlayerOwned { get { return true; } }                          // always true

        public SponsorDisplay sponsor { get; set; }

        /// <summary>
        /// These three setters discard their values, so a player team always reports no
        /// requirements.
        /// </summary>
        public int reputationReq { get { return 0; } set { } }                      // ignore
        public bool noRivalsOnTeamReq { get { return false; } set { } }             // ignore
        public int friendInviteReq { get { return 0; } set { } }                    // ignore

        /// <summary>
        /// Ranking and incentiveRating share the same calculation, so each read runs it again
        /// against the facility's current parts.
        /// </summary>
        public int ranking { get { return calculate_player_owned_ranking(); } set { } }     // star Ranking
        public int incentiveRating { get { return calculate_player_owned_ranking(); } set { } }     // star Ranking for incentive requirements
        /// <summary>
        /// Reads through the current sponsor property, so it follows any later change to sponsor.
        /// </summary>
        public int payout { get { return sponsor.racePayout; } set { } }                    // race $$ per lap

        public List<IPersona> members
        {
            get
            {
                // Without a facility, each read returns a new empty list, so changes to that list
                // are lost.
                return m_team_facility != null ?
                    m_team_facility.GetMembers() :
                    new List<IPersona>();
            }
            // Writes are ignored; members always come from the facility.
            set { }
        }

        /// <summary>
        /// setup the team ID
        /// </summary>
        /// <param name="league"></param>
        private void init_id(LeagueType league)
        {
            // Each of the four known leagues maps to its own custom team id.
            switch (league)
            {
                case LeagueType.CUP:
                    id = TeamId.CUP_CUSTOM_TEAM_ID;
                    break;
                case LeagueType.DIRT:
                    id = TeamId.DIRT_CUSTOM_TEAM_ID;
                    break;
                case LeagueType.TRUCK:
                    id = TeamId.TRUCK_CUSTOM_TEAM_ID;
                    break;
                case LeagueType.XFINITY:
                    id = TeamId.XFINITY_CUSTOM_TEAM_ID;
                    break;
                // Any other league leaves id at whatever value it had before.
                default:
                    break;
            }
        }

        public CustomTeamLogoId GetTeamLogoId()
        {
            return m_team_logo_id;
        }

        public SponsorDisplay GetSponsor()
        {
            return sponsor;
        }

        /// <summary>
        /// set the facility (the players' team)
        /// </summary>
        /// <param name="facility"></param>
        public void SetFacility(TeamFacility facility)
        {
            // Replacing the facility changes members and ranking on their next read.
            m_team_facility = facility;
        }

        /// <summary>
        /// star ranking from 3 to 5, based on the average of the best part skills
        /// 
        /// takes into account the existence of valid wings part
        /// </summary>
        private int calculate_player_owned_ranking()
        {
    
            //fallen back to the default team with the neutral 3 ranking
            if (m_team_facility == null)
            {
                // Neutral 3 stars when there is no facility.
                return 3;
            }

            // Only the player's bay is looked at: its work plans pick which parts count.
            int driverIndex = m_team_facility.GetPlayerBayIdx();
            WorkPlanNode[] workPlans = m_team_facility.GetWorkPlans(driverIndex);
            CarPart[] parts = m_team_facility.GetAllCarParts(driverIndex);
            
            float cummlativeRank = 0;
            int rankEngine = 0;
            int rankChassis = 0;
            int rankSuspension = 0;
            int rankTire = 0;
            int rankWings = 0;

            for (int i = 0; i < workPlans.Length; ++i)
            {
                // Each work plan's car part id is looked up in the bay's parts, and each
                // department keeps only its highest performance skill.
                CarPart part = TeamFacility.FindCarPart(parts, workPlans[i].carPartId);
                switch (part.GetPartType())
                {
                    case TeamDepartmentType.TDT_ENGINE:
                        rankEngine = DORNEMEXMath.iMax(rankEngine, part.GetMaxPerformanceSkill());
                        break;
                    case TeamDepartmentType.TDT_CHASSIS:
                        rankChassis = DORNEMEXMath.iMax(rankChassis, part.GetMaxPerformanceSkill());
                        break;
                    case TeamDepartmentType.TDT_SUSPENSION:
                        rankSuspension = DORNEMEXMath.iMax(rankSuspension, part.GetMaxPerformanceSkill());
                        break;
                    case TeamDepartmentType.TDT_TIRES:
                        rankTire = DORNEMEXMath.iMax(rankTire, part.GetMaxPerformanceSkill());
                        break;
                    case TeamDepartmentType.TDT_WINGS:
                        // if this league has wings, take the rank into account
                        if (InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(league).hasWings)
                        {
                            // In leagues without wings, wing parts add nothing, so rankWings stays
                            // 0.
                            rankWings = DORNEMEXMath.iMax(rankWings, part.GetMaxPerformanceSkill());
                        }
                        break;
                    default:
                        break;
                }
            }
             
            // do the final ranking
            cummlativeRank = rankEngine + rankChassis + rankSuspension + rankTire + rankWings;
            // Averages over five departments only when a wing skill above zero was found;
            // otherwise over four.
            float divider = rankWings <= 0 ? 4 : 5;
            
            // final rank
            cummlativeRank /= divider;
            int star = 3;
            // Example: engine 25, chassis 20, suspension 15, tires 20, no wings gives 80/4 = 20,
            // which is not above 20, so 4 stars. Adding wings 30 gives 110/5 = 22, so 5 stars.
            if (cummlativeRank > 20)
                star = 5;
            else if (cummlativeRank > 10)
                star = 4;
            
            return star;
        }
    }
}
