/*
 * Static helpers for career screens, all reading the career progress of the active game state
 * through GSProxy.gameState. One group maps part condition, department and chassis enums to
 * display strings or colors. Another is a coroutine that swaps the car shown in the garage to the
 * right paint job. The series helpers walk the leagues in the fixed cycle CUP to TRUCK to XFINITY
 * and back to CUP, test each against a validity rule, and give LeagueType.MAX after three failed
 * tests. The rest compute team costs, unfinished chassis work and an unlock finish position
 * adjusted for rivals and friends.
 */
using DORNEMEX.CarManager;
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.Utility
{
    public static class CareerProgressUtil
    {
        public static void LogReportPostSeasonStatusPlan(LeagueBundle<bool> bundle)
        {
        }

        public static void LogReportPostSeasonStatus(LeagueBundle<PostSeasonStatus> pss_bundle)
        {
            if (pss_bundle == null || pss_bundle.cup == null)
            {
                return;
            }
        }

        /// <summary>
        /// A constant 5, evaluated on each get, with no career data involved.
        /// </summary>
        public static int maxRelationLevel
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// Any status outside the four cases falls back to "Fair".
        /// </summary>
        public static string GetPartConditionThresholdName(CarPartConditionStatus status)
        {
            switch (status)
            {
                case CarPartConditionStatus.CPCS_EXCELLENT:
                    return "Excellent";
                case CarPartConditionStatus.CPCS_FAIR:
                    return "Fair";
                case CarPartConditionStatus.CPCS_POOR:
                    return "Poor";
                case CarPartConditionStatus.CPCS_WORN_OUT:
                    return "Worn Out";
            }

            return "Fair";
        }

        /// <summary>
        /// FAIR maps to poorStateColor, and both POOR and WORN_OUT map to badStateColor. An
        /// unlisted status also gets badStateColor.
        /// </summary>
        public static Color GetPartConditionThresholdColor(DORNEMEX.Game.CarPartConditionStatus status)
        {
            switch (status)
            {
                case CarPartConditionStatus.CPCS_EXCELLENT:
                    return MachStyleSupplier.goodStateColor;
                case CarPartConditionStatus.CPCS_FAIR:
                    return MachStyleSupplier.poorStateColor;
                case CarPartConditionStatus.CPCS_POOR:
                    return MachStyleSupplier.badStateColor;
                case CarPartConditionStatus.CPCS_WORN_OUT:
                    return MachStyleSupplier.badStateColor;
            }

            return MachStyleSupplier.badStateColor;
        }

        /// <summary>
        /// Unlisted department types give "Unknown".
        /// </summary>
        public static string GetTeamDepartmentTypeFriendlyName(TeamDepartmentType tdt)
        {
            switch (tdt)
            {
                case TeamDepartmentType.TDT_ENGINE:
                    return "Engine";
                case TeamDepartmentType.TDT_CHASSIS:
                    return "Chassis";
                case TeamDepartmentType.TDT_SUSPENSION:
                    return "Suspension";
                case TeamDepartmentType.TDT_TIRES:
                    return "Tires";
                case TeamDepartmentType.TDT_WINGS:
                    return "Wings";
            }

            return "Unknown";
        }

        public static string GetDurabilityText(int durability)
        {
            return durability.ToString();
        }

        /// <summary>
        /// One "$" per unit of repair rate, so 3 gives "$$$". A rate of 0 or below skips the loop
        /// and gives an empty string.
        /// </summary>
        public static string GetRepairRateText(int repair_rate)
        {
            string rep_str = string.Empty;
            for (int i = 0; i < repair_rate; i++)
            {
                rep_str += "$";
            }

            return rep_str;
        }

        /// <summary>
        /// This is an iterator method, so nothing runs until the returned enumerator is iterated.
        /// The two yields wait on loading the appearance and on applying it to the car.
        /// </summary>
        public static IEnumerator UpdatePaintJob(LeagueType league, bool show_car)
        {
            ICareerProgress cp = get_career_progress();
            // The player's appearance for the league is used only while career progress is
            // activated. When progress is not activated, when no appearance is set, or when
            // show_car is false, the generic CAREER_ID appearance is used instead.
            CarAppearanceId car_appearance_id = cp.IsActivated() ? cp.GetPlayerCarAppearance(league) : null;

            if (car_appearance_id == null || (!show_car))
            {
                car_appearance_id = CarAppearanceId.CAREER_ID;
            }

            CarAppearanceCachedState cached_state = CarAppearanceManager.GetCarAppearanceCachedState(car_appearance_id);

            // A cached appearance counts as valid only if it belongs to the requested league. A
            // valid one from another league is downgraded to Invalid, so it is unloaded and
            // reloaded below.
            if (cached_state == CarAppearanceCachedState.Valid)
            {
                LeagueType league_for_paint_job = CarAppearanceManager.GetCarAppearance(car_appearance_id).league;

                // need to do this because Facilities page uses this function to check out
                // paint jobs for the Cup, Xfinity and Truck Series simultaneously (and fast).
                if (league != league_for_paint_job)
                {
                    cached_state = CarAppearanceCachedState.Invalid;
                }
            }

            // Invalid leads to an unload followed by a load. Any other non-Valid state leads to a
            // load only. Valid for the right league leaves the displayed car untouched, and the
            // coroutine ends without yielding.
            bool should_unload_car_appearance = (cached_state == CarAppearanceCachedState.Invalid);
            bool should_load_car_appearance = (cached_state != CarAppearanceCachedState.Valid);

            if (should_load_car_appearance)
            {
                // fade the player's career car in quickly
                UICar.GetGarageScriptCoordinator().FadeCareerCarCamera(true);

                // if we haven't done this, we'll see the new car before updating
                UICar.PutCarUnderground();

                // Unloading happens only when the cached copy was Invalid, and only while the car
                // is faded and hidden.
                if (should_unload_car_appearance)
                {
                    CarAppearanceManager.UnloadCarAppearance(car_appearance_id);
                }

                yield return CarAppearanceManager.LoadCarAppearance(car_appearance_id, false);
                yield return UICar.SetCarAppearance(car_appearance_id);
                UICar.PutCarAboveground();

                // cross fade the player's career car in quickly
                UICar.GetGarageScriptCoordinator().FadeCareerCarCamera(false);
            }
        }

        /// <summary>
        /// True only when the persona that owns this appearance has two or more appearances in the
        /// lookup.
        /// </summary>
        public static bool CarAppearanceHasMultiplePaintJobs(CarAppearanceId car_appearance_id)
        {
            PersonaId persona_id = CarAppearanceManager.GetPersonaForCarAppearance(car_appearance_id);
            List<CarAppearanceId> car_appearance_ids = CarAppearanceManager.GetCarAppearancesForPersona(persona_id, false);
            return (car_appearance_ids.Count > 1);
        }

        public static string GetCarModelDisplayName(CarModel car_model)
        {
            return CarManagerHelper.GetCarModelDisplayName(car_model);
        }

        /// <summary>
        /// The total is the player-owned team cost plus the initial facility upgrade cost for the
        /// same series.
        /// </summary>
        public static int CalculateNewTeamCost(LeagueType series)
        {
            ICareerProgress cp = DORNEMEX.Utility.CareerProgressUtil.get_career_progress();

            int cost = cp.GetPlayerOwnedTeamCost(series);
            cost += cp.GetInitialFacilityUgradeCost(series);

            return cost;
        }

        /// <summary>
        /// In the player's hot-seat league the view needs at least one available team. In any other
        /// series it needs at least one team status.
        /// </summary>
        public static bool AllTeamsViewIsAvailable(LeagueType desired_series)
        {
            ICareerProgress cp = DORNEMEX.Utility.CareerProgressUtil.get_career_progress();
            ICareerPlayerState cps = cp.GetCareerPlayerState();
            if (cps.PlayerIsInHotSeatLeague() == true && cps.GetHotSeatLeague() == desired_series)
            {
                return cp.GetAvailableTeams(desired_series).Count > 0;
            }
            return cp.GetAllTeamStatuses(desired_series).Count > 0;
        }

        public static LeagueType GetNextValidRelationshipSeries(LeagueType start_series)
        {
            return get_next_valid_relationship_series(start_series, 0);
        }

        /// <summary>
        /// The cycle runs CUP to TRUCK, XFINITY to CUP and TRUCK to XFINITY. Starting from CUP with
        /// no qualifying series, TRUCK is tested at count 0, XFINITY at 1 and CUP at 2, and the
        /// call at count 3 gives MAX, so the start series is tested last. Any league outside the
        /// three also gives MAX.
        /// </summary>
        static LeagueType get_next_valid_relationship_series(LeagueType series, int iteration_count)
        {
            // Once all three series have been checked none qualifies, and MAX ends the search.
            if (iteration_count >= 3)
            {
                return LeagueType.MAX;
            }

            switch (series)
            {
                case LeagueType.CUP:
                    return validate_relationship_series(LeagueType.TRUCK, iteration_count);
                case LeagueType.XFINITY:
                    return validate_relationship_series(LeagueType.CUP, iteration_count);
                case LeagueType.TRUCK:
                    return validate_relationship_series(LeagueType.XFINITY, iteration_count);
                default:
                    return LeagueType.MAX;
            }
        }

        /// <summary>
        /// Tests the given series first, then the two that follow it in the cycle.
        /// </summary>
        public static LeagueType ValidateRelationshipSeries(LeagueType series)
        {
            return validate_relationship_series(series, 0);
        }

        /// <summary>
        /// A series qualifies if the player has joined a team in it, or if any non-player
        /// participant in its season has a nonzero relation score. Otherwise the search moves on to
        /// the next series with the count raised by one.
        /// </summary>
        static LeagueType validate_relationship_series(LeagueType series, int iteration_count)
        {
            ICareerProgress cp = DORNEMEX.Utility.CareerProgressUtil.get_career_progress();
            ICareerPlayerState cps = cp.GetCareerPlayerState();
            ITeamDisplay team = cps.GetJoinedTeamByLeague(series);
            if (team != null)
            {
                return series;
            }

            ISeasonProgress sp = cp.GetSeasonProgressByLeague(series);
            List<ISPParticipantSeasonInfo> participants =
                new List<ISPParticipantSeasonInfo>(sp.GetAllParticipantSeasonInfo());
            int num_participants = participants.Count;
            for (int c = 0; c < num_participants; ++c)
            {
                PersonaId persona_id = participants[c].personaId;
                if (PersonaId.IsPlayerPersonaId(persona_id) == false)
                {
                    RelationDisplay relation = cp.GetCurrentRelation(persona_id);
                    if (relation.score != 0)
                    {
                        return series;
                    }
                }
            }

            return get_next_valid_relationship_series(series, ++iteration_count);
        }

        /// <summary>
        /// For each plan the chassis, engine and suspension parts are checked, with null parts
        /// skipped. The first part whose workComplete is false returns true, and an empty list
        /// returns false.
        /// </summary>
        public static bool UndoneWorkExists(List<ChassisWorkPlanDisplay> work_plans)
        {
            for (int i = 0; i < work_plans.Count; ++i)
            {
                CarPartDisplay wp = work_plans[i].chassisCarPart;
                if (wp != null && !wp.workComplete)
                    return true;
                wp = work_plans[i].engineCarPart;
                if (wp != null && !wp.workComplete)
                    return true;
                wp = work_plans[i].suspensionCarPart;
                if (wp != null && !wp.workComplete)
                    return true;
            }
            return false;
        }

        public static bool UndoneWorkExists(ChassisWorkPlanDisplay[] work_plan_array)
        {
            // Copies the array into a list so both overloads share one loop.
            List<ChassisWorkPlanDisplay> work_plans = new List<ChassisWorkPlanDisplay>(work_plan_array);
            return UndoneWorkExists(work_plans);
        }

        /// <summary>
        /// Starts from the series after start_series and follows the cycle until it finds a joined
        /// team that is player owned. When the walk comes back to start_series, that series is
        /// returned without its own team being checked.
        /// </summary>
        public static LeagueType GetNextValidOwnerSeries(LeagueType start_series)
        {
            LeagueType series = get_next_valid_series(start_series, false, 0);

            while (series != start_series)
            {
                ITeamDisplay team = get_career_player_progress().GetJoinedTeamByLeague(series);
                if (team.isPlayerOwned)
                {
                    return series;
                }
                else
                {
                    series = get_next_valid_series(series, false, 0);
                }
            }

            return series;
        }

        public static LeagueType GetNextValidSeries(LeagueType series, bool includeHotSeat = false)
        {
            return get_next_valid_series(series, includeHotSeat, 0);
        }

        /// <summary>
        /// Uses the same cycle and three-test limit as the relationship search. Here a series is
        /// valid if the player has joined a team in it or, when includeHotSeat is true, if it is
        /// the player's current hot-seat league.
        /// </summary>
        static LeagueType get_next_valid_series(LeagueType series, bool includeHotSeat, int iteration_count)
        {
            // Once all three series have been checked none is valid, and MAX ends the search.
            if (iteration_count >= 3)
            {
                return LeagueType.MAX;
            }

            switch (series)
            {
                case LeagueType.CUP:
                    return validate_series(LeagueType.TRUCK, includeHotSeat, iteration_count);
                case LeagueType.XFINITY:
                    return validate_series(LeagueType.CUP, includeHotSeat, iteration_count);
                case LeagueType.TRUCK:
                    return validate_series(LeagueType.XFINITY, includeHotSeat, iteration_count);
                default:
                    return LeagueType.MAX;
            }
        }

        public static LeagueType ValidateSeries(LeagueType series, bool includeHotSeat = false)
        {
            return validate_series(series, includeHotSeat, 0);
        }

        static LeagueType validate_series(LeagueType series, bool includeHotSeat, int iteration_count)
        {
            ICareerProgress cp = DORNEMEX.Utility.CareerProgressUtil.get_career_progress();
            ICareerPlayerState cps = cp.GetCareerPlayerState();
            bool isValidSeries = cps.GetJoinedTeamByLeague(series) != null;

            if (includeHotSeat == true)
            {
                isValidSeries = isValidSeries || (cps.PlayerIsInHotSeatLeague() == true && cps.GetHotSeatLeague() == series);
            }

            if (isValidSeries == true)
            {
                return series;
            }
            else
            {
                return get_next_valid_series(series, includeHotSeat, ++iteration_count);
            }
        }

        /// <summary>
        /// True only for TRUCK, while the career is not in POST_SEASON and the player sits in the
        /// TRUCK hot-seat league.
        /// </summary>
        public static bool IsInDefaultIntroSeason(LeagueType series)
        {
            ICareerProgress cp = DORNEMEX.Utility.CareerProgressUtil.get_career_progress();
            ICareerPlayerState cps = DORNEMEX.Utility.CareerProgressUtil.get_career_player_progress();

            return (series == LeagueType.TRUCK &&
                    cp.GetCurrentState() != CareerProgressState.POST_SEASON &&
                    cps.PlayerIsInHotSeatLeague() == true &&
                    cps.GetHotSeatLeague() == series);
        }

        /// <summary>
        /// Both overloads reduce their team members to persona ids and share one calculation.
        /// </summary>
        public static int GetModifiedUnlockFinishPosition(int original_position, List<IPersona> team_members)
        {
            List<PersonaId> member_ids = new List<PersonaId>();
            foreach (IPersona persona in team_members)
            {
                member_ids.Add(persona.id);
            }
            return get_modified_unlock_finish_position(original_position, member_ids);
        }

        public static int GetModifiedUnlockFinishPosition(int original_position, List<Persona> team_members)
        {
            List<PersonaId> member_ids = new List<PersonaId>();
            foreach (Persona persona in team_members)
            {
                member_ids.Add(persona.id);
            }
            return get_modified_unlock_finish_position(original_position, member_ids);
        }

        /// <summary>
        /// Each rival adds 2 and each friend removes 2, and a persona counted as a rival is never
        /// also counted as a friend. For example, position 5 with one rival and three friends gives
        /// 5 + 2 - 6 = 1. With four friends it would be -1, which iMax with 0 raises to 0.
        /// </summary>
        static int get_modified_unlock_finish_position(int original_position, List<PersonaId> member_ids)
        {
            int num_rivals = 0;
            int num_friends = 0;

            ICareerProgress cp = DORNEMEX.Utility.CareerProgressUtil.get_career_progress();
            foreach (PersonaId persona_id in member_ids)
            {
                if (cp.IsRival(persona_id))
                {
                    ++num_rivals;
                }
                else if (cp.IsFriend(persona_id))
                {
                    ++num_friends;
                }
            }

            return DORNEMEXMath.iMax(original_position + (2 * num_rivals) - (2 * num_friends), 0);
        }

        /// <summary>
        /// Uses the chassis type the career prefers for this league and event, so the name
        /// describes that chassis rather than the track itself.
        /// </summary>
        public static string GetTrackTypeName(LeagueType league, IEventInfo eventInfo)
        {
            ICareerProgress cp = DORNEMEX.Utility.CareerProgressUtil.get_career_progress();
            return get_chassis_name(cp.GetPreferredChassisType(league, eventInfo));
        }

        public static string GetChassisName(TeamChassisType chassisType)
        {
            return get_chassis_name(chassisType);
        }

        /// <summary>
        /// Several chassis share a label. Both dirt banked and short track kinds give "Short
        /// Track", and dirt road gives "Road Course" just as road course does. Unlisted types give
        /// an empty string.
        /// </summary>
        static string get_chassis_name(TeamChassisType chassisType)
        {
            switch (chassisType)
            {
                case TeamChassisType.TCT_DIRT_FLAT:
                case TeamChassisType.TCT_DIRT_FLAT_2:
                    return "Long Track";
                case TeamChassisType.TCT_DIRT_BANKED:
                case TeamChassisType.TCT_DIRT_BANKED_2:
                case TeamChassisType.TCT_DIRT_BANKED_3:
                    return "Short Track";
                case TeamChassisType.TCT_SHORT_TRACK:
                case TeamChassisType.TCT_SHORT_TRACK_2:
                    return "Short Track";
                case TeamChassisType.TCT_SPEEDWAY:
                case TeamChassisType.TCT_SPEEDWAY_2:
                    return "Speedway";
                case TeamChassisType.TCT_SUPER_SPEEDWAY:
                    return "Super Speedway";
                case TeamChassisType.TCT_ROAD_COURSE:
                case TeamChassisType.TCT_DIRT_ROAD:
                    return "Road Course";
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns false without a lookup when no appearance is set or when it is the generic
        /// CAREER_ID. Otherwise it counts the owning persona's appearances, as
        /// CarAppearanceHasMultiplePaintJobs does.
        /// </summary>
        public static bool HasMultiplePaintjobs(LeagueType series)
        {
            ICareerProgress cp = DORNEMEX.Utility.CareerProgressUtil.get_career_progress();
            CarAppearanceId cai = cp.GetPlayerCarAppearance(series);
            if (cai == null || cai == CarAppearanceId.CAREER_ID)
            {
                return false;
            }

            PersonaId pid = CarAppearanceManager.GetPersonaForCarAppearance(cai);
            List<CarAppearanceId> car_appearance_ids = CarAppearanceManager.GetCarAppearancesForPersona(pid, false);
            return car_appearance_ids.Count > 1;
        }

        /// <summary>
        /// The player's id comes straight from the season. Anyone else is matched by persona id in
        /// a copy of the season's participant info.
        /// </summary>
        public static ParticipantId GetParticipantId(LeagueType series, PersonaId persona)
        {
            if (PersonaId.IsPlayerPersonaId(persona))
            {
                return get_career_progress().GetSeasonProgressByLeague(series).GetPlayerParticipantId();
            }

            ISeasonProgress sp = get_career_progress().GetSeasonProgressByLeague(series);
            List<ISPParticipantSeasonInfo> participants =
            new List<ISPParticipantSeasonInfo>(sp.GetAllParticipantSeasonInfo());
            int index = participants.FindIndex(p => p.personaId == persona);
            return participants[index].participantId;
        }

        /// <summary>
        /// Goes through the active game state on each call and caches nothing, so the result
        /// follows whichever state GSProxy currently holds.
        /// </summary>
        static ICareerProgress get_career_progress()
        {
            ICareerProgress cp = GSProxy.gameState.GetCareerProgress();
            return cp;
        }

        static ICareerPlayerState get_career_player_progress()
        {
            ICareerPlayerState pp = get_career_progress().GetCareerPlayerState();
            return pp;
        }
    }
}
