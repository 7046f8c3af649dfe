/*
 * Drives the series involvement screen. On init it reads each valid league's post-season status
 * from career progress, sets every option to join, skip or disabled to match, and preselects one
 * open league. Each frame it maps one input to a screen message. After every left or right change
 * it re-runs adjust_display, which freezes the only joined option or unfreezes options once more
 * than one is joined, and then recomputes the new-team cost. Accept writes the joined leagues back
 * as the post-season plan; cancel leaves the plan untouched.
 */
using System.Collections;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.GameState;

using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Career_SeriesInvolvementSelection
{
    public class Career_SeriesInvolvementSelectionReturn : HandlerReturn
    {
        /// <summary>
        /// True only when the screen was left through accept; exit and back leave it false.
        /// </summary>
        public bool accept;

        public Career_SeriesInvolvementSelectionReturn(HandlerAction action_to_exit) : base(action_to_exit)
        { }
    }

    public class Career_SeriesInvolvementSelectionHandler : AMachScreenHandler<Career_SeriesInvolvementSelectionReturn>
    {
        public Career_SeriesInvolvementSelectionHandler() : base(typeof(Career_SeriesInvolvementSelection).ToString(), HandlerAction.HA_PRESENT)
        { }

        protected override void mach_init()
        {
            // A league is open for a new plan when its state is not complete and it is not already
            // planned. Example: cup planned and complete, xfinity unplanned and in progress, and
            // truck unplanned and complete give cup joined and disabled, xfinity open, and truck
            // skipped and disabled. The league that GetLeagueByPriority returns among open ones is
            // then joined and selected, before adjust_display sets freezing and cost.
            var cp = get_career_progress();
            var full_plan = cp.GetAllPostSeasonStatus();
            var series_availability = new LeagueBundle<bool>();

            LeagueManager.ForAllValidLeagues((series) => {
                var make_planable = full_plan.GetByLeague(series).state != PostSeasonState.PSS_COMPLETE;
                var status = full_plan.GetByLeague(series);
                series_availability.SetByLeague(series, make_planable && !status.isPlanned);
                initialize_options(get_option_name(series), status, make_planable);
            });

            var desired_league = series_availability.GetLeagueByPriority((x) => x == true);
            m_screen.DoImmediateAction<string>("SetOptionToJoin", get_option_name(desired_league));
            m_screen.DoImmediateAction<string>("SetSelection", get_option_name(desired_league));

            adjust_display();
            
            m_screen.DoImmediateAction<int>("SetWallet", cp.GetCareerPlayerState().GetMoney());
 
            // The base init runs last, after all options and money text are in place.
            base.mach_init();
        }

        protected override IEnumerator mach_update()
        {
            var should_exit = false;
            // At most one input is handled per frame, checked in the order below, and the loop
            // yields a frame on each pass.
            while(! should_exit)
            {
                if (m_input_state.ACCEPT_BTN)
                {
                    var cp = get_career_progress();
                    cp.SetPostSeasonStatusPlan(grab_selection());
                    should_exit = exit_screen(HandlerAction.HA_ACCEPT_NO_ANIM);
                    // Cleared only on accept; leaving through back keeps whatever value the base
                    // handler holds.
                    m_trans_off_waits_for_next_screen = false;
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    should_exit = exit_screen(HandlerAction.HA_BACK);
                }
                else if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                }
                else if (m_input_state.RIGHT)
                {
                    yield return m_screen.DoAction("SelectRight");
                    adjust_display();
                }
                else if (m_input_state.LEFT && test_selection())
                {
                    yield return m_screen.DoAction("SelectLeft");
                    adjust_display();
                }
                
                yield return null;
            }
        }

        public override Career_SeriesInvolvementSelectionReturn GetExitValue()
        {
            return new Career_SeriesInvolvementSelectionReturn(HandlerAction.HA_EXIT);
        }

        bool exit_screen(HandlerAction action_to_exit)
        {
            var crtn = new Career_SeriesInvolvementSelectionReturn(action_to_exit);
            crtn.accept = action_to_exit == HandlerAction.HA_ACCEPT_NO_ANIM;
            SetReturnValue(crtn);
            return true;
        }

        /// <summary>
        /// The third argument is whether the league's state is not complete. A planned league is
        /// set to join, and is also disabled once complete. An unplanned league that is complete is
        /// set to skip and disabled. An unplanned, incomplete league keeps the default skip and
        /// stays selectable.
        /// </summary>
        void initialize_options(string option_id, PostSeasonStatus status, bool available_teams_exist)
        {
            if (status.isPlanned)
            {
                m_screen.DoImmediateAction<string>("SetOptionToJoin", option_id);
                if(status.state == PostSeasonState.PSS_COMPLETE)
                {
                    m_screen.DoImmediateAction<string>("DisableOption", option_id);
                }
            }
            else
            {
                if(!available_teams_exist)
                {
                    m_screen.DoImmediateAction<string>("SetOptionToSkip", option_id);
                    m_screen.DoImmediateAction<string>("DisableOption", option_id);
                }
            }
        }

        private ICareerProgress get_career_progress()
        {
            var career_progress = GSProxy.gameState.GetCareerProgress();
            return career_progress;
        }

        /// <summary>
        /// Reads the current join state of all three options into a bundle keyed by league.
        /// </summary>
        LeagueBundle<bool> grab_selection()
        {
            return new LeagueBundle<bool>
            {
                truck = m_screen.GetValue<bool>("GetTruckInvolvement"),
                xfinity = m_screen.GetValue<bool>("GetXfinityInvolvement"),
                cup = m_screen.GetValue<bool>("GetCupInvolvement")
            };
        }

        /// <summary>
        /// With one joined league, the first of cup, xfinity and truck that is joined and not
        /// disabled is frozen; with none joined, nothing changes. With two or more joined, each
        /// joined league that is frozen but not disabled is unfrozen. Example: only cup joined
        /// freezes cup; joining xfinity too raises the count to two and unfreezes cup. The cost is
        /// recomputed afterward in every case.
        /// </summary>
        void adjust_display()
        {
            var test_bundle = grab_selection();
            if ((test_bundle.cup ? 1 : 0) + (test_bundle.xfinity ? 1 : 0) + (test_bundle.truck ? 1 : 0) <= 1)
            {
                if (test_bundle.cup && !m_screen.GetValue<string, bool>("IsOptionDisabled", get_option_name(LeagueType.CUP)))
                {
                    m_screen.DoImmediateAction<string>("SetOptionFrozen", get_option_name(LeagueType.CUP));
                }
                else if (test_bundle.xfinity && !m_screen.GetValue<string, bool>("IsOptionDisabled", get_option_name(LeagueType.XFINITY)))
                {
                    m_screen.DoImmediateAction<string>("SetOptionFrozen", get_option_name(LeagueType.XFINITY));
                }
                else if (test_bundle.truck && !m_screen.GetValue<string, bool>("IsOptionDisabled", get_option_name(LeagueType.TRUCK)))
                {
                    m_screen.DoImmediateAction<string>("SetOptionFrozen", get_option_name(LeagueType.TRUCK));
                }
            }
            else
            {
                LeagueManager.ForAllValidLeagues((series) => {
                    if (test_bundle.GetByLeague(series))
                    {
                        var option_id = get_option_name(series);
                        if(m_screen.GetValue<string, bool>("IsOptionFrozen", option_id) && !m_screen.GetValue<string, bool>("IsOptionDisabled", option_id))
                        {
                            m_screen.DoImmediateAction<string>("SetOptionUnfrozen", option_id);
                        }
                    }
                });
            }
            adjust_cost();
        }

        /// <summary>
        /// Sums the new-team cost of each valid league that is joined and in which the player owns
        /// no team. Example: joining xfinity and cup while owning a cup team totals only the
        /// xfinity cost. A total equal to the player's money still counts as affordable.
        /// </summary>
        void adjust_cost()
        {
            var current_plan = grab_selection();
            var total = 0;
            var cp = get_career_progress();
            LeagueManager.ForAllValidLeagues((series) => {
                if (!current_plan.GetByLeague(series)) return;
                if (cp.HasPlayerOwnedTeamInLeague(series)) return;

                total += CareerProgressUtil.CalculateNewTeamCost(series);
            });
            m_screen.DoImmediateAction<CostDisplay>("SetCost", new CostDisplay(total, total <= cp.GetCareerPlayerState().GetMoney()));
        }

        /// <summary>
        /// TRUCK and any unlisted league type both map to MIDGET_ID.
        /// </summary>
        string get_option_name(LeagueType series)
        {
            var consts = new Career_SeriesInvolvementConstants();
            switch (series)
            {
                case LeagueType.CUP:
                    return consts.SPRINT_410;

                case LeagueType.XFINITY:
                    return consts.SPRINT_305;

                case LeagueType.TRUCK:
                default:
                    return consts.MIDGET_ID;
            }
        }

        /// <summary>
        /// Counts joined leagues; true means two or more.
        /// </summary>
        bool test_selection()
        {
            var selected = grab_selection();
            return ((selected.cup ? 1 : 0) + (selected.xfinity ? 1 : 0) + (selected.truck ? 1 : 0) > 1);
        }

        void log_selections()
        {
            var selection = grab_selection();

            LeagueManager.ForAllValidLeagues((lt) => {
            });
        }
    }
}
