/*
 * Answers which events in a league's schedule are hot-seat events and builds HotSeat objects from
 * the league's hot-seat templates. Both collections are held per league in LeagueBundles and are
 * resolved with GetByLeague on every call. A hot seat wraps a template together with the team and
 * the persona it replaces. The random path uses UnityEngine.Random to pick both the replaced team
 * member and a template of the requested ranking.
 */
using System.Collections.Generic;
using DORNEMEX.HotSeatData;
using DORNEMEX.GameState;
using UnityEngine;

namespace DORNEMEX.Game
{
    public class HotSeatScheduler
    {
        DORNEMEX.GameState.LeagueBundle<DORNEMEX.IEventList> m_hot_seat_schedules;
        DORNEMEX.GameState.LeagueBundle<DORNEMEX.IHotSeatList> m_hot_seat_lists;

        public HotSeatScheduler(LeagueBundle<IEventList> hot_seat_schedules, LeagueBundle<DORNEMEX.IHotSeatList> hot_seat_lists)
        {
            m_hot_seat_lists = hot_seat_lists;
            m_hot_seat_schedules = hot_seat_schedules;
        }

        bool is_event_hot_seat(IEventList hot_seat_schedule, EventId event_id)
        {
            for (int i = 0; i < hot_seat_schedule.Count; ++i)
            {
                if (hot_seat_schedule[i].id == event_id)
                {
                    return true;
                }
            }

            return false;
        }

        List<IHotSeat> find_hot_seats_by_rank(int rank, IHotSeatList hot_seat_list)
        {
            var ret = new List<IHotSeat>();

            for (int i = 0; i < hot_seat_list.Count; ++i)
            {
                if (hot_seat_list[i].ranking == rank)
                {
                    ret.Add(hot_seat_list[i]);
                }
            }

            return ret;
        }

        /// <summary>
        /// Random.Range with int bounds excludes the maximum, so the index lies in 0..Count-1. With
        /// no template of that rank, Range(0, 0) returns 0 and indexing the empty list throws.
        /// </summary>
        IHotSeat get_random_hot_seat_by_rank(int rank, IHotSeatList hot_seat_list)
        {
            var potential = find_hot_seats_by_rank(rank, hot_seat_list);
            int last_index = potential.Count - 1;
            return potential[Random.Range(0, last_index + 1)];
        }

        IHotSeat make_hot_seat(int rank, IHotSeatList hot_seat_list, ITeamInfo team, IPersona driver_to_replace)
        {
            var base_hot_seat = get_random_hot_seat_by_rank(rank, hot_seat_list);
            return new DORNEMEX.HotSeatData.HotSeat(base_hot_seat, team, driver_to_replace);
        }

        public bool IsEventHotSeat(EventId event_id, LeagueType league)
        {
            var list = m_hot_seat_schedules.GetByLeague(league);
            return is_event_hot_seat(list, event_id);
        }

        public bool IsFirstHotSeat(EventId event_id, LeagueType league)
        {
            // Compares only against the first scheduled entry, so the league's schedule must not
            // be empty.
            var list = m_hot_seat_schedules.GetByLeague(league);
            return list[0].id == event_id;
        }

        /// <summary>
        /// Unlike MakeRandomHotSeat, this takes the template and the replaced persona from the
        /// caller.
        /// </summary>
        public IHotSeat MakeHotSeat(HotSeatId hot_seat_id, ITeamInfo team_info, IPersona persona_to_replace, LeagueType league)
        {
            var list = m_hot_seat_lists.GetByLeague(league);
            var base_hot_seat = list.GetById(hot_seat_id);
            return new DORNEMEX.HotSeatData.HotSeat(base_hot_seat, team_info, persona_to_replace);
        }

        public IHotSeat MakeRandomHotSeat(int rank, ITeamInfo team)
        {
            // Picks any team member with equal chance; the team needs at least one member.
            int last_member_idx = team.members.Count - 1;
            var persona = team.members[Random.Range(0, last_member_idx + 1)];

            var league = team.league;
            var hot_seat_list = m_hot_seat_lists.GetByLeague(league);
            return make_hot_seat(rank, hot_seat_list, team, persona);
        }
    }
}
