/*
 * Defines the pack picker's result and the handler loop that drives the screen. Each frame checks
 * left, right, cancel and accept in that order, and only the first one pressed acts. Accept waits
 * for OnInteract, then reads the payload. STORE_PAYLOAD gives STORE; any other payload is looked
 * up in ScenarioWarehouse as a pack index and returned as SELECT_CHALLENGE. Cancel returns BACK
 * with HA_BACK.
 */
using System.Collections;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Challenge_MachSourceSelection
{
    /// <summary>
    /// Result of the pack picker. scenario_selection is set only when selection is
    /// SELECT_CHALLENGE.
    /// </summary>
    public class Challenge_MachSourceSelectionReturn : HandlerReturn
    {
        public enum ReturnValue
        {
            BACK,
            SELECT_CHALLENGE,
            STORE
        }

        /// <summary>
        /// BACK is the enum's first member, so a return whose selection is never set, such as
        /// GetExitValue's, reports BACK.
        /// </summary>
        public ReturnValue selection;
        public IScenarioPack scenario_selection;

        public Challenge_MachSourceSelectionReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }

    /// <summary>
    /// Left and right move between the packs; accept opens the selected pack's challenges, or
    /// the store from the store card; cancel leaves challenges.
    /// </summary>
    [MachHandlerInfo]
    public class Challenge_MachSourceSelectionHandler : AMachScreenHandler<Challenge_MachSourceSelectionReturn>
    {
        public Challenge_MachSourceSelectionHandler() :
            base(typeof(Challenge_MachSourceSelection).ToString(), HandlerAction.HA_PRESENT)
        {
        }

        protected override IEnumerator mach_update()
        {
            bool should_exit = false;

            while (!should_exit)
            {
                // Left and right only move the selection; they do not clear input or end the loop.
                if (m_input_state.LEFT)
                {
                    m_screen.DoImmediateAction("SelectLeft");
                }
                else if (m_input_state.RIGHT)
                {
                    m_screen.DoImmediateAction("SelectRight");
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    ClearInput();
                    Challenge_MachSourceSelectionReturn result = new Challenge_MachSourceSelectionReturn(HandlerAction.HA_BACK);
                    result.selection = Challenge_MachSourceSelectionReturn.ReturnValue.BACK;
                    SetReturnValue(result);
                    should_exit = true;
                }
                else if (m_input_state.ACCEPT_BTN)
                {
                    ClearInput();
                    // The payload is read only after the card's interaction has completed.
                    yield return m_screen.DoAction("OnInteract");

                    int payload = m_screen.GetValue<int>("GetSelectedPayload");
                    Challenge_MachSourceSelectionReturn result = new Challenge_MachSourceSelectionReturn(HandlerAction.HA_ACCEPT);
                    // This check comes before the lookup, so the store card's -1 never reaches
                    // GetScenarioPack.
                    if (payload == Challenge_MachSourceSelection.STORE_PAYLOAD)
                    {
                        result.selection = Challenge_MachSourceSelectionReturn.ReturnValue.STORE;
                    }
                    else
                    {
                        result.selection = Challenge_MachSourceSelectionReturn.ReturnValue.SELECT_CHALLENGE;
                        // The payload is the warehouse index the screen gave the card, so a
                        // payload of 2 returns GetScenarioPack(2), the pack that card showed.
                        result.scenario_selection = ScenarioWarehouse.GetScenarioPack(payload);
                    }
                    SetReturnValue(result);
                    should_exit = true;
                }
                // The loop yields even on the frame it sets should_exit, then ends.
                yield return null;
            }
        }

        public override Challenge_MachSourceSelectionReturn GetExitValue()
        {
            // The exit path carries HA_EXIT, the default BACK selection and no pack.
            return new Challenge_MachSourceSelectionReturn(HandlerAction.HA_EXIT);
        }
    }
}
