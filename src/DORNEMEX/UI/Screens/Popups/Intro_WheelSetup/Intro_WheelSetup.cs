/*
 * Popup screen for choosing the steering wheel rotation range from the list supplied by
 * Options_ControllerSettingsHandler. mach_init turns each range into a label (the value followed
 * by a degree sign). It starts at the index matching player 0's saved steeringRange, loads a
 * vertical list, and registers "Increment", "Decrement" and "GetSteeringRange". Increment and
 * decrement keep the index inside the list and rebuild the list data each time. GetSteeringRange
 * returns the range value itself, not its index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using DORNEMEX.UI.MachUI;
using DORNEMEX.GameState;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.Screens.Options_ControllerSettings;
namespace DORNEMEX.UI.Screens.Popups.Intro_WheelSetup
{
    [MachScreenInfo()]
    public class Intro_WheelSetup : AMachScreen
    {
        [SerializeField]
        [Mach(name = "IntroSteering_WheelRotation_AMachVertListController.amachcontroller_properties.json")]
        private MachVerticalList_Wrapper m_rotation_selector;

        List<int> m_steering_ranges; //the allowable values for the rotation range
        int m_steering_range_idx;    //current rotation idx

        List<string> m_rotation_range; //text representation of steering_ranges

        /// <summary>
        /// The id of the single sub data element shown by the selector.
        /// </summary>
        const string DEVICE_ROTATION_RANGE_ID = "Device Rotation Range";

        #region Mach methods
        protected override void mach_init()
        {
            base.mach_init();

            m_rotation_range = new List<string>();
            m_steering_ranges = new List<int>(Options_ControllerSettingsHandler.GetWheelRotationRangeList());
            for (int i = 0; i < m_steering_ranges.Count; i++)
            {
                m_rotation_range.Add(string.Format("{0}°", m_steering_ranges[i]));
            }

            // Only player 0's settings are read.
            DORNEMEX.GameState.Settings.PerPlayerSettings t_per_player_settings = GSProxy.playerState.GetPerPlayerSettingsData(0);
            m_steering_range_idx = Options_ControllerSettingsHandler.FindSteeringRangeIdx(t_per_player_settings.steeringRange);
            // The two flags tell the selector whether the start index is already at the first or
            // the last range.
            m_rotation_selector.InitVisuals(m_steering_range_idx <= 0, m_steering_range_idx >= m_steering_ranges.Count - 1, m_anim_system);

            // The current choice is passed as the index in string form.
            m_rotation_selector.SetData(MachDataElementUtil.MakeVListSubDataElement(DEVICE_ROTATION_RANGE_ID,
						MachDataElementUtil.CreateControlNodes( m_rotation_range.ToArray() ),
						m_steering_range_idx.ToString()));

            m_rotation_selector.OnSelected();
       
            m_msg_handler_registry.RegisterAction("Increment", increment);
            m_msg_handler_registry.RegisterAction("Decrement", decrement);

            m_msg_handler_registry.RegisterRequest<int>("GetSteeringRange", get_steering_range);
        }
        #endregion

        #region private Methods

        private IEnumerator increment()
        {
            m_steering_range_idx++;
            // Clamps at the last index. For example, with 4 ranges at index 3, the index goes to 4
            // and then back to 3.
            while (m_steering_range_idx >= m_steering_ranges.Count)
            {
                m_steering_range_idx--;
            }

            //yup this has to happen everytime the idx changes with this awful vert list implementation
            m_rotation_selector.SetData(MachDataElementUtil.MakeVListSubDataElement(DEVICE_ROTATION_RANGE_ID,
                        MachDataElementUtil.CreateControlNodes(m_rotation_range.ToArray()),
                        m_steering_range_idx.ToString()));
            // The flag is true once the last range is reached.
            yield return m_rotation_selector.Increment(m_steering_range_idx >= m_steering_ranges.Count - 1);
        }

        private IEnumerator decrement()
        {
            m_steering_range_idx--;
            // Clamps at zero, so decrementing from index 0 leaves it at 0.
            while (m_steering_range_idx < 0)
            {
                m_steering_range_idx++;
            }

            //yup this has to happen everytime the idx changes with this awful vert list implementation
            m_rotation_selector.SetData(MachDataElementUtil.MakeVListSubDataElement(DEVICE_ROTATION_RANGE_ID,
                        MachDataElementUtil.CreateControlNodes(m_rotation_range.ToArray()),
                        m_steering_range_idx.ToString()));
            yield return m_rotation_selector.Decrement(m_steering_range_idx <= 0);
        }

        private int get_steering_range()
        {
            // Returns the degrees value at the current index, for example the entry the label list
            // shows as selected.
            return m_steering_ranges[m_steering_range_idx];
        }

        #endregion
    }
}
