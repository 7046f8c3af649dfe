/*
 * Builds the popup screen's menu and answers messages sent to it by name. The handler must send
 * SetDisplay first. It sets the texts and icons and creates one button for each option that is not
 * hidden, in the order 1, 2, 3. Each button carries its OptionChosen value as a payload. SelectUp
 * and SelectDown move the list selection. GetSelectedOption reads the selected button's payload,
 * HowManyOptions reports the selectable count, and OnInteract forwards to the list's interaction
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using DORNEMEX.UI.ElementControllers;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI;
using DORNEMEX.Input;
using DORNEMEX.UI.Elements;

namespace DORNEMEX.UI.Screens.Popups.MachPopup
{
    public class MachPopup : AMachScreen
    {
        [SerializeField]
        private PopupVerticalMenuController_N19 m_list;
        [SerializeField]
        private TextMeshProUGUI m_title_text;
        [SerializeField]
        private TextMeshProUGUI m_message_text;
        [SerializeField]
        private MUI_ButtonPrompt m_accept_button;
        [SerializeField]
        private MUI_ButtonPrompt m_cancel_button;
        [SerializeField]
        private PopupMenuButton m_button_prefab;
        [SerializeField]
        private Transform m_button_attach_point;
        [SerializeField]
        private GameObject m_alert_icon;
        [SerializeField]
        private GameObject m_question_icon;

        private const bool IS_SKIPPABLE = false;
        private const bool IS_LOOPING = false;

        protected override void mach_init()
        {
            base.mach_init();

            // register msg actions
            m_msg_handler_registry.RegisterImmediateAction<PopupDisplayParams>("SetDisplay", set_display);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);

            // register requests
            m_msg_handler_registry.RegisterRequest<OptionChosen>("GetSelectedOption", get_selected_option);
            // The list's own method is registered, so the count reflects whatever the last
            // SetDisplay put into the list.
            m_msg_handler_registry.RegisterRequest<int>("HowManyOptions", m_list.GetSelectableElementCount);
        }

        private void select_up()
        {
            m_list.SelectUp();
        }

        private void select_down()
        {
            m_list.SelectDown();
        }

        private IEnumerator on_interact()
        {
            yield return m_list.Interact();
        }

        private OptionChosen get_selected_option()
        {
            return m_list.GetSelectedPayload<OptionChosen>();
        }

        /// <summary>
        /// SetParent keeps the world transform by default, so local position and scale are reset
        /// afterwards to place the button exactly at the attach point at its prefab size.
        /// </summary>
        private PopupMenuButton instantiate_vertical_button()
        {
            PopupMenuButton button = GameObject.Instantiate(m_button_prefab);
            button.transform.SetParent(m_button_attach_point);
            button.transform.localPosition = Vector3.zero;
            button.transform.localScale = Vector3.one;
            return button;
        }

        /// <summary>
        /// The payload is the option enum itself, which is how get_selected_option maps the
        /// selected button back to OPTION1, OPTION2 or OPTION3.
        /// </summary>
        private PopupMenuDataElement_N19 make_data_element(OptionChosen option_number, string button_text)
        {
            var dataElement = new PopupMenuDataElement_N19(button_text);
            dataElement.SetPayload(option_number);
            return dataElement;
        }

        private void set_display(PopupDisplayParams displayParam)
        {
            var menu_buttons = new List<PopupMenuButton>();
            var menu_data_elements = new List<PopupMenuDataElement_N19>();

            m_title_text.text = displayParam.titleText;
            m_message_text.text = displayParam.messageText;

            // Buttons are compacted, not positioned by slot. With option 1 shown, option 2 hidden
            // and option 3 shown, there are two buttons whose payloads are OPTION1 and OPTION3, so
            // the second button reports OPTION3.
            if (displayParam.option1State != PopupButtonState.HIDE)
            {
                menu_buttons.Add(instantiate_vertical_button());
                menu_data_elements.Add(make_data_element(OptionChosen.OPTION1, displayParam.option1Text));
            }
            if (displayParam.option2State != PopupButtonState.HIDE)
            {
                menu_buttons.Add(instantiate_vertical_button());
                menu_data_elements.Add(make_data_element(OptionChosen.OPTION2, displayParam.option2Text));
            }
            if(displayParam.option3State != PopupButtonState.HIDE)
            {
                menu_buttons.Add(instantiate_vertical_button());
                menu_data_elements.Add(make_data_element(OptionChosen.OPTION3, displayParam.option3Text));
            }

            // The first created option becomes the default selection, so at least one option must
            // be non-hidden or indexing the empty list throws.
            string default_id = menu_data_elements[0].GetId();
            m_list.Initialize(menu_data_elements, menu_buttons, default_id, m_anim_system);

            // The two icons are toggled independently, so both, either or neither can show.
            m_alert_icon.SetActive(displayParam.is_alert);
            m_question_icon.SetActive(displayParam.is_question);
        }
    }
}
