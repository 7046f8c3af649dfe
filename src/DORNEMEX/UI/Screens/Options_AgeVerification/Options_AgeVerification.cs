/*
 * Lets the user enter a birth date as three rows of choices, month, day and year, each starting on
 * the default birthday from AgeGate. The handler moves between rows with SelectUp and SelectDown,
 * changes a value with the SelectLeft and SelectRight coroutines, and reads the chosen date
 * through the GetMonth, GetDay and GetYear requests. The day row is resized only when a caller
 * sends SetDayList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.UI;

using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.ElementControllers;

using DORNEMEX.AudioSystem;

using TMPro;

namespace DORNEMEX.UI.Screens.Options_AgeVerification
{
    public class Options_AgeVerification : AMachScreen
    {
        [SerializeField]
        MachBasicVerticalListController m_race_settings_controller;

        /// <summary>
        /// Row ids shared by the list entries and every payload lookup below.
        /// </summary>
        readonly string MONTH_ID = "Month";
        readonly string DAY_ID = "Day";
        readonly string YEAR_ID = "Year";

        [SerializeField]
        private Animator m_anim;
        private readonly string ANIM_TRANSITION_ON = "TransitionOn";
        private readonly string ANIM_TRANSITION_OFF = "TransitionOff";

        #region VLIST_GET_RESPONSES
        private void select_up()
        {
            m_race_settings_controller.SelectUp();
        }

        private void select_down()
        {
            m_race_settings_controller.SelectDown();
        }

        private IEnumerator select_left()
        {
            yield return m_race_settings_controller.SelectLeft();
        }

        private IEnumerator select_right()
        {
            yield return m_race_settings_controller.SelectRight();
        }

        private int get_payload_by_id(string id)
        {
            return m_race_settings_controller.GetPayloadById<int>(id);
        }

        private int get_month()
        {
            // List is zero-based, so offset by 1 when you're getting the month from the list.
            return m_race_settings_controller.GetPayloadById<int>(MONTH_ID) + 1;
        }

        private int get_day()
        {
            return m_race_settings_controller.GetPayloadById<int>(DAY_ID);
        }

        private int get_year()
        {
            return m_race_settings_controller.GetPayloadById<int>(YEAR_ID);
        }

        /// <summary>
        /// DateTime.DaysInMonth needs a month from 1 to 12, which get_month's offset provides; the
        /// day row is trimmed to the real month length, so February gives 28 or 29 choices by leap
        /// year and April gives 30. Nothing here reruns it when the month or year changes.
        /// </summary>
        private IEnumerator set_day_list()
        {
            int days_in_month = DateTime.DaysInMonth(get_year(), get_month());
            m_race_settings_controller.SetSubControlNumberOfChoices(DAY_ID, days_in_month);
            yield break;
        }
        #endregion

        private void init_settings_controller()
        {
            // Display names only; the month row's payloads are the indexes 0 to 11 from
            // Enumerable.Range.
            string[] month_displays = new string[]
            {
                "January", "February", "March", "April",
                "May", "June", "July", "August",
                "September", "October", "November", "December",
            };

            List<MachVListSubDataElement> my_data = new List<MachVListSubDataElement>();

            var birthdate = AgeGate.GetDefaultBirthday();
            // The starting choice is passed as text matching a payload, so the month uses
            // birthdate.Month - 1 to land on its zero-based index.
            my_data.Add(MachDataElementUtil.MakeVListSubDataElement(MONTH_ID, MachDataElementUtil.CreateControlNodes(Enumerable.Range(0, month_displays.Length).ToArray(), month_displays), (birthdate.Month - 1).ToString()));
            // The day row always starts with 31 choices, 1 through 31, until SetDayList changes
            // it.
            my_data.Add(MachDataElementUtil.MakeVListSubDataElement(DAY_ID, MachDataElementUtil.CreateControlNodes(1, 31, 1), birthdate.Day.ToString()));
            // Years run from 125 years before the default birthday's year up to that year in steps
            // of 1, which is 126 choices.
            my_data.Add(MachDataElementUtil.MakeVListSubDataElement(YEAR_ID, MachDataElementUtil.CreateControlNodes(birthdate.Year-125, birthdate.Year, 1), birthdate.Year.ToString()));

            // The month row, first in the list, starts selected.
            string sel_id = ((IMachMenuButtonDisplayable)my_data[0]).GetId();

            m_race_settings_controller.Initialize(my_data, sel_id, m_anim_system);
        }

        #region MACH_OVERRIDES
        protected override void mach_init()
        {
            // Built before the message handlers are registered, so every request reads an
            // initialized list.
            init_settings_controller();

            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            // Left and right are coroutines and so are registered as actions, unlike the immediate
            // up and down moves.
            m_msg_handler_registry.RegisterAction("SelectLeft", select_left);
            m_msg_handler_registry.RegisterAction("SelectRight", select_right);

            m_msg_handler_registry.RegisterRequest<string, int>("GetPayloadById", get_payload_by_id);
            m_msg_handler_registry.RegisterRequest<int>("GetMonth", get_month);
            m_msg_handler_registry.RegisterRequest<int>("GetDay", get_day);
            m_msg_handler_registry.RegisterRequest<int>("GetYear", get_year);

            m_msg_handler_registry.RegisterAction("SetDayList", set_day_list);
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();

            DORNEMEXAnimator transition_on = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_ON, false);
            yield return m_anim_system.PlayTransition(transition_on, false);
        }

        protected override IEnumerator mach_transition_off()
        {
            // The close animation plays only after the base transition-off has finished.
            yield return base.mach_transition_off();

            DORNEMEXAnimator transition_off = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_OFF, false);
            yield return m_anim_system.PlayTransition(transition_off, false);
        }
        #endregion
    }
}
