using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DORNEMEX.GameState;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Options_ControllerSettings
{
    /// <summary>
    /// The controller settings tab: the wheel rotation range of player 1 (the range the wheel
    /// setup sets too). The change stays on the row until the options save it
    /// (cancel_changes(true)) or drop it (cancel_changes(false)).
    /// </summary>
    public class Options_ControllerSettingsHandler : AMachScreenHandler<HandlerReturn>
    {
        private const string TAB_NAME = "Controller";

        private const int PLAYER_IDX = 0;

        /// <summary>
        /// Degrees lock to lock, lowest first.
        /// </summary>
        private static readonly IList<int> WHEEL_ROTATION_RANGES = new ReadOnlyCollection<int>(new[] { 180, 270, 360, 450, 540, 630, 720, 810, 900 });

        /// <summary>
        /// The range the row showed when it was last loaded or saved.
        /// </summary>
        private int m_shown;

        public Options_ControllerSettingsHandler() : base(typeof(Options_ControllerSettings).ToString(), HandlerAction.HA_PRESENT)
        {
        }

        public static IList<int> GetWheelRotationRangeList()
        {
            return WHEEL_ROTATION_RANGES;
        }

        /// <summary>
        /// The index of the offered range nearest to the degrees (the lower of two as near).
        /// </summary>
        public static int FindSteeringRangeIdx(int steering_range)
        {
            int best_idx = 0;
            for (int i = 1; i < WHEEL_ROTATION_RANGES.Count; i++)
            {
                if (System.Math.Abs(WHEEL_ROTATION_RANGES[i] - steering_range) < System.Math.Abs(WHEEL_ROTATION_RANGES[best_idx] - steering_range))
                {
                    best_idx = i;
                }
            }
            return best_idx;
        }

        protected override string get_tab_name()
        {
            return TAB_NAME;
        }

        protected override void mach_init()
        {
            m_screen.DoImmediateAction("InitializeButtons", GSProxy.playerState.GetPerPlayerSettingsData(PLAYER_IDX).steeringRange);
            m_shown = m_screen.GetValue<int>("GetSteeringRange");
        }

        protected override IEnumerator mach_update()
        {
            while (true)
            {
                if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                }
                else if (m_input_state.LEFT)
                {
                    yield return m_screen.DoAction("SelectLeft");
                }
                else if (m_input_state.RIGHT)
                {
                    yield return m_screen.DoAction("SelectRight");
                }
                yield return null;
            }
        }

        public override HandlerReturn GetExitValue()
        {
            return new HandlerReturn(HandlerAction.HA_EXIT);
        }

        protected override bool changes_were_made()
        {
            return m_screen.GetValue<int>("GetSteeringRange") != m_shown;
        }

        protected override IEnumerator cancel_changes(bool save)
        {
            if (save)
            {
                m_shown = m_screen.GetValue<int>("GetSteeringRange");
                GSProxy.playerState.GetPerPlayerSettingsData(PLAYER_IDX).steeringRange = m_shown;
            }
            else
            {
                m_screen.DoImmediateAction("InitializeButtons", m_shown);
            }
            yield break;
        }
    }
}
