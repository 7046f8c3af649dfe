using System;
using System.Collections.Generic;
using DORNEMEX.Game;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// The running state of one season: who takes part, the results of every event raced so far,
    /// and the standings worked out from them.
    ///
    /// Events run in schedule order; submitting a race's results completes the current event and
    /// moves on to the next, so the current event index is the number of events raced. The
    /// standings are recomputed from the results: each event gives its finishers the schedule
    /// points for their place plus their stage points. A season with a chase ends in playoff
    /// brackets: when a playoff bracket starts, the drivers that go through (race winners of the
    /// bracket before first, then the most points) have their points reset to the round's base
    /// ((round + 2) * CHASE_ROUND_POINTS) plus their playoff points; in the final bracket the
    /// playoff points no longer count. Those still in the playoffs stand ahead of those knocked
    /// out, and at the season's end the first of the final bracket is the champion.
    /// </summary>
    public class SeasonProgress : ISeasonProgress, IStandingsResultsHandler
    {
        /// <summary>
        /// A playoff round r (0 for the first playoff bracket) starts from (r + 2) times this.
        /// </summary>
        public const int CHASE_ROUND_POINTS = 1000;
        public const int PLAYOFF_POINTS_PER_WIN = 5;
        public const int PLAYOFF_POINTS_PER_STAGE_WIN = 1;

        /// <summary>
        /// Playoff points for the first ten in points when the regular season ends.
        /// </summary>
        private static readonly int[] REGULAR_SEASON_PLAYOFF_BONUS = { 15, 10, 8, 7, 6, 5, 4, 3, 2, 1 };

        /// <summary>
        /// One participant's result in one race. The last argument is the elimination stage (see
        /// ISPParticipantRaceResults.eliminationStage).
        /// </summary>
        public class SPParticipantRaceResults : ISPParticipantRaceResults
        {
            private ParticipantId m_participant_id;
            private PersonaId m_persona_id;
            private int m_stage_points;
            private int m_stages_won;
            private int m_laps_led;
            private int m_laps_completed;
            private int m_finish_pos;
            private int m_start_pos;
            private float m_fastest_lap;
            private int m_speed_rating;
            private int m_elimination_stage;

            public SPParticipantRaceResults(ParticipantId participant_id, PersonaId persona_id, int stage_points, int stages_won, int laps_led, int laps_completed, int finish_pos, int start_pos, float fastest_lap, int speed_rating, int elimination_stage)
            {
                m_participant_id = participant_id;
                m_persona_id = persona_id;
                m_stage_points = stage_points;
                m_stages_won = stages_won;
                m_laps_led = laps_led;
                m_laps_completed = laps_completed;
                m_finish_pos = finish_pos;
                m_start_pos = start_pos;
                m_fastest_lap = fastest_lap;
                m_speed_rating = speed_rating;
                m_elimination_stage = elimination_stage;
            }

            public ParticipantId participantId { get { return m_participant_id; } }
            public PersonaId personaId { get { return m_persona_id; } }
            public int stagePoints { get { return m_stage_points; } }
            public int stagesWon { get { return m_stages_won; } }
            public int lapsLed { get { return m_laps_led; } }
            public int lapsCompleted { get { return m_laps_completed; } }
            public int finishPos { get { return m_finish_pos; } }
            public int startPos { get { return m_start_pos; } }
            public float fastestLap { get { return m_fastest_lap; } }
            public int speedRating { get { return m_speed_rating; } }
            public int eliminationStage { get { return m_elimination_stage; } }
        }

        private class Participant : ISPParticipantSeasonInfo
        {
            private ParticipantId m_participant_id;
            private PersonaId m_persona_id;

            public Participant(ParticipantId participant_id, PersonaId persona_id)
            {
                m_participant_id = participant_id;
                m_persona_id = persona_id;
            }

            public ParticipantId participantId { get { return m_participant_id; } }
            public PersonaId personaId { get { return m_persona_id; } }
        }

        private class StandingsEntry : ISPParticipantStandingsInfo
        {
            public ParticipantId participantId { get; set; }
            public PersonaId personaId { get; set; }
            public int championshipPoints { get; set; }
            public int pointsPos { get; set; }
            public int bracketPos { get; set; }
            public int winTotal { get; set; }
            public int winsInCurrentBracket { get; set; }
            public int playoffPoints { get; set; }
            public int unappliedPlayoffPoints { get; set; }
            public bool playoffPointEligible { get; set; }
            public int plusMinus { get; set; }
            public bool advancing { get; set; }

            /// <summary>
            /// Playoff brackets entered; 0 for those never in the playoffs.
            /// </summary>
            public int playoffRounds;

            /// <summary>
            /// Finish in the last event raced (-1 for none), the last tie-break.
            /// </summary>
            public int lastFinishPos = -1;

            /// <summary>
            /// Index in the participant list.
            /// </summary>
            public int order;
        }

        private class Standings
        {
            /// <summary>
            /// In participant order.
            /// </summary>
            public StandingsEntry[] entries;
            public StandingsEntry[] byPoints;
            public StandingsEntry[] byBracket;

            /// <summary>
            /// Members of the current playoff bracket; null before the playoffs.
            /// </summary>
            public List<StandingsEntry> chaseMembers;
            public int eliminationCount;
        }

        private ISeasonInfo m_season_info;
        private IPersonaList m_persona_list;
        private List<Participant> m_participants;
        private ParticipantId m_player_participant_id;
        private CarAppearanceId m_player_car_appearance_id;

        /// <summary>
        /// One entry per event raced, in schedule order.
        /// </summary>
        private List<ISPParticipantRaceResults[]> m_event_results = new List<ISPParticipantRaceResults[]>();

        /// <summary>
        /// Set by SubmitRaceResults, cleared by CommitRaceResults: the last event's results can
        /// still be taken back.
        /// </summary>
        private bool m_has_uncommitted_results;

        /// <summary>
        /// Worked out on first use after any change; null when out of date.
        /// </summary>
        private Standings m_standings;

        /// <summary>
        /// Every persona of persona_list enters the season, up to the league's field size, under a
        /// participant id named after the persona. player_persona_id is the persona the player
        /// drives as; a null car means the normal career car.
        /// </summary>
        public SeasonProgress(ISeasonInfo season_info, IPersonaList persona_list, PersonaId player_persona_id, CarAppearanceId player_car_appearance_id)
        {
            m_season_info = season_info;
            m_persona_list = persona_list;
            m_player_participant_id = make_participant_id(player_persona_id);
            m_player_car_appearance_id = player_car_appearance_id ?? CarAppearanceId.CAREER_ID;

            int cap = DORNEMEXOptionsHub.GetMaxRacingCars(season_info.leagueType, false);
            m_participants = new List<Participant>();
            for (int i = 0; i < persona_list.Count && m_participants.Count < cap; ++i)
            {
                PersonaId persona_id = persona_list[i].id;
                m_participants.Add(new Participant(make_participant_id(persona_id), persona_id));
            }
        }

        private static ParticipantId make_participant_id(PersonaId persona_id)
        {
            return new ParticipantId(persona_id.value);
        }

        /// <summary>
        /// Points for a finish position (0 is the winner): 40 for a win, 35 for second, then one
        /// less per place down to 1 point from 36th on. No place, no points.
        /// </summary>
        public static int GetSchedulePointsForPosition(int position)
        {
            if (position < 0)
            {
                return 0;
            }

            if (position == 0)
            {
                return 40;
            }

            return DORNEMEXMath.iMax(36 - position, 1);
        }

        #region ISeasonProgress
        public ISeasonInfo GetSeasonInfo()
        {
            return m_season_info;
        }

        public int GetCurrentEventIdx()
        {
            return m_event_results.Count;
        }

        public bool IsSeasonFinished()
        {
            return m_event_results.Count >= m_season_info.seasonEventList.Count;
        }

        public ParticipantId GetPlayerParticipantId()
        {
            return m_player_participant_id;
        }

        public CarAppearanceId GetPlayerCarAppearanceId()
        {
            return m_player_car_appearance_id;
        }

        public void SetPlayerCarAppearanceId(CarAppearanceId car_appearance_id)
        {
            m_player_car_appearance_id = car_appearance_id;
        }

        /// <summary>
        /// Null for a participant not in the season.
        /// </summary>
        public ISPParticipantSeasonInfo GetParticipantSeasonInfo(ParticipantId participant_id)
        {
            return m_participants.Find((Participant p) => { return p.participantId == participant_id; });
        }

        public ISPParticipantSeasonInfo[] GetAllParticipantSeasonInfo()
        {
            return m_participants.ToArray();
        }

        /// <summary>
        /// The player enters as a player car in the player's car. When that car belongs to another
        /// driver of the season, the player races in that driver's seat and the driver sits out.
        /// Participants whose persona is no longer in the persona list are left out.
        /// </summary>
        public List<CarEntry> MakeParticipantList()
        {
            PersonaId seat_owner = CarAppearanceManager.GetPersonaForCarAppearance(m_player_car_appearance_id);

            List<CarEntry> cars = new List<CarEntry>();
            for (int i = 0; i < m_participants.Count; ++i)
            {
                Participant p = m_participants[i];
                if (!m_persona_list.ContainsId(p.personaId))
                {
                    continue;
                }

                IPersona persona = m_persona_list.GetById(p.personaId);
                if (p.participantId == m_player_participant_id)
                {
                    cars.Add(new PlayerCarEntry(persona, new CarPassport(p.personaId, p.participantId, m_player_car_appearance_id), 0));
                }
                else if (p.personaId != seat_owner)
                {
                    CarAppearanceId appearance_id = CarAppearanceManager.GetDefaultCarAppearanceForPersona(p.personaId);
                    cars.Add(new CarEntry(persona, new CarPassport(p.personaId, p.participantId, appearance_id)));
                }
            }

            return cars;
        }
        #endregion

        #region IStandingsResultsHandler
        /// <summary>
        /// Completes the current event with these results. Once the season is finished there is
        /// no event left to take them.
        /// </summary>
        public void SubmitRaceResults(ISPParticipantRaceResults[] race)
        {
            if (IsSeasonFinished())
            {
                UnityEngine.Debug.LogWarning("SeasonProgress: results submitted after the season finished");
                return;
            }

            m_event_results.Add((ISPParticipantRaceResults[])race.Clone());
            m_has_uncommitted_results = true;
            m_standings = null;
        }

        /// <summary>
        /// True when the last event raced is e and its results have not been committed yet.
        /// </summary>
        public bool HasRecentRaceResultsToRemove(IEventInfo e)
        {
            if (!m_has_uncommitted_results || m_event_results.Count == 0)
            {
                return false;
            }

            IEventInfo last = m_season_info.seasonEventList[m_event_results.Count - 1].eventInfo;
            return last.id == e.id;
        }

        /// <summary>
        /// Takes back the last submitted results, so the event becomes the current one again.
        /// </summary>
        public void RemoveLastSubmittedRaceResults(IEventInfo e)
        {
            if (!HasRecentRaceResultsToRemove(e))
            {
                return;
            }

            m_event_results.RemoveAt(m_event_results.Count - 1);
            m_has_uncommitted_results = false;
            m_standings = null;
        }

        /// <summary>
        /// The submitted results stand from now on. The handler (null for a simulated race) holds
        /// the player's own result, which the season does not keep.
        /// </summary>
        public void CommitRaceResults(RaceResultsHandler race_results_handler)
        {
            m_has_uncommitted_results = false;
        }
        #endregion

        #region Results and standings
        /// <summary>
        /// The results of a raced event in finish order, those without a place last; empty for an
        /// event not raced.
        /// </summary>
        public ISPParticipantRaceResults[] GetEventResults(int event_idx)
        {
            if (event_idx < 0 || event_idx >= m_event_results.Count)
            {
                return new ISPParticipantRaceResults[0];
            }

            List<ISPParticipantRaceResults> results = new List<ISPParticipantRaceResults>(m_event_results[event_idx]);
            results.Sort((ISPParticipantRaceResults a, ISPParticipantRaceResults b) =>
            {
                int pa = a.finishPos < 0 ? int.MaxValue : a.finishPos;
                int pb = b.finishPos < 0 ? int.MaxValue : b.finishPos;
                return pa.CompareTo(pb);
            });
            return results.ToArray();
        }

        /// <summary>
        /// The participant's result in a raced event, or null.
        /// </summary>
        public ISPParticipantRaceResults GetParticipantEventResult(int event_idx, ParticipantId participant_id)
        {
            if (event_idx < 0 || event_idx >= m_event_results.Count)
            {
                return null;
            }

            return Array.Find(m_event_results[event_idx], (ISPParticipantRaceResults r) => { return r.participantId == participant_id; });
        }

        /// <summary>
        /// Null for a participant not in the season.
        /// </summary>
        public ISPParticipantStandingsInfo GetParticipantStandingsInfo(ParticipantId participant_id)
        {
            return Array.Find(get_standings().entries, (StandingsEntry e) => { return e.participantId == participant_id; });
        }

        public ISPParticipantStandingsInfo[] GetPointsSortedStandings()
        {
            return get_standings().byPoints;
        }

        /// <summary>
        /// Sorted by bracket position: in the playoffs, those still in them first.
        /// </summary>
        public ISPParticipantStandingsInfo[] GetBracketSortedStandings()
        {
            return get_standings().byBracket;
        }

        /// <summary>
        /// True once the playoffs have started.
        /// </summary>
        public bool IsChaseActive()
        {
            return get_standings().chaseMembers != null;
        }

        /// <summary>
        /// The drivers racing for the title in the current bracket: the playoff members once the
        /// playoffs have started, otherwise the whole field.
        /// </summary>
        public int GetCurrentBracketParticipantCount()
        {
            Standings s = get_standings();
            return s.chaseMembers != null ? s.chaseMembers.Count : s.entries.Length;
        }

        /// <summary>
        /// How many of the current playoff bracket will not go through to the next one; 0 outside
        /// the playoffs and in the final bracket.
        /// </summary>
        public int GetEliminationCount()
        {
            return get_standings().eliminationCount;
        }

        /// <summary>
        /// The bracket of the current event, or of the last event once the season is finished;
        /// -1 for a season without events.
        /// </summary>
        public int GetCurrentBracketIdx()
        {
            List<SeasonEvent> events = m_season_info.seasonEventList;
            if (events.Count == 0)
            {
                return -1;
            }

            int idx = IsSeasonFinished() ? events.Count - 1 : m_event_results.Count;
            return events[idx].seasonBracketIdx;
        }

        /// <summary>
        /// True when at least one event has been raced and the current event is the first of a
        /// new bracket.
        /// </summary>
        public bool HasJustEnteredBracket()
        {
            List<SeasonEvent> events = m_season_info.seasonEventList;
            int idx = m_event_results.Count;
            return idx > 0 && idx < events.Count && events[idx].seasonBracketIdx != events[idx - 1].seasonBracketIdx;
        }

        /// <summary>
        /// True for a bracket that is part of this season's playoffs.
        /// </summary>
        public bool IsPlayoffBracket(int bracket_idx)
        {
            return season_has_chase() && is_chase_bracket(bracket_idx);
        }

        /// <summary>
        /// The persona list the season's participants come from.
        /// </summary>
        public IPersona FindPersona(PersonaId persona_id)
        {
            return m_persona_list.ContainsId(persona_id) ? m_persona_list.GetById(persona_id) : null;
        }

        /// <summary>
        /// The car the participant races in: the player's car for the player, otherwise the
        /// persona's own car.
        /// </summary>
        public CarAppearanceId GetParticipantCarAppearanceId(ISPParticipantSeasonInfo participant)
        {
            if (participant.participantId == m_player_participant_id)
            {
                return m_player_car_appearance_id;
            }

            return CarAppearanceManager.GetDefaultCarAppearanceForPersona(participant.personaId);
        }

        /// <summary>
        /// The player's totals for the events raced so far this season.
        /// </summary>
        public HistoricSeasonData.ParticipantRecord CalcPlayerSeasonStats()
        {
            ISPParticipantStandingsInfo standing = GetParticipantStandingsInfo(m_player_participant_id);
            return calc_participant_record(m_player_participant_id, standing != null ? standing.bracketPos : -1);
        }

        /// <summary>
        /// Every participant's totals and final standing, for the record of past seasons.
        /// </summary>
        public HistoricSeasonData GetCurrentSeasonHistoricData()
        {
            HistoricSeasonData data = new HistoricSeasonData();
            StandingsEntry[] entries = get_standings().entries;
            for (int i = 0; i < entries.Length; ++i)
            {
                data.participants.Add(calc_participant_record(entries[i].participantId, entries[i].bracketPos));
            }

            return data;
        }

        private HistoricSeasonData.ParticipantRecord calc_participant_record(ParticipantId participant_id, int bracket_pos)
        {
            HistoricSeasonData.ParticipantRecord record = new HistoricSeasonData.ParticipantRecord();
            record.participantId = participant_id;
            record.bracketPos = bracket_pos;

            for (int e = 0; e < m_event_results.Count; ++e)
            {
                ISPParticipantRaceResults r = GetParticipantEventResult(e, participant_id);
                if (r == null || r.finishPos < 0)
                {
                    continue;
                }

                record.races += 1;
                record.wins += r.finishPos == 0 ? 1 : 0;
                record.top5s += r.finishPos < 5 ? 1 : 0;
                record.top10s += r.finishPos < 10 ? 1 : 0;
                record.top20s += r.finishPos < 20 ? 1 : 0;
                record.poleQualifies += r.startPos == 0 ? 1 : 0;
                record.lapsCompleted += r.lapsCompleted;
                record.lapsLed += r.lapsLed;
            }

            return record;
        }

        private bool season_has_chase()
        {
            return m_season_info.hasChase && m_season_info.FindFirstPlayoffBracketIdx() >= 0;
        }

        private bool is_chase_bracket(int bracket_idx)
        {
            List<ISeasonBracket> brackets = m_season_info.seasonBracketList;
            return bracket_idx >= 0 && bracket_idx < brackets.Count && brackets[bracket_idx].isChase;
        }

        /// <summary>
        /// The first playoff bracket after the given one, or -1.
        /// </summary>
        private int find_next_chase_bracket(int bracket_idx)
        {
            List<ISeasonBracket> brackets = m_season_info.seasonBracketList;
            for (int i = bracket_idx + 1; i < brackets.Count; ++i)
            {
                if (brackets[i].isChase)
                {
                    return i;
                }
            }

            return -1;
        }

        private Standings get_standings()
        {
            if (m_standings == null)
            {
                m_standings = compute_standings();
            }

            return m_standings;
        }

        /// <summary>
        /// Most points first; then most wins, then the better finish in the last event, then
        /// participant order.
        /// </summary>
        private static int compare_points(StandingsEntry a, StandingsEntry b)
        {
            if (a.championshipPoints != b.championshipPoints)
            {
                return b.championshipPoints - a.championshipPoints;
            }

            if (a.winTotal != b.winTotal)
            {
                return b.winTotal - a.winTotal;
            }

            int fa = a.lastFinishPos < 0 ? int.MaxValue : a.lastFinishPos;
            int fb = b.lastFinishPos < 0 ? int.MaxValue : b.lastFinishPos;
            if (fa != fb)
            {
                return fa.CompareTo(fb);
            }

            return a.order - b.order;
        }

        /// <summary>
        /// Deeper in the playoffs first, then by points.
        /// </summary>
        private static int compare_bracket(StandingsEntry a, StandingsEntry b)
        {
            if (a.playoffRounds != b.playoffRounds)
            {
                return b.playoffRounds - a.playoffRounds;
            }

            return compare_points(a, b);
        }

        /// <summary>
        /// Who goes through from candidates to a bracket of count drivers: race winners first
        /// (wins of the season when by_bracket_wins is false, of the current bracket otherwise),
        /// then the most points. A count of 0 or more than the candidates takes them all.
        /// </summary>
        private static List<StandingsEntry> select_advancing(List<StandingsEntry> candidates, int count, bool by_bracket_wins)
        {
            List<StandingsEntry> sorted = new List<StandingsEntry>(candidates);
            sorted.Sort((StandingsEntry a, StandingsEntry b) =>
            {
                bool wa = (by_bracket_wins ? a.winsInCurrentBracket : a.winTotal) > 0;
                bool wb = (by_bracket_wins ? b.winsInCurrentBracket : b.winTotal) > 0;
                if (wa != wb)
                {
                    return wa ? -1 : 1;
                }

                return compare_points(a, b);
            });

            if (count > 0 && count < sorted.Count)
            {
                sorted.RemoveRange(count, sorted.Count - count);
            }

            return sorted;
        }

        private Standings compute_standings()
        {
            Standings s = new Standings();
            s.entries = new StandingsEntry[m_participants.Count];
            for (int i = 0; i < m_participants.Count; ++i)
            {
                s.entries[i] = new StandingsEntry { participantId = m_participants[i].participantId, personaId = m_participants[i].personaId, order = i };
            }

            List<SeasonEvent> events = m_season_info.seasonEventList;
            bool has_chase = season_has_chase();
            int completed = m_event_results.Count;
            int current_bracket = -1;
            int rounds = 0;

            // The bracket of the next event to run is entered as soon as the one before it is
            // complete, so the playoffs show from the end of the regular season on.
            for (int e = 0; e < events.Count && e <= completed; ++e)
            {
                int bracket_idx = events[e].seasonBracketIdx;
                if (bracket_idx != current_bracket)
                {
                    current_bracket = bracket_idx;
                    if (has_chase && is_chase_bracket(bracket_idx))
                    {
                        s.chaseMembers = enter_playoff_bracket(s, bracket_idx, rounds);
                        rounds++;
                    }

                    for (int i = 0; i < s.entries.Length; ++i)
                    {
                        s.entries[i].winsInCurrentBracket = 0;
                    }
                }

                if (e < completed)
                {
                    apply_event(s, m_event_results[e]);
                }
            }

            finish_standings(s, current_bracket, has_chase);
            return s;
        }

        private List<StandingsEntry> enter_playoff_bracket(Standings s, int bracket_idx, int round)
        {
            List<StandingsEntry> candidates;
            bool by_bracket_wins;
            if (s.chaseMembers == null)
            {
                award_regular_season_bonus(s);
                candidates = new List<StandingsEntry>(s.entries);
                by_bracket_wins = false;
            }
            else
            {
                candidates = s.chaseMembers;
                by_bracket_wins = true;
            }

            List<StandingsEntry> members = select_advancing(candidates, m_season_info.seasonBracketList[bracket_idx].numParticipants, by_bracket_wins);

            // The final bracket starts everyone level, unless it is also the first playoff bracket.
            bool is_final = round > 0 && bracket_idx == m_season_info.FindLastPlayoffBracketIdx();
            int base_points = (round + 2) * CHASE_ROUND_POINTS;
            for (int i = 0; i < members.Count; ++i)
            {
                StandingsEntry m = members[i];
                m.playoffRounds = round + 1;
                m.championshipPoints = base_points + (is_final ? 0 : m.playoffPoints);
                m.unappliedPlayoffPoints = 0;
            }

            return members;
        }

        private static void award_regular_season_bonus(Standings s)
        {
            List<StandingsEntry> by_points = new List<StandingsEntry>(s.entries);
            by_points.Sort(compare_points);
            for (int i = 0; i < by_points.Count && i < REGULAR_SEASON_PLAYOFF_BONUS.Length; ++i)
            {
                by_points[i].playoffPoints += REGULAR_SEASON_PLAYOFF_BONUS[i];
                by_points[i].unappliedPlayoffPoints += REGULAR_SEASON_PLAYOFF_BONUS[i];
            }
        }

        private static void apply_event(Standings s, ISPParticipantRaceResults[] results)
        {
            for (int i = 0; i < results.Length; ++i)
            {
                ISPParticipantRaceResults r = results[i];
                StandingsEntry entry = Array.Find(s.entries, (StandingsEntry e) => { return e.participantId == r.participantId; });
                if (entry == null || r.finishPos < 0)
                {
                    continue;
                }

                bool win = r.finishPos == 0;
                entry.championshipPoints += GetSchedulePointsForPosition(r.finishPos) + r.stagePoints;
                if (win)
                {
                    entry.winTotal += 1;
                    entry.winsInCurrentBracket += 1;
                }

                int playoff_points = (win ? PLAYOFF_POINTS_PER_WIN : 0) + r.stagesWon * PLAYOFF_POINTS_PER_STAGE_WIN;
                entry.playoffPoints += playoff_points;
                entry.unappliedPlayoffPoints += playoff_points;
                entry.lastFinishPos = r.finishPos;
            }
        }

        private void finish_standings(Standings s, int current_bracket, bool has_chase)
        {
            List<StandingsEntry> by_points = new List<StandingsEntry>(s.entries);
            by_points.Sort(compare_points);
            s.byPoints = by_points.ToArray();
            for (int i = 0; i < s.byPoints.Length; ++i)
            {
                s.byPoints[i].pointsPos = i;
            }

            if (s.chaseMembers != null)
            {
                List<StandingsEntry> by_bracket = new List<StandingsEntry>(s.entries);
                by_bracket.Sort(compare_bracket);
                s.byBracket = by_bracket.ToArray();
            }
            else
            {
                s.byBracket = s.byPoints;
            }

            for (int i = 0; i < s.byBracket.Length; ++i)
            {
                s.byBracket[i].bracketPos = i;
                s.byBracket[i].playoffPointEligible = has_chase && (s.chaseMembers == null || s.chaseMembers.Contains(s.byBracket[i]));
            }

            // Who would go through if the current bracket ended now: to the first playoff bracket
            // during the regular season, to the next bracket during the playoffs.
            List<StandingsEntry> pool = null;
            int next_count = 0;
            bool by_bracket_wins = false;
            if (has_chase && s.chaseMembers == null)
            {
                pool = new List<StandingsEntry>(s.entries);
                next_count = m_season_info.seasonBracketList[m_season_info.FindFirstPlayoffBracketIdx()].numParticipants;
            }
            else if (s.chaseMembers != null)
            {
                int next_bracket = find_next_chase_bracket(current_bracket);
                if (next_bracket >= 0)
                {
                    pool = s.chaseMembers;
                    next_count = m_season_info.seasonBracketList[next_bracket].numParticipants;
                    by_bracket_wins = true;
                    s.eliminationCount = DORNEMEXMath.iMax(s.chaseMembers.Count - next_count, 0);
                }
            }

            if (pool != null)
            {
                mark_advancing(pool, select_advancing(pool, next_count, by_bracket_wins), by_bracket_wins);
            }
        }

        /// <summary>
        /// Sets advancing, and plusMinus against the cut line: those going through count from the
        /// best placed driver that would not, the others from the last that would go through on
        /// points (race winners are in whatever their points).
        /// </summary>
        private static void mark_advancing(List<StandingsEntry> pool, List<StandingsEntry> advancing, bool by_bracket_wins)
        {
            int last_in = int.MaxValue;
            int last_in_on_points = int.MaxValue;
            for (int i = 0; i < advancing.Count; ++i)
            {
                StandingsEntry e = advancing[i];
                e.advancing = true;
                last_in = Math.Min(last_in, e.championshipPoints);
                if ((by_bracket_wins ? e.winsInCurrentBracket : e.winTotal) == 0)
                {
                    last_in_on_points = Math.Min(last_in_on_points, e.championshipPoints);
                }
            }

            if (last_in_on_points != int.MaxValue)
            {
                last_in = last_in_on_points;
            }

            int first_out = int.MinValue;
            for (int i = 0; i < pool.Count; ++i)
            {
                if (!pool[i].advancing)
                {
                    first_out = Math.Max(first_out, pool[i].championshipPoints);
                }
            }

            for (int i = 0; i < pool.Count; ++i)
            {
                StandingsEntry e = pool[i];
                if (e.advancing)
                {
                    e.plusMinus = first_out != int.MinValue ? e.championshipPoints - first_out : 0;
                }
                else
                {
                    e.plusMinus = last_in != int.MaxValue ? e.championshipPoints - last_in : 0;
                }
            }
        }
        #endregion

        #region Save data
        [Serializable]
        private class SeasonProgressSaveable
        {
            public SeasonId seasonId;
            public ParticipantId playerParticipantId;
            public CarAppearanceId playerCarAppearanceId;
            public List<ParticipantSaveData> participants;
            public List<EventResultsSaveData> eventResults;
            public bool hasUncommittedResults;
        }

        [Serializable]
        private class ParticipantSaveData
        {
            public ParticipantId participantId;
            public PersonaId personaId;
        }

        [Serializable]
        private class EventResultsSaveData
        {
            public List<RaceResultSaveData> results;
        }

        [Serializable]
        private class RaceResultSaveData
        {
            public ParticipantId participantId;
            public PersonaId personaId;
            public int stagePoints;
            public int stagesWon;
            public int lapsLed;
            public int lapsCompleted;
            public int finishPos;
            public int startPos;
            public float fastestLap;
            public int speedRating;
            public int eliminationStage;
        }

        public object GetSaveData()
        {
            SeasonProgressSaveable save = new SeasonProgressSaveable();
            save.seasonId = m_season_info.id;
            save.playerParticipantId = m_player_participant_id;
            save.playerCarAppearanceId = m_player_car_appearance_id;
            save.hasUncommittedResults = m_has_uncommitted_results;

            save.participants = new List<ParticipantSaveData>();
            for (int i = 0; i < m_participants.Count; ++i)
            {
                save.participants.Add(new ParticipantSaveData { participantId = m_participants[i].participantId, personaId = m_participants[i].personaId });
            }

            save.eventResults = new List<EventResultsSaveData>();
            for (int e = 0; e < m_event_results.Count; ++e)
            {
                EventResultsSaveData event_save = new EventResultsSaveData { results = new List<RaceResultSaveData>() };
                ISPParticipantRaceResults[] results = m_event_results[e];
                for (int i = 0; i < results.Length; ++i)
                {
                    ISPParticipantRaceResults r = results[i];
                    event_save.results.Add(new RaceResultSaveData
                    {
                        participantId = r.participantId,
                        personaId = r.personaId,
                        stagePoints = r.stagePoints,
                        stagesWon = r.stagesWon,
                        lapsLed = r.lapsLed,
                        lapsCompleted = r.lapsCompleted,
                        finishPos = r.finishPos,
                        startPos = r.startPos,
                        fastestLap = r.fastestLap,
                        speedRating = r.speedRating,
                        eliminationStage = r.eliminationStage
                    });
                }

                save.eventResults.Add(event_save);
            }

            return save;
        }

        /// <summary>
        /// Rejects anything but this class's save data for the same season, and a save with more
        /// events raced than the season has.
        /// </summary>
        public bool NotifyLoad(object data)
        {
            SeasonProgressSaveable save = data as SeasonProgressSaveable;
            if (save == null || save.seasonId != m_season_info.id || save.eventResults.Count > m_season_info.seasonEventList.Count)
            {
                return false;
            }

            m_participants = new List<Participant>();
            for (int i = 0; i < save.participants.Count; ++i)
            {
                m_participants.Add(new Participant(save.participants[i].participantId, save.participants[i].personaId));
            }

            m_event_results = new List<ISPParticipantRaceResults[]>();
            for (int e = 0; e < save.eventResults.Count; ++e)
            {
                List<RaceResultSaveData> saved = save.eventResults[e].results;
                ISPParticipantRaceResults[] results = new ISPParticipantRaceResults[saved.Count];
                for (int i = 0; i < saved.Count; ++i)
                {
                    RaceResultSaveData r = saved[i];
                    results[i] = new SPParticipantRaceResults(r.participantId, r.personaId, r.stagePoints, r.stagesWon, r.lapsLed, r.lapsCompleted, r.finishPos, r.startPos, r.fastestLap, r.speedRating, r.eliminationStage);
                }

                m_event_results.Add(results);
            }

            m_player_participant_id = save.playerParticipantId;
            m_player_car_appearance_id = save.playerCarAppearanceId;
            m_has_uncommitted_results = save.hasUncommittedResults;
            m_standings = null;
            return true;
        }
        #endregion
    }
}
