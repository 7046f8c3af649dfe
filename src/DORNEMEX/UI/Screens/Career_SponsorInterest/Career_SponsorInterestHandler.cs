/*
 * Runs the sponsor interest screen for one league at a time, starting with the current league. For
 * the shown league it loads the logo and every sponsor's status from career progress, sorts them,
 * builds a requirement line for each and sends the list to the screen. The alternate button cycles
 * to the league chosen by get_next_valid_series, which depends on where the player owns teams.
 * Cancel leaves with back.
 */
using DORNEMEX.Types;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.GameState;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using UnityEngine;

using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Career_SponsorInterest
{
    public class Career_SponsorInterestReturn : HandlerReturn
    {
        public Career_SponsorInterestReturn(HandlerAction action_to_exit) : base(action_to_exit)
        { }
    }

    public class Career_SponsorInterestHandler : AMachScreenHandler<Career_SponsorInterestReturn>
    {
        /// <summary>
        /// League whose sponsors are on display; only the alternate button changes it after init.
        /// </summary>
        private LeagueType m_desired_series;

        public Career_SponsorInterestHandler() : base(typeof(Career_SponsorInterest).ToString(), HandlerAction.HA_PRESENT)
        { }

        protected override void mach_init()
        {
            m_desired_series = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            init_display(m_desired_series);
            // The switch prompt is shown when cycling from the starting league would move to a
            // different league.
            m_screen.DoImmediateAction<bool>("ShowSeriesButton",  (m_desired_series != get_next_valid_series(m_desired_series)));
        }

        protected override IEnumerator mach_update()
        {
            var should_exit = false;
            while (!should_exit)
            {
                if (m_input_state.CANCEL_BTN)
                {
                    SetReturnValue(new Career_SponsorInterestReturn(HandlerAction.HA_BACK));
                    should_exit = true;
                }
                else if(m_input_state.ALT1_BTN && (m_desired_series != get_next_valid_series(m_desired_series)))
                {
                    m_desired_series = get_next_valid_series(m_desired_series);
                    // Switching rebuilds the logo and all cards for the new league.
                    init_display(m_desired_series);
                }
                yield return null;
            }
        }

        protected override string get_tab_name()
        {
            return "Sponsors";
        }

        public override Career_SponsorInterestReturn GetExitValue()
        {
            return new Career_SponsorInterestReturn(HandlerAction.HA_EXIT);
        }

        private void init_display(LeagueType series)
        {
            var league_info = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(series);
            m_screen.DoImmediateAction<Sprite>("SetSeriesLogo", league_info.logo);
            init_sponsor_list(series);
        }

        /// <summary>
        /// Whether the player owns a team in the league decides the text. With a team, the line
        /// uses the current showcase index, race count and heat requirement. Without one, it uses
        /// the lower-series index and race count, the next-series position requirement, and
        /// lowerStillPossible for the passed flag. Example: index 0 and race count 5 give "Showcase
        /// 1 (Race 5) - " before the goal text.
        /// </summary>
        private void init_sponsor_list(LeagueType series)
        {
            List<SponsorStatusDisplay> status_list;
            var cp = get_career_progress();
            
            status_list = cp.GetAllSponsors(series);

            status_list.Sort(sort_by_rank);
            
            // With no team in the league, current_sponsor is null and GetSponsor is not called.
            var current_sponsor = is_valid_series(series) ? cp.GetSponsor(series).sponsor.id : null;
            var series_matches_career = is_valid_series(series);

            var sponsor_display_list = new List<SponsorInterestDisplayInfo>();
            for (var i = 0; i < status_list.Count; i++)
            {
                var sponsor_id = status_list[i].sponsor.id;
                var opportunity_passed = !status_list[i].stillPossible;

                //Current Heat goals
                var display_description = string.Format("Showcase {0} (Race {1}) - ", status_list[i].nextCurrentShowcaseIdx + 1,  status_list[i].nextRaceCount);
                if (series_matches_career)
                {
                    display_description += StringUtil.MakeHeatGoalDescription(status_list[i].sponsor.showcaseCurrentSeriesHeatRequirement);
                }
                else
                {
                    display_description = string.Format("Showcase {0} (Race {1}) - ",
                    status_list[i].lowerSeriesShowcaseIdx + 1,
                    status_list[i].lowerSeriesRaceCount);
                    display_description += StringUtil.MakeGoalDescription(status_list[i].sponsor.showcaseNextSeriesPosRequirement, false);
                    opportunity_passed = !status_list[i].lowerStillPossible;
                }
               
                sponsor_display_list.Add(new SponsorInterestDisplayInfo(status_list[i], 
                                                                        series, 
                                                                        current_sponsor == sponsor_id, 
                                                                        status_list[i].sponsorAvailable, 
                                                                        display_description, 
                                                                        opportunity_passed));
            }
            m_screen.DoImmediateAction<List<SponsorInterestDisplayInfo>>("CreateDisplay", sponsor_display_list);
        }

        /// <summary>
        /// Example: owning only a truck team, TRUCK goes to XFINITY and XFINITY back to TRUCK.
        /// Owning only a cup team, CUP returns CUP, so no switch is offered there. Any other league
        /// type goes to TRUCK.
        /// </summary>
        private LeagueType get_next_valid_series(LeagueType series)
        {
            switch(series)
            {
                case LeagueType.CUP:
                    if(is_valid_series(LeagueType.TRUCK)) return LeagueType.TRUCK;
                    if(is_valid_series(LeagueType.XFINITY)) return LeagueType.XFINITY;
                    else return LeagueType.CUP;
                case LeagueType.XFINITY:
                    if(is_valid_series(LeagueType.XFINITY) || is_valid_series(LeagueType.CUP)) return LeagueType.CUP;
                    else return LeagueType.TRUCK;
                case LeagueType.TRUCK:
                    if(is_valid_series(LeagueType.TRUCK) || is_valid_series(LeagueType.XFINITY)) return LeagueType.XFINITY;
                    else return LeagueType.TRUCK;
                default:
                    return LeagueType.TRUCK;
            }
        }

        /// <summary>
        /// A league counts as valid when the player owns a team in it.
        /// </summary>
        private bool is_valid_series(LeagueType series)
        {
            return get_career_progress().HasPlayerOwnedTeamInLeague(series);
        }
        private ICareerProgress get_career_progress()
        {
            var career_progress = GSProxy.gameState.GetCareerProgress();
            return career_progress;
        }
        /// <summary>
        /// Lower rank comes first; between equal ranks, the smaller signing bonus comes first.
        /// </summary>
        private int sort_by_rank(SponsorStatusDisplay a, SponsorStatusDisplay b)
        {
            if (a.sponsor.rank != b.sponsor.rank)
                return a.sponsor.rank - b.sponsor.rank;
            else
                return a.sponsor.signingBonus - b.sponsor.signingBonus;
        }
        
    }
}
