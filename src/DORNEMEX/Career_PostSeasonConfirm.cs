/*
 * Builds the post-season confirmation screen. It shows the coming season's number, one card per
 * joined series and a vertical menu of buttons. Its handler drives it only through named messages
 * registered in mach_init: it sets the subtitle, fills the cards and builds the menu. It then
 * moves the selection up or down and reads the selected button's ReturnValue back through the
 * "GetSelected" request. Navigation only makes sense after "SetButtons" has initialized m_menu
 * with matching visual and data lists.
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

    public class Career_PostSeasonConfirm : AMachScreen
    {
        [SerializeField]
        private TextMeshProUGUI m_sub_title_text;

        [SerializeField]
        private PopupVerticalMenuController_N19 m_menu;

        [SerializeField]
        private Transform m_attach_point;

        [SerializeField]
        private PopupMenuButton m_visual_prefab;

        /// <summary>
        /// Fixed set of card slots from the scene; the slot count caps how many series can show,
        /// and any series past the last slot is not displayed.
        /// </summary>
        [SerializeField]
        private NewSeasonSeriesCard[] m_new_season_series_cards;


        /// <summary>
        /// Immediate actions are plain methods run at once. "OnInteract" is registered as an action
        /// because on_interact is a coroutine. "GetSelected" is a request, so the handler can read
        /// a value back with GetValue. The string keys must match the ones the handler sends.
        /// </summary>
        protected override void mach_init()
        {
            base.mach_init();

            m_msg_handler_registry.RegisterImmediateAction<List<SeriesDisplayParams>>("SetupSeriesCards", setup_series_cards);
            m_msg_handler_registry.RegisterImmediateAction<int>("UpdateSeasonCount", update_season);
            m_msg_handler_registry.RegisterImmediateAction<List<ButtonDisplayParams>>("SetButtons", set_buttons);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);

            m_msg_handler_registry.RegisterRequest<Career_PostSeasonConfirmReturn.ReturnValue>("GetSelected", get_selected_payload);
        }

        private void select_up()
        {
            m_menu.SelectUp();
        }

        private void select_down()
        {
            m_menu.SelectDown();
        }

        private IEnumerator on_interact()
        {
            yield return m_menu.Interact();
        }

        private Career_PostSeasonConfirmReturn.ReturnValue get_selected_payload()
        {
            return m_menu.GetSelectedPayload<Career_PostSeasonConfirmReturn.ReturnValue>();
        }

        private void update_season(int season_count)
        {
            // For season_count 3 the subtitle reads "Here's your lineup for season 3." with "Ready
            // to start?" on the next line.
            m_sub_title_text.text = string.Format("Here's your lineup for season {0}.\nReady to start?", season_count);
        }

        private void setup_series_cards(List<SeriesDisplayParams> series_card_infos)
        {
            // Iterates over the card slots, not the input list: with 4 slots and 2 series, slots 0
            // and 1 are shown and updated while slots 2 and 3 are hidden.
            for (int i = 0; i < m_new_season_series_cards.Length; ++i)
            {
                bool has_series = i < series_card_infos.Count;

                m_new_season_series_cards[i].gameObject.SetActive(has_series);
                if (has_series)
                {
                    m_new_season_series_cards[i].UpdateCard(series_card_infos[i].team, series_card_infos[i].carNum);
                }
            }
        }

        private void set_buttons(List<ButtonDisplayParams> displayParam)
        {
            // An empty list hides the whole menu and leaves it uninitialized.
            if (displayParam.Count <= 0)
            {
                m_menu.gameObject.SetActive(false);
                return;
            }

            List<PopupMenuButton> visual_list = new List<PopupMenuButton>();
            List<PopupMenuDataElement_N19> data_list = new List<PopupMenuDataElement_N19>();
            for (int i = 0; i < displayParam.Count; ++i)
            {
                // Hidden entries get neither a visual nor a data element, so the two lists stay
                // the same length and line up by index.
                if (displayParam[i].show)
                {
                    visual_list.Add(instantiate_vertical_button());
                    data_list.Add(make_data_element(displayParam[i].returnValue, displayParam[i].buttonTitle));
                }
            }

            // The first shown entry becomes the starting selection; with the handler's list that
            // is "Start Season".
            string starting_selection = data_list[0].GetId();

            m_menu.Initialize(data_list, visual_list, starting_selection, m_anim_system);
        }

        private PopupMenuButton instantiate_vertical_button()
        {
            PopupMenuButton new_elem = Instantiate<PopupMenuButton>(m_visual_prefab);
            // SetParent keeps the world transform by default, so local position and scale are
            // reset afterwards to sit exactly at the attach point at unit scale.
            new_elem.transform.SetParent(m_attach_point);
            new_elem.transform.localPosition = Vector3.zero;
            new_elem.transform.localScale = Vector3.one;
            return new_elem;
        }

        private PopupMenuDataElement_N19 make_data_element(Career_PostSeasonConfirmReturn.ReturnValue payload, string button_text)
        {
            // The button text becomes the element's label, and the ReturnValue payload is what
            // get_selected_payload later reads back for the selected entry.
            PopupMenuDataElement_N19 output =  new PopupMenuDataElement_N19(button_text);
            output.SetPayload<Career_PostSeasonConfirmReturn.ReturnValue>(payload);
            return output;
        }
    }
}
