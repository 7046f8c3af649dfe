using System.Collections.Generic;
using UnityEngine;
using DORNEMEX.Game;
using DORNEMEX.Types;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// The career player: money, fans, the teams joined in each league, team picks and the
    /// special invite, incentives, sponsors, the hot seat and the player-owned teams.
    ///
    /// A season's teams are the joined teams. When the post season starts they become the teams of
    /// the recent season and the joined list empties, so what the player joins in the post season
    /// is next season's team. A new season with no team at all is a hot seat season: the player
    /// races hot seats in the intro league and looks for offers.
    ///
    /// Saves hold ids only; NotifyLoad restores the plain values and LoadExtraData rebuilds the
    /// teams, hot seat, incentives and owned teams from the managers once they exist.
    /// </summary>
    public class CareerPlayerState : ICareerPlayerState, ICareerPlayerStateController
    {
        /// <summary>
        /// A new career's balance: enough for a truck team and its first facility upgrade.
        /// </summary>
        private const int STARTING_MONEY = 5000;

        /// <summary>
        /// Hot seats are offered from teams of this rank until the player earns better ones.
        /// </summary>
        private const int STARTING_HOT_SEAT_RANK = 3;
        private const int MAX_HOT_SEAT_RANK = 5;

        /// <summary>
        /// Momentum comes after this many top-MOMENTUM_FINISH finishes in a row and goes with a
        /// finish worse than LOSE_MOMENTUM_FINISH (or none).
        /// </summary>
        private const int MOMENTUM_STREAK = 3;
        private const int MOMENTUM_FINISH = 10;
        private const int LOSE_MOMENTUM_FINISH = 20;

        /// <summary>
        /// Beating the practice goal pays this share (in percent) of the team's race pay.
        /// </summary>
        private const int PRACTICE_PAYOUT_PERCENT = 10;

        private class LeagueState
        {
            public ITeamDisplay joinedTeam;
            public PersonaId joinedTeamReplacedPersona;
            public ITeamDisplay recentSeasonTeam;
            public PersonaId recentSeasonReplacedPersona;
            public CarAppearanceId nextSeasonCar;
            public CarAppearanceId teamAppearance;
            public PlayerOwnedTeam playerOwnedTeam;
            public List<TeamId> teamPicks = new List<TeamId>();
            public TeamId specialInviteTeam;
            public IncentiveOffer incentiveOffer;
            public Incentive incentive;
            public List<SponsorId> sponsorsAvailable = new List<SponsorId>();
            public string sponsorName;
            public int leagueRank;
        }

        #region Save data
        private class TeamSaveable
        {
            public TeamId teamId;
            public bool isPlayerOwned;
            public PersonaId replacedPersona;
        }

        private class IncentiveSaveable
        {
            public IncentiveId id;
            public int races;
            public int racesCompleted;
            public int payout;
            public bool success;
            public bool complete;
            public List<int> goalRaces;
            public List<int> goalSuccesses;
            public List<bool[]> goalHistories;
        }

        private class OwnedTeamSaveable
        {
            public string teamName;
            public CustomTeamLogoId logoId;
            public SponsorId sponsorId;
            public string sponsorDisplayName;
        }

        private class LeagueSaveable
        {
            public TeamSaveable joinedTeam;
            public TeamSaveable recentSeasonTeam;
            public CarAppearanceId nextSeasonCar;
            public CarAppearanceId teamAppearance;
            public OwnedTeamSaveable playerOwnedTeam;
            public List<TeamId> teamPicks;
            public TeamId specialInviteTeam;
            public IncentiveSaveable easyOffer;
            public IncentiveSaveable mediumOffer;
            public IncentiveSaveable hardOffer;
            public IncentiveSaveable incentive;
            public List<SponsorId> sponsorsAvailable;
            public string sponsorName;
            public int leagueRank;
        }

        private class HotSeatSaveable
        {
            public HotSeatId id;
            public TeamId teamId;
            public PersonaId personaToReplace;
            public LeagueType league;
            public bool wasOfferDisplayed;
        }

        private class CareerPlayerStateSaveable
        {
            public object wallet;
            public int fans;
            public LeagueBundle<LeagueSaveable> leagues;
            public HotSeatSaveable hotSeat;
            public bool hotSeatActive;
            public int hotSeatRank;
            public List<TeamId> hotSeatExcludeTeams;
            public List<TeamId> unlockedHotSeatTeams;
            public LeagueType hotSeatLeague;
            public LeagueType introLeague;
            public string firstName;
            public string lastName;
            public bool hasMomentum;
            public int momentumStreak;
            public int practiceAwardMoney;
        }
        #endregion

        private Wallet m_wallet = new Wallet();
        private int m_fans;
        private LeagueBundle<LeagueState> m_leagues;

        private IHotSeat m_hot_seat;
        private bool m_hot_seat_active;
        private int m_hot_seat_rank = STARTING_HOT_SEAT_RANK;
        private List<TeamId> m_hot_seat_exclude_teams = new List<TeamId>();
        private List<TeamId> m_unlocked_hot_seat_teams = new List<TeamId>();
        private LeagueType m_hot_seat_league = LeagueType.MAX;
        private LeagueType m_intro_league = LeagueType.MAX;

        private string m_first_name = string.Empty;
        private string m_last_name = string.Empty;

        private bool m_has_momentum;
        private bool m_just_gained_momentum;
        private int m_momentum_streak;

        private int m_practice_award_money;
        private float m_recent_pos_up_time_delta;
        private float m_recent_pos_down_time_delta;

        /// <summary>
        /// Incentives completed by the last race, until ClearRecentlyCompletedGoals.
        /// </summary>
        private List<Incentive> m_recently_completed_incentives = new List<Incentive>();

        private SponsorManager m_sponsor_manager;

        /// <summary>
        /// Set by NotifyLoad and used up by LoadExtraData.
        /// </summary>
        private CareerPlayerStateSaveable m_pending_load;

        public CareerPlayerState()
        {
            m_leagues = new LeagueBundle<LeagueState>();
            m_leagues.SetForEachLeague((LeagueType l) => { return new LeagueState(); });
            m_wallet.AddMoney(STARTING_MONEY);
        }

        #region helpers
        private LeagueState get_league(LeagueType league)
        {
            return m_leagues.GetByLeague(league);
        }

        private static LeagueType get_current_league()
        {
            return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
        }

        private HotSeatDisplay make_hot_seat_display(IHotSeat hot_seat)
        {
            SponsorDisplay sponsor = m_sponsor_manager != null ? m_sponsor_manager.GetSponsorByTeam(hot_seat.team) : null;
            return new HotSeatDisplay(hot_seat, new TeamDisplay(hot_seat.team, sponsor));
        }

        /// <summary>
        /// The position (0-based) the goal of the given type asks for; the hardest such goal wins.
        /// -1 when the incentive has none.
        /// </summary>
        private static int get_goal_pos(Incentive incentive, GoalType goal_type)
        {
            if (incentive == null)
            {
                return -1;
            }

            int goal_pos = -1;
            for (int i = 0; i < incentive.goals.Count; ++i)
            {
                IncentiveGoal goal = incentive.goals[i];
                if (goal.goal != null && goal.goal.type == goal_type)
                {
                    int pos = goal.goal.position - 1;
                    goal_pos = goal_pos < 0 ? pos : DORNEMEXMath.iMin(goal_pos, pos);
                }
            }

            return goal_pos;
        }

        private void update_momentum(PlayerRaceResult player_result)
        {
            bool had_momentum = m_has_momentum;
            int finish = player_result.RecentFinishPlace;

            if (finish >= 0 && finish < MOMENTUM_FINISH)
            {
                ++m_momentum_streak;
                if (m_momentum_streak >= MOMENTUM_STREAK)
                {
                    m_has_momentum = true;
                }
            }
            else
            {
                m_momentum_streak = 0;
                if (finish < 0 || finish >= LOSE_MOMENTUM_FINISH)
                {
                    m_has_momentum = false;
                }
            }

            m_just_gained_momentum = m_has_momentum && !had_momentum;
        }

        /// <summary>
        /// The race time gaps to the cars just ahead of and behind the player; 0 where there is no
        /// such car.
        /// </summary>
        private void update_race_time_deltas(RaceResultsHandler race_results)
        {
            m_recent_pos_up_time_delta = 0f;
            m_recent_pos_down_time_delta = 0f;

            int place = race_results.GetPlayerResult().RecentFinishPlace;
            int count = race_results.GetResultCount();
            if (place < 0 || place >= count)
            {
                return;
            }

            float player_time = race_results.GetResult(place).race_time;
            if (place > 0)
            {
                m_recent_pos_up_time_delta = player_time - race_results.GetResult(place - 1).race_time;
            }
            if (place + 1 < count)
            {
                m_recent_pos_down_time_delta = race_results.GetResult(place + 1).race_time - player_time;
            }
        }

        private static IncentiveSaveable save_incentive(Incentive incentive)
        {
            if (incentive == null)
            {
                return null;
            }

            IncentiveSaveable saveable = new IncentiveSaveable();
            saveable.id = incentive.id;
            saveable.races = incentive.races;
            saveable.racesCompleted = incentive.racesCompleted;
            saveable.payout = incentive.payout;
            saveable.success = incentive.success;
            saveable.complete = incentive.complete;
            saveable.goalRaces = new List<int>();
            saveable.goalSuccesses = new List<int>();
            saveable.goalHistories = new List<bool[]>();
            for (int i = 0; i < incentive.goals.Count; ++i)
            {
                saveable.goalRaces.Add(incentive.goals[i].races);
                saveable.goalSuccesses.Add(incentive.goals[i].successes);
                saveable.goalHistories.Add((bool[])incentive.goals[i].performanceHistory.Clone());
            }

            return saveable;
        }

        /// <summary>
        /// The incentive made again from its data, with the saved progress put back.
        /// </summary>
        private static Incentive load_incentive(IncentiveSaveable saveable, IIncentiveList incentive_list)
        {
            if (saveable == null || !incentive_list.ContainsId(saveable.id))
            {
                return null;
            }

            Incentive incentive = new Incentive(incentive_list.GetById(saveable.id), saveable.races, saveable.payout);
            incentive.racesCompleted = saveable.racesCompleted;
            incentive.success = saveable.success;
            incentive.complete = saveable.complete;
            for (int i = 0; i < incentive.goals.Count && i < saveable.goalSuccesses.Count; ++i)
            {
                incentive.goals[i].races = saveable.goalRaces[i];
                incentive.goals[i].successes = saveable.goalSuccesses[i];
                incentive.goals[i].performanceHistory = (bool[])saveable.goalHistories[i].Clone();
            }

            return incentive;
        }

        private static TeamSaveable save_team(ITeamDisplay team, PersonaId replaced_persona)
        {
            if (team == null)
            {
                return null;
            }

            return new TeamSaveable { teamId = team.id, isPlayerOwned = team.isPlayerOwned, replacedPersona = replaced_persona };
        }

        /// <summary>
        /// A joined team's display as JoinTeam made it: the replaced driver out and the career
        /// driver in. A player-owned team is the league's owned team.
        /// </summary>
        private ITeamDisplay load_team(TeamSaveable saveable, LeagueState league_state, LeagueType league, TeamManager team_manager, SponsorManager sponsor_manager)
        {
            if (saveable == null)
            {
                return null;
            }

            if (saveable.isPlayerOwned)
            {
                return league_state.playerOwnedTeam;
            }

            ITeamInfo team_info = team_manager.FindTeamByIdAndLeague(saveable.teamId, league);
            if (team_info == null)
            {
                return null;
            }

            TeamDisplay team = new TeamDisplay(team_info, sponsor_manager.GetSponsorByTeam(team_info));
            add_career_driver_to_team(team, saveable.replacedPersona);
            return team;
        }

        private static void add_career_driver_to_team(TeamDisplay team, PersonaId replaced_persona)
        {
            if (replaced_persona != null)
            {
                int replaced_idx = team.members.FindIndex((IPersona p) => { return p.id == replaced_persona; });
                if (replaced_idx >= 0)
                {
                    team.members.RemoveAt(replaced_idx);
                }
            }

            if (!team.members.Exists((IPersona p) => { return p.id == PersonaId.CAREER_PERSONA_ID; }))
            {
                team.members.Add(InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetPersonaFromAnyLeagueByPersonaId(PersonaId.CAREER_PERSONA_ID));
            }
        }

        /// <summary>
        /// The driver JoinTeam took out of the team's list, found by comparing with the team data.
        /// </summary>
        private static PersonaId find_replaced_persona(TeamDisplay team)
        {
            ITeamList team_list = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueDataProvider(team.league).teamList;
            if (team_list == null || !team_list.ContainsId(team.id))
            {
                return null;
            }

            List<Persona> data_members = team_list.GetById(team.id).members;
            for (int i = 0; i < data_members.Count; ++i)
            {
                PersonaId member_id = data_members[i].id;
                if (!team.members.Exists((IPersona p) => { return p.id == member_id; }))
                {
                    return member_id;
                }
            }

            return null;
        }
        #endregion

        #region ICareerPlayerState
        /// <summary>
        /// The car for the next race: the hot seat's car when one is active, otherwise the car of
        /// the team in the current league.
        /// </summary>
        public CarAppearanceId GetNextEventAppearance()
        {
            HotSeatDisplay hot_seat = GetActiveHotSeat();
            if (hot_seat != null)
            {
                return hot_seat.carToDrive;
            }

            return GetPlayerTeamAppearance(get_current_league());
        }

        public Sprite GetPlayerPic()
        {
            IPersona persona = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetPersonaFromAnyLeagueByPersonaId(PersonaId.CAREER_PERSONA_ID);
            return PersonaAssetWarehouse.GetHeadshot(persona);
        }

        public bool PlayerIsInLeague(LeagueType league)
        {
            LeagueState league_state = get_league(league);
            return league_state != null && league_state.joinedTeam != null;
        }

        public bool PlayerIsInHotSeatLeague()
        {
            return m_hot_seat_league != LeagueType.MAX;
        }

        public LeagueType GetHotSeatLeague()
        {
            return m_hot_seat_league;
        }

        /// <summary>
        /// The star ranking of the player's ride in the league: the joined team's, or in the hot
        /// seat league the hot seat rank. 0 when the player does not race there.
        /// </summary>
        public int GetPlayerRank(LeagueType league)
        {
            if (PlayerIsInLeague(league))
            {
                return get_league(league).joinedTeam.ranking;
            }
            if (PlayerIsInHotSeatLeague() && m_hot_seat_league == league)
            {
                return m_hot_seat_rank;
            }

            return 0;
        }

        public int GetMoney()
        {
            return m_wallet.GetBalance();
        }

        public int GetLifetimeEarnings()
        {
            return m_wallet.GetTotalEarnings();
        }

        public int CalculateMoneySum(int value_a, int value_b)
        {
            return m_wallet.CalculateMoneySum(value_a, value_b);
        }

        /// <summary>
        /// Pays the practice bonus now; CancelPracticePayout takes it back when the race is not
        /// run after all.
        /// </summary>
        public void AwardPracticePayout()
        {
            m_practice_award_money = CalcPracticeAwardPayout();
            m_wallet.AddMoney(m_practice_award_money);
        }

        public void CancelPracticePayout()
        {
            m_wallet.RemoveMoney(m_practice_award_money);
            m_practice_award_money = 0;
        }

        /// <summary>
        /// A share of the race pay of the team in the current league; nothing without a team.
        /// </summary>
        public int CalcPracticeAwardPayout()
        {
            ITeamDisplay team = GetJoinedTeamByLeague(get_current_league());
            return team != null ? team.payout * PRACTICE_PAYOUT_PERCENT / 100 : 0;
        }

        public int GetPracticeAwardMoney()
        {
            return m_practice_award_money;
        }

        public int GetFans()
        {
            return m_fans;
        }

        public bool HasMomentum()
        {
            return m_has_momentum;
        }

        public bool JustGainedMomentum()
        {
            return m_just_gained_momentum;
        }

        /// <summary>
        /// The joined teams, hardest league first.
        /// </summary>
        public List<ITeamDisplay> GetJoinedTeams()
        {
            List<ITeamDisplay> teams = new List<ITeamDisplay>();
            m_leagues.DoForAllLeagues((LeagueState league_state) =>
            {
                if (league_state.joinedTeam != null)
                {
                    teams.Add(league_state.joinedTeam);
                }
            });

            return teams;
        }

        public ITeamDisplay GetJoinedTeamByLeague(LeagueType league_type)
        {
            LeagueState league_state = get_league(league_type);
            return league_state != null ? league_state.joinedTeam : null;
        }

        public ITeamDisplay GetJoinedTeamByLeagueInRecentSeason(LeagueType league_type)
        {
            LeagueState league_state = get_league(league_type);
            return league_state != null ? league_state.recentSeasonTeam : null;
        }

        public CarAppearanceId GetPlayerTeamAppearance(LeagueType league_type)
        {
            LeagueState league_state = get_league(league_type);
            return league_state != null ? league_state.teamAppearance : null;
        }

        public void SetPlayerTeamAppearance(LeagueType league_type, CarAppearanceId car_appearance_id)
        {
            LeagueState league_state = get_league(league_type);
            if (league_state != null)
            {
                league_state.teamAppearance = car_appearance_id;
            }
        }

        public IncentiveDisplay GetCurrentIncentive(LeagueType league)
        {
            Incentive incentive = GetIncentive(league);
            return incentive != null ? new IncentiveDisplay(incentive) : null;
        }

        /// <summary>
        /// Takes the offered incentive with the id as the league's incentive; the offer is used up.
        /// </summary>
        public void AcceptIncentiveContract(IncentiveId incentive_id, LeagueType league)
        {
            LeagueState league_state = get_league(league);
            IncentiveOffer offer = league_state.incentiveOffer;
            if (offer == null)
            {
                return;
            }

            Incentive[] choices = new Incentive[] { offer.easyIncentive, offer.mediumIncentive, offer.hardIncentive };
            for (int i = 0; i < choices.Length; ++i)
            {
                if (choices[i] != null && choices[i].id == incentive_id)
                {
                    league_state.incentive = choices[i];
                    league_state.incentiveOffer = null;
                    return;
                }
            }
        }

        /// <summary>
        /// The finish the player's ride asks for in the league, 0-based: the active hot seat's, or
        /// the incentive's finish goal. -1 for none.
        /// </summary>
        public int GetGoalPos(LeagueType league)
        {
            if (m_hot_seat_active && m_hot_seat != null && m_hot_seat.team.league == league)
            {
                return m_hot_seat.finishPosRequired - 1;
            }

            return get_goal_pos(GetIncentive(league), GoalType.GT_FINISH_POSITION);
        }

        /// <summary>
        /// The qualifying place the incentive asks for in the league, 0-based; -1 for none.
        /// </summary>
        public int GetPracticeQualifyGoalPos(LeagueType league)
        {
            return get_goal_pos(GetIncentive(league), GoalType.GT_QUALIFY_POSITION);
        }

        public HotSeatDisplay GetActiveHotSeat()
        {
            return (m_hot_seat_active && m_hot_seat != null) ? make_hot_seat_display(m_hot_seat) : null;
        }

        public float GetRecentPosUpRaceTimeDelta()
        {
            return m_recent_pos_up_time_delta;
        }

        public float GetRecentPosDownRaceTimeDelta()
        {
            return m_recent_pos_down_time_delta;
        }
        #endregion

        #region ICareerPlayerStateController
        /// <summary>
        /// A season that starts fresh (not from a save) begins without momentum.
        /// </summary>
        public void NotifyPrepareSeason()
        {
            m_has_momentum = false;
            m_just_gained_momentum = false;
            m_momentum_streak = 0;
            m_practice_award_money = 0;
        }

        /// <summary>
        /// Momentum and the time gaps follow the player's races; a simulated race (no results)
        /// changes neither.
        /// </summary>
        public void NotifyCommitRaceResults(RaceResultsHandler race_results, LeagueType league)
        {
            if (race_results == null || race_results.GetPlayerResult() == null)
            {
                return;
            }

            update_momentum(race_results.GetPlayerResult());
            update_race_time_deltas(race_results);
        }

        /// <summary>
        /// A new event starts: the last event's practice bonus and momentum news are spent.
        /// </summary>
        public void NotifyReadyToRace()
        {
            m_practice_award_money = 0;
            m_just_gained_momentum = false;
        }

        /// <summary>
        /// Next season's teams are chosen from here: the season's teams become the recent ones,
        /// and offers, incentives and hot seats of the season end.
        /// </summary>
        public void NotifyStartPostSeason()
        {
            m_leagues.DoForAllLeagues((LeagueState league_state) =>
            {
                league_state.recentSeasonTeam = league_state.joinedTeam;
                league_state.recentSeasonReplacedPersona = league_state.joinedTeamReplacedPersona;
                league_state.joinedTeam = null;
                league_state.joinedTeamReplacedPersona = null;
                league_state.incentive = null;
                league_state.incentiveOffer = null;
            });

            m_hot_seat = null;
            m_hot_seat_active = false;
        }

        /// <summary>
        /// The season's cars come from the post season's choices. Picks, invites and sponsor
        /// offers are used up. With no team anywhere, the season is a hot seat season in the
        /// intro league.
        /// </summary>
        public void NotifyStartNewSeason()
        {
            m_leagues.DoForAllLeagues((LeagueState league_state) =>
            {
                if (league_state.joinedTeam != null)
                {
                    league_state.teamAppearance = league_state.nextSeasonCar;
                }
                league_state.nextSeasonCar = null;
                league_state.teamPicks.Clear();
                league_state.specialInviteTeam = null;
                league_state.sponsorsAvailable.Clear();
            });

            bool has_team = GetJoinedTeams().Count > 0;
            m_hot_seat_league = has_team ? LeagueType.MAX : (LeagueManager.IsValidLeague(m_intro_league) ? m_intro_league : LeagueType.TRUCK);
            m_hot_seat = null;
            m_hot_seat_active = false;
            ResetHotSeatExcludeTeams();
        }

        public List<TeamId> GetHotSeatExcludeTeams()
        {
            return m_hot_seat_exclude_teams;
        }

        public void ResetHotSeatExcludeTeams()
        {
            m_hot_seat_exclude_teams = new List<TeamId>();
        }

        public void SetLeagueRank(int rank, LeagueType league)
        {
            get_league(league).leagueRank = rank;
        }

        public int GetLeagueRank(LeagueType league)
        {
            return get_league(league).leagueRank;
        }

        public void SetHotSeatRank(int rank)
        {
            m_hot_seat_rank = rank;
        }

        public int GetHotSeatRank()
        {
            return m_hot_seat_rank;
        }

        public IHotSeat GetHotSeat()
        {
            return m_hot_seat;
        }

        /// <summary>
        /// Ends the hot seat. Its team is not offered again this season; a success also opens the
        /// team to the player and brings hot seats from better teams.
        /// </summary>
        public void CompleteHotSeat(bool success, EventId event_id, int finish_pos)
        {
            if (m_hot_seat == null)
            {
                return;
            }

            TeamId team_id = m_hot_seat.team.id;
            if (!m_hot_seat_exclude_teams.Contains(team_id))
            {
                m_hot_seat_exclude_teams.Add(team_id);
            }

            if (success)
            {
                if (!m_unlocked_hot_seat_teams.Contains(team_id))
                {
                    m_unlocked_hot_seat_teams.Add(team_id);
                }
                m_hot_seat_rank = DORNEMEXMath.iMin(m_hot_seat_rank + 1, MAX_HOT_SEAT_RANK);
            }

            m_hot_seat = null;
            m_hot_seat_active = false;
        }

        public void ClearRecentlyCompletedGoals()
        {
            m_recently_completed_incentives.Clear();
        }

        /// <summary>
        /// The week's hot seat; it becomes active on its race day.
        /// </summary>
        public void SetScheduledHotSeat(IHotSeat hot_seat)
        {
            m_hot_seat = hot_seat;
            m_hot_seat_active = false;
        }

        public bool HasHotSeat()
        {
            return m_hot_seat != null;
        }

        public HotSeatDisplay GetScheduledHotSeat()
        {
            return m_hot_seat != null ? make_hot_seat_display(m_hot_seat) : null;
        }

        public void ActivateHotSeat()
        {
            m_hot_seat_active = (m_hot_seat != null);
        }

        /// <summary>
        /// The team is the league's team from here on (for next season when called in the post
        /// season). The career driver's seat is the one no longer in the team's list.
        /// </summary>
        public void JoinTeam(TeamDisplay team, CarAppearanceId next_season_car)
        {
            LeagueState league_state = get_league(team.league);
            league_state.joinedTeam = team;
            league_state.joinedTeamReplacedPersona = find_replaced_persona(team);
            league_state.nextSeasonCar = next_season_car;
        }

        public void LeaveTeam(TeamId team_id)
        {
            m_leagues.DoForAllLeagues((LeagueState league_state) =>
            {
                if (league_state.joinedTeam != null && league_state.joinedTeam.id == team_id)
                {
                    league_state.joinedTeam = null;
                    league_state.joinedTeamReplacedPersona = null;
                }
            });
        }

        /// <summary>
        /// A new, empty slot at the end of the league's picks.
        /// </summary>
        public void AddTeamPickSlot(LeagueType league)
        {
            get_league(league).teamPicks.Add(null);
        }

        /// <summary>
        /// The league's picks themselves (not a copy); an empty slot holds null.
        /// </summary>
        public List<TeamId> GetTeamPicks(LeagueType league)
        {
            return get_league(league).teamPicks;
        }

        public void SetTeamPick(LeagueType league, TeamId team_id, int slot_idx)
        {
            List<TeamId> picks = get_league(league).teamPicks;
            if (slot_idx >= 0 && slot_idx < picks.Count)
            {
                picks[slot_idx] = team_id;
            }
        }

        public void RemoveTeamPickSlot(LeagueType league, int slot_idx)
        {
            List<TeamId> picks = get_league(league).teamPicks;
            if (slot_idx >= 0 && slot_idx < picks.Count)
            {
                picks.RemoveAt(slot_idx);
            }
        }

        public TeamId GetSpecialInviteTeam(LeagueType league)
        {
            return get_league(league).specialInviteTeam;
        }

        public void SetSpecialInviteTeam(LeagueType league, TeamId team_id)
        {
            get_league(league).specialInviteTeam = team_id;
        }

        public void SetPlayerOwnedTeamForLeague(PlayerOwnedTeam team, LeagueType league)
        {
            get_league(league).playerOwnedTeam = team;
        }

        /// <summary>
        /// The league's owned team becomes the joined team.
        /// </summary>
        public void ActivatePlayerOwnedTeamForLeague(LeagueType league)
        {
            LeagueState league_state = get_league(league);
            if (league_state.playerOwnedTeam != null)
            {
                league_state.joinedTeam = league_state.playerOwnedTeam;
                league_state.joinedTeamReplacedPersona = null;
                league_state.nextSeasonCar = CarAppearanceId.CAREER_ID;
                league_state.teamAppearance = CarAppearanceId.CAREER_ID;
            }
        }

        /// <summary>
        /// The player no longer owns a team in the league; a season already raced with it stays
        /// on record.
        /// </summary>
        public void DeletePlayerOwnedTeamForLeague(LeagueType league)
        {
            get_league(league).playerOwnedTeam = null;
        }

        public PlayerOwnedTeam GetPlayerOwnedTeamForLeague(LeagueType league)
        {
            return get_league(league).playerOwnedTeam;
        }

        public void AddMoney(int money)
        {
            m_wallet.AddMoney(money);
        }

        public void RemoveMoney(int money)
        {
            m_wallet.RemoveMoney(money);
        }

        public void AddFans(int fans)
        {
            m_fans = DORNEMEXMath.iMax(m_fans + fans, 0);
        }

        public void SetIncentiveOffer(IncentiveOffer incentive_offer, LeagueType league)
        {
            get_league(league).incentiveOffer = incentive_offer;
        }

        public IncentiveOffer GetIncentiveOffer(LeagueType league)
        {
            LeagueState league_state = get_league(league);
            return league_state != null ? league_state.incentiveOffer : null;
        }

        public Incentive GetIncentive(LeagueType league)
        {
            LeagueState league_state = get_league(league);
            return league_state != null ? league_state.incentive : null;
        }

        /// <summary>
        /// A finished incentive leaves the league, so a new one can be offered; it is kept among
        /// the recently completed until ClearRecentlyCompletedGoals.
        /// </summary>
        public void CompleteIncentive(LeagueType league)
        {
            LeagueState league_state = get_league(league);
            if (league_state != null && league_state.incentive != null && league_state.incentive.complete)
            {
                m_recently_completed_incentives.Add(league_state.incentive);
                league_state.incentive = null;
            }
        }

        /// <summary>
        /// The teams the player opened by succeeding in their hot seats.
        /// </summary>
        public List<TeamId> GetUnlockedHotSeatTeamIds()
        {
            return new List<TeamId>(m_unlocked_hot_seat_teams);
        }

        /// <summary>
        /// True in a hot seat season, when the player races only the hot seats offered.
        /// </summary>
        public bool IsIntroSeason()
        {
            return PlayerIsInHotSeatLeague();
        }

        /// <summary>
        /// Rebuilds what the save holds by id: the owned teams (with the loaded facilities), the
        /// joined teams, the incentives and the hot seat.
        /// </summary>
        public bool LoadExtraData(CPS_ExtraDataParams p)
        {
            CareerPlayerStateSaveable saveable = (p.data as CareerPlayerStateSaveable) ?? m_pending_load;
            if (saveable == null)
            {
                return false;
            }

            m_sponsor_manager = p.sponsor_manager;

            bool loaded = true;
            m_leagues.DoForAllLeagues((LeagueState league_state, LeagueType league) =>
            {
                LeagueSaveable league_save = saveable.leagues.GetByLeague(league);
                if (league_save == null)
                {
                    return;
                }

                if (league_save.playerOwnedTeam != null)
                {
                    OwnedTeamSaveable owned = league_save.playerOwnedTeam;
                    ISponsorInfo sponsor_info = p.sponsor_manager.GetSponsor(league, owned.sponsorId);
                    SponsorDisplay sponsor = new SponsorDisplay(sponsor_info, p.sponsor_manager.GetLogo(owned.sponsorId));
                    sponsor.name = owned.sponsorDisplayName;
                    PlayerOwnedTeam team = new PlayerOwnedTeam(owned.teamName, owned.logoId, league, sponsor);
                    team.SetFacility(p.team_facility_bundle.GetByLeague(league));
                    league_state.playerOwnedTeam = team;
                }

                league_state.joinedTeam = load_team(league_save.joinedTeam, league_state, league, p.team_manager, p.sponsor_manager);
                league_state.joinedTeamReplacedPersona = league_save.joinedTeam != null ? league_save.joinedTeam.replacedPersona : null;
                league_state.recentSeasonTeam = load_team(league_save.recentSeasonTeam, league_state, league, p.team_manager, p.sponsor_manager);
                league_state.recentSeasonReplacedPersona = league_save.recentSeasonTeam != null ? league_save.recentSeasonTeam.replacedPersona : null;
                loaded &= (league_save.joinedTeam == null || league_state.joinedTeam != null);

                league_state.incentive = load_incentive(league_save.incentive, p.incentive_list);
                if (league_save.mediumOffer != null)
                {
                    league_state.incentiveOffer = new IncentiveOffer(
                        load_incentive(league_save.easyOffer, p.incentive_list),
                        load_incentive(league_save.mediumOffer, p.incentive_list),
                        load_incentive(league_save.hardOffer, p.incentive_list));
                }
            });

            if (saveable.hotSeat != null)
            {
                HotSeatSaveable hs = saveable.hotSeat;
                ITeamInfo team_info = p.team_manager.FindTeamByIdAndLeague(hs.teamId, hs.league);
                IPersona persona = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetPersonaFromAnyLeagueByPersonaId(hs.personaToReplace);
                if (team_info != null && persona != null)
                {
                    IHotSeat hot_seat = p.hot_seat_scheduler.MakeHotSeat(hs.id, team_info, persona, hs.league);
                    (hot_seat as DORNEMEX.HotSeatData.HotSeat).SetWasOfferDisplayed(hs.wasOfferDisplayed);
                    m_hot_seat = hot_seat;
                    m_hot_seat_active = saveable.hotSeatActive;
                }
                else
                {
                    loaded = false;
                }
            }

            m_pending_load = null;
            return loaded;
        }

        public CarAppearanceId GetNextSeasonCar(LeagueType league)
        {
            return get_league(league).nextSeasonCar;
        }

        public void SetSponsorName(LeagueType league, string sponsor_name)
        {
            get_league(league).sponsorName = sponsor_name;
        }

        /// <summary>
        /// The name the player gave the owned team's sponsor; without one, the name the owned
        /// team's sponsor has.
        /// </summary>
        public string GetSponsorName(LeagueType league)
        {
            LeagueState league_state = get_league(league);
            if (league_state.sponsorName != null)
            {
                return league_state.sponsorName;
            }

            return (league_state.playerOwnedTeam != null && league_state.playerOwnedTeam.sponsor != null) ? league_state.playerOwnedTeam.sponsor.name : null;
        }

        /// <summary>
        /// False when the sponsor was already on offer in the league.
        /// </summary>
        public bool AddSponsorAvailable(LeagueType league, SponsorDisplay sponsor)
        {
            List<SponsorId> sponsors = get_league(league).sponsorsAvailable;
            if (sponsors.Contains(sponsor.id))
            {
                return false;
            }

            sponsors.Add(sponsor.id);
            return true;
        }

        /// <summary>
        /// The league's sponsor offers themselves (not a copy).
        /// </summary>
        public List<SponsorId> GetSponsorsAvailable(LeagueType league)
        {
            return get_league(league).sponsorsAvailable;
        }

        public void SetCharacterFirstName(string first_name)
        {
            m_first_name = first_name;
        }

        public string GetCharacterFirstName()
        {
            return m_first_name;
        }

        public void SetCharacterLastName(string last_name)
        {
            m_last_name = last_name;
        }

        public string GetCharacterLastName()
        {
            return m_last_name;
        }

        public void SetIntroLeague(LeagueType league)
        {
            m_intro_league = league;
        }

        public LeagueType GetIntroLeague()
        {
            return m_intro_league;
        }
        #endregion

        #region Save
        public object GetSaveData()
        {
            CareerPlayerStateSaveable saveable = new CareerPlayerStateSaveable();
            saveable.wallet = m_wallet.GetSaveData();
            saveable.fans = m_fans;
            saveable.leagues = new LeagueBundle<LeagueSaveable>();
            m_leagues.DoForAllLeagues((LeagueState league_state, LeagueType league) =>
            {
                LeagueSaveable league_save = new LeagueSaveable();
                league_save.joinedTeam = save_team(league_state.joinedTeam, league_state.joinedTeamReplacedPersona);
                league_save.recentSeasonTeam = save_team(league_state.recentSeasonTeam, league_state.recentSeasonReplacedPersona);
                league_save.nextSeasonCar = league_state.nextSeasonCar;
                league_save.teamAppearance = league_state.teamAppearance;
                if (league_state.playerOwnedTeam != null)
                {
                    PlayerOwnedTeam owned = league_state.playerOwnedTeam;
                    league_save.playerOwnedTeam = new OwnedTeamSaveable
                    {
                        teamName = owned.teamName,
                        logoId = owned.GetTeamLogoId(),
                        sponsorId = owned.sponsor.id,
                        sponsorDisplayName = owned.sponsor.name
                    };
                }
                league_save.teamPicks = new List<TeamId>(league_state.teamPicks);
                league_save.specialInviteTeam = league_state.specialInviteTeam;
                if (league_state.incentiveOffer != null)
                {
                    league_save.easyOffer = save_incentive(league_state.incentiveOffer.easyIncentive);
                    league_save.mediumOffer = save_incentive(league_state.incentiveOffer.mediumIncentive);
                    league_save.hardOffer = save_incentive(league_state.incentiveOffer.hardIncentive);
                }
                league_save.incentive = save_incentive(league_state.incentive);
                league_save.sponsorsAvailable = new List<SponsorId>(league_state.sponsorsAvailable);
                league_save.sponsorName = league_state.sponsorName;
                league_save.leagueRank = league_state.leagueRank;
                saveable.leagues.SetByLeague(league, league_save);
            });

            if (m_hot_seat != null)
            {
                saveable.hotSeat = new HotSeatSaveable
                {
                    id = m_hot_seat.id,
                    teamId = m_hot_seat.team.id,
                    personaToReplace = m_hot_seat.personaToReplace.id,
                    league = m_hot_seat.team.league,
                    wasOfferDisplayed = m_hot_seat.wasOfferDisplayed
                };
            }
            saveable.hotSeatActive = m_hot_seat_active;
            saveable.hotSeatRank = m_hot_seat_rank;
            saveable.hotSeatExcludeTeams = new List<TeamId>(m_hot_seat_exclude_teams);
            saveable.unlockedHotSeatTeams = new List<TeamId>(m_unlocked_hot_seat_teams);
            saveable.hotSeatLeague = m_hot_seat_league;
            saveable.introLeague = m_intro_league;
            saveable.firstName = m_first_name;
            saveable.lastName = m_last_name;
            saveable.hasMomentum = m_has_momentum;
            saveable.momentumStreak = m_momentum_streak;
            saveable.practiceAwardMoney = m_practice_award_money;
            return saveable;
        }

        /// <summary>
        /// Restores the plain values; the teams, incentives and hot seat wait for LoadExtraData.
        /// Anything other than this state's own save data is refused.
        /// </summary>
        public bool NotifyLoad(object data)
        {
            CareerPlayerStateSaveable saveable = data as CareerPlayerStateSaveable;
            if (saveable == null || saveable.leagues == null || !m_wallet.NotifyLoad(saveable.wallet))
            {
                return false;
            }

            m_fans = saveable.fans;
            m_leagues.DoForAllLeagues((LeagueState league_state, LeagueType league) =>
            {
                LeagueSaveable league_save = saveable.leagues.GetByLeague(league);
                if (league_save == null)
                {
                    return;
                }

                league_state.nextSeasonCar = league_save.nextSeasonCar;
                league_state.teamAppearance = league_save.teamAppearance;
                league_state.teamPicks = league_save.teamPicks != null ? new List<TeamId>(league_save.teamPicks) : new List<TeamId>();
                league_state.specialInviteTeam = league_save.specialInviteTeam;
                league_state.sponsorsAvailable = league_save.sponsorsAvailable != null ? new List<SponsorId>(league_save.sponsorsAvailable) : new List<SponsorId>();
                league_state.sponsorName = league_save.sponsorName;
                league_state.leagueRank = league_save.leagueRank;
            });

            m_hot_seat_active = saveable.hotSeatActive;
            m_hot_seat_rank = saveable.hotSeatRank;
            m_hot_seat_exclude_teams = saveable.hotSeatExcludeTeams != null ? new List<TeamId>(saveable.hotSeatExcludeTeams) : new List<TeamId>();
            m_unlocked_hot_seat_teams = saveable.unlockedHotSeatTeams != null ? new List<TeamId>(saveable.unlockedHotSeatTeams) : new List<TeamId>();
            m_hot_seat_league = saveable.hotSeatLeague;
            m_intro_league = saveable.introLeague;
            m_first_name = saveable.firstName;
            m_last_name = saveable.lastName;
            m_has_momentum = saveable.hasMomentum;
            m_just_gained_momentum = false;
            m_momentum_streak = saveable.momentumStreak;
            m_practice_award_money = saveable.practiceAwardMoney;
            m_pending_load = saveable;
            return true;
        }
        #endregion
    }
}
