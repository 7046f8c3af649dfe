/*
 * Presents the career start choices and waits for the player's pick. mach_init builds the options
 * and hands them to the screen. mach_update then polls input each frame, moving the selection on
 * up and down, and ends on accept or cancel with a return value. On accept, the selected option's
 * payload is read from the screen only after its interaction has finished.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Career_CustomStartSelect
{
    /// <summary>
    /// Lets the player pick the series a new career starts in: the full career, or straight into
    /// one of the series. Accept hands back the start, cancel hands back NONE.
    /// </summary>
    public class Career_CustomStartSelectHandler : AMachScreenHandler<Career_CustomStartSelectReturn>
    {
        public Career_CustomStartSelectHandler(HandlerAction action_to_enter)
            : base(typeof(Career_CustomStartSelect).ToString(), action_to_enter)
        {
        }

        protected override void mach_init()
        {
            // Options are added in a fixed order: Traditional first, then three series options
            // built by make_series_option.
            var options = new List<CustomStartOption>();
            options.Add(new CustomStartOption("Traditional", "Start at the bottom and work your way up through every series.", Career_CustomStartSelectReturnValue.TRADITIONAL));
            options.Add(make_series_option(LeagueType.TRUCK, Career_CustomStartSelectReturnValue.MIDGET));
            options.Add(make_series_option(LeagueType.XFINITY, Career_CustomStartSelectReturnValue.SPRINT305));
            options.Add(make_series_option(LeagueType.CUP, Career_CustomStartSelectReturnValue.SPRINT410));

            // This is sent during init so the screen holds the options before the update loop ever
            // asks it for a selection.
            m_screen.DoImmediateAction("SetOptions", options);
        }

        protected override IEnumerator mach_update()
        {
            bool should_exit = false;
            while (!should_exit)
            {
                // Only the first matching input acts in a frame: accept is checked first, then
                // cancel, up and down.
                if (m_input_state.ACCEPT_BTN)
                {
                    ClearInput();
                    play_sound(HandlerAction.HA_ACCEPT);
                    // The selection is read only after the screen's interaction action has
                    // completed.
                    yield return m_screen.DoAction("OnInteract");

                    var ret = new Career_CustomStartSelectReturn(HandlerAction.HA_ACCEPT);
                    ret.selection = m_screen.GetValue<Career_CustomStartSelectReturnValue>("GetSelected");
                    SetReturnValue(ret);
                    should_exit = true;
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    ClearInput();
                    play_sound(HandlerAction.HA_BACK);
                    SetReturnValue(new Career_CustomStartSelectReturn(HandlerAction.HA_BACK));
                    should_exit = true;
                }
                else if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                }

                // On the exit frame the coroutine ends without a final yield.
                if (!should_exit)
                {
                    yield return null;
                }
            }
        }

        public override Career_CustomStartSelectReturn GetExitValue()
        {
            // On this exit path selection keeps its NONE default.
            return new Career_CustomStartSelectReturn(HandlerAction.HA_EXIT);
        }

        private CustomStartOption make_series_option(LeagueType league, Career_CustomStartSelectReturnValue payload)
        {
            // The label is the league's full name, and the description embeds it, so a name N
            // gives "Start your career in the N."
            string series = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(league).fullName;
            return new CustomStartOption(series, "Start your career in the " + series + ".", payload);
        }
    }
}
