/*
 * Supplies the data types and the handler for the post-season confirmation screen. The handler
 * reads career progress from the global game state. In mach_init it sends the screen the current
 * season count, one card per joined team sorted by league, and a button list of "Start Season"
 * plus, when allowed, "Add a Series". Its mach_update coroutine then polls input once per frame
 * and forwards up and down to the screen. Accept or cancel stores a Career_PostSeasonConfirmReturn
 * and ends the loop.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414

namespace DORNEMEX
{
    using DORNEMEX.Game.Logic.Misc;
    using DORNEMEX.GameState;
    using DORNEMEX.UI.MachUI;
    using DORNEMEX.UI.Elements.MachElements;
    using DORNEMEX.UI.ElementControllers.MachElementControllers;
    using DORNEMEX.Utility;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using TMPro;
}

namespace DORNEMEX.UI.Screens.Career_PostSeasonConfirm
{
    using DORNEMEX.Game.Logic.Misc;
    using DORNEMEX.GameState;
    using DORNEMEX.UI.MachUI;
    using DORNEMEX.UI.Elements.MachElements;
    using DORNEMEX.UI.ElementControllers.MachElementControllers;
    using DORNEMEX.Utility;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using TMPro;

    public struct SeriesDisplayParams
    {
        public ITeamDisplay team;
        public string carNum;

        public SeriesDisplayParams(ITeamDisplay _team, string car_num)
        {
            team = _team;
            carNum = car_num;
        }
    }

    /// <summary>
    /// The parameterless constructor makes a hidden entry (show false), which the screen's
    /// set_buttons skips; the two-argument constructor always makes a visible button.
    /// </summary>
    public class ButtonDisplayParams
    {
        public string buttonTitle;
        public bool show;
        public Career_PostSeasonConfirmReturn.ReturnValue returnValue;

        public ButtonDisplayParams()
        {
            this.buttonTitle = string.Empty;
            this.show = false;
            this.returnValue = Career_PostSeasonConfirmReturn.ReturnValue.CONFIRM;
        }

        public ButtonDisplayParams(string button_title, Career_PostSeasonConfirmReturn.ReturnValue return_value)
        {
            this.buttonTitle = button_title;
            this.show = true;
            this.returnValue = return_value;
        }
    }

    /// <summary>
    /// returnValue is only assigned for CONFIRM and ADD_SERIES; otherwise it keeps the enum
    /// default, BACK, its first member.
    /// </summary>
    public class Career_PostSeasonConfirmReturn : HandlerReturn
    {
        public enum ReturnValue
        {
            BACK,
            CONFIRM,
            ADD_SERIES,
        }

        public ReturnValue returnValue;

        public Career_PostSeasonConfirmReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }

    public class Career_PostSeasonConfirmHandler : AMachScreenHandler<Career_PostSeasonConfirmReturn>
    {
        /// <summary>
        /// Decides whether the "Add a Series" button is offered.
        /// </summary>
        private bool m_can_add_series;

        /// <summary>
        /// The screen is looked up by the full type name of Career_PostSeasonConfirm; entering uses
        /// the action passed in by the caller.
        /// </summary>
        public Career_PostSeasonConfirmHandler(HandlerAction action_to_enter, bool can_add_series) : base(typeof(Career_PostSeasonConfirm).ToString(), action_to_enter)
        {
            m_can_add_series = can_add_series;
        }

        protected override void mach_init()
        {
            base.mach_init();

            ICareerProgress career_progress = get_career_progress();
            m_screen.DoImmediateAction<int>("UpdateSeasonCount", career_progress.GetCurrentSeasonCount());
            
            m_screen.DoImmediateAction<List<SeriesDisplayParams>>("SetupSeriesCards", get_series_display_params());

            set_continue_exit_options();
        }

        /// <summary>
        /// Comparison for List.Sort that orders teams by league in ascending order, as LeagueUtil
        /// defines it.
        /// </summary>
        private int series_sort(ITeamDisplay a, ITeamDisplay b)
        {
            return LeagueUtil.CompareAscending(a.league, b.league);
        }

        private List<SeriesDisplayParams> get_series_display_params()
        {
            ICareerProgress career_progress = get_career_progress();
            ICareerPlayerState career_player_state = career_progress.GetCareerPlayerState();

            List<ITeamDisplay> player_teams = career_player_state.GetJoinedTeams();
            // Sorting happens in place on the list GetJoinedTeams returns, so card order follows
            // league order rather than the order the teams were returned in.
            player_teams.Sort(series_sort);
            List<SeriesDisplayParams> series_params = new List<SeriesDisplayParams>();
            
            for (int i = 0; i < player_teams.Count; ++i)
            {
                // Each team's car number comes from the post-season status of that team's league.
                PostSeasonStatus post_season_status = career_progress.GetPostSeasonStatus(player_teams[i].league);
                     
                series_params.Add(new SeriesDisplayParams(player_teams[i], post_season_status.carNum));
            }

            return series_params;
        }

        /// <summary>
        /// Checks one input per frame in a fixed priority: accept, then cancel, then up, then down,
        /// so pressing accept and cancel together counts as accept. Navigation never ends the loop.
        /// Accept and cancel always do, since set_return_value always returns true.
        /// </summary>
        protected override IEnumerator mach_update()
        {
            bool should_exit = false;

            while (!should_exit)
            {
                if (m_input_state.ACCEPT_BTN)
                {
                    // Accept reads the currently selected button's ReturnValue from the screen
                    // through the "GetSelected" request.
                    should_exit = set_return_value(m_screen.GetValue<Career_PostSeasonConfirmReturn.ReturnValue>("GetSelected"));
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    should_exit = set_return_value(Career_PostSeasonConfirmReturn.ReturnValue.BACK);
                }
                else if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                }

                yield return null;
            }
        }

        /// <summary>
        /// Exit value carrying HA_EXIT; its returnValue stays at the default, BACK.
        /// </summary>
        public override Career_PostSeasonConfirmReturn GetExitValue()
        {
            return new Career_PostSeasonConfirmReturn(HandlerAction.HA_EXIT);
        }

        /// <summary>
        /// Maps the choice to an exit. CONFIRM and ADD_SERIES each give HA_ACCEPT with the same
        /// value copied into returnValue. BACK or any other value falls through to the HA_BACK_ALT
        /// return built first, whose returnValue stays BACK.
        /// </summary>
        private bool set_return_value(Career_PostSeasonConfirmReturn.ReturnValue return_value)
        {
            Career_PostSeasonConfirmReturn constructed_handler_return = new Career_PostSeasonConfirmReturn(HandlerAction.HA_BACK_ALT);
            
            switch (return_value)
            {
                case Career_PostSeasonConfirmReturn.ReturnValue.CONFIRM:
                {
                    constructed_handler_return = new Career_PostSeasonConfirmReturn(HandlerAction.HA_ACCEPT);
                    constructed_handler_return.returnValue = Career_PostSeasonConfirmReturn.ReturnValue.CONFIRM;
                }
                break;
                case Career_PostSeasonConfirmReturn.ReturnValue.ADD_SERIES:
                {
                    constructed_handler_return = new Career_PostSeasonConfirmReturn(HandlerAction.HA_ACCEPT);
                    constructed_handler_return.returnValue = Career_PostSeasonConfirmReturn.ReturnValue.ADD_SERIES;
                }
                break;
                default:
                    break;
            }
              
            SetReturnValue(constructed_handler_return);
            return true;
        }

        private void set_continue_exit_options()
        {
            List<ButtonDisplayParams> visual_load = new List<ButtonDisplayParams>();
            // Always added first, so it is the menu's starting selection.
            visual_load.Add(new ButtonDisplayParams("Start Season", Career_PostSeasonConfirmReturn.ReturnValue.CONFIRM));

            if (m_can_add_series)
            {
                visual_load.Add(new ButtonDisplayParams("Add a Series", Career_PostSeasonConfirmReturn.ReturnValue.ADD_SERIES));
            }

            m_screen.DoImmediateAction<List<ButtonDisplayParams>>("SetButtons", visual_load);
        }

        private ICareerProgress get_career_progress()
        {
            ICareerProgress output = GSProxy.gameState.GetCareerProgress();
            return output;
        }
    }
}
