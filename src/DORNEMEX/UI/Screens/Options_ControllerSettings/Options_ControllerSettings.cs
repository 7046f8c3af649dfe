/*
 * The screen side of the controller settings tab builds one vertical list row of wheel rotation
 * ranges and answers the handler's named messages. The handler first sends InitializeButtons with
 * the saved range and then reads GetSteeringRange. When changes are dropped, it sends
 * InitializeButtons again to rebuild the row. Up and down are immediate, while left and right run
 * as coroutines that the handler waits on.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Options_ControllerSettings
{
    /// <summary>
    /// The controller settings: the wheel's rotation range, one of the ranges the controller
    /// settings handler offers.
    /// </summary>
    public class Options_ControllerSettings : AMachScreen
    {
        [SerializeField]
        private MachBasicVerticalListController m_settings_controller;

        /// <summary>
        /// This one id builds the only row, gives that row focus in Initialize and reads its
        /// payload.
        /// </summary>
        private const string STEERING_RANGE_ID = "Steering Range";

        private void select_up()
        {
            m_settings_controller.SelectUp();
        }

        private void select_down()
        {
            m_settings_controller.SelectDown();
        }

        private IEnumerator select_left()
        {
            // Yielding the controller's coroutine lets the handler's DoAction wait until the
            // change has finished.
            yield return m_settings_controller.SelectLeft();
        }

        private IEnumerator select_right()
        {
            yield return m_settings_controller.SelectRight();
        }

        /// <summary>
        /// The range row starts on the offered range nearest the given degrees.
        /// </summary>
        private void init_settings_controller(int steering_range)
        {
            IList<int> ranges = Options_ControllerSettingsHandler.GetWheelRotationRangeList();
            var nodes = new List<MachVListBasicControlNode>();
            for (int i = 0; i < ranges.Count; i++)
            {
                // Each choice carries the degrees as its payload, labelled for example "540°".
                nodes.Add(MachDataElementUtil.CreateControlNode(ranges[i], string.Format("{0}°", ranges[i])));
            }
            // The start choice is given as the range's text. A saved 500 is 50 from both 450 and
            // 540, and the lookup keeps the lower, so this gives "450".
            string selected = ranges[Options_ControllerSettingsHandler.FindSteeringRangeIdx(steering_range)].ToString();

            var rows = new List<MachVListSubDataElement>();
            rows.Add(MachDataElementUtil.MakeVListSubDataElement(STEERING_RANGE_ID, nodes, selected));
            m_settings_controller.Initialize(rows, STEERING_RANGE_ID, m_anim_system);
        }

        private int get_steering_range()
        {
            // The handler compares this with the range it last loaded or saved to tell whether
            // anything changed.
            return m_settings_controller.GetPayloadById<int>(STEERING_RANGE_ID);
        }

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<int>("InitializeButtons", init_settings_controller);

            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            m_msg_handler_registry.RegisterAction("SelectLeft", select_left);
            m_msg_handler_registry.RegisterAction("SelectRight", select_right);

            m_msg_handler_registry.RegisterRequest<int>("GetSteeringRange", get_steering_range);
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return m_settings_controller.TransitionOn();
        }

        protected override IEnumerator mach_transition_off()
        {
            yield return m_settings_controller.TransitionOff();
        }
    }
}
