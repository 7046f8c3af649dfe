/*
 * Builds the chassis purchase screen: a vertical menu of chassis choices, each carrying its
 * ChassisDisplay as payload, alongside the wallet, cost, track list and upcoming-track displays.
 * Everything is driven through named messages registered in mach_init. "InitializeDisplay" builds
 * the menu, the navigation messages move its selection, and the "GetSelectedPayload" request
 * returns the chosen chassis. Button visuals are kept in m_visual_list between calls, created only
 * up to the menu's visible size and trimmed when fewer chassis are given.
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

namespace DORNEMEX.UI.Screens.Career_PurchaseChassis
{
    using DORNEMEX.Game.Logic.Misc;
    using DORNEMEX.GameState;
    using DORNEMEX.UI.MachUI;
    using DORNEMEX.UI.Elements;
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

    public class Career_PurchaseChassis : AMachScreen
    {
        [SerializeField]
        private TextMeshProUGUI m_wallet_text;

        [SerializeField]
        private PopupVerticalMenuController_N19 m_list_controller;

        [SerializeField]
        private Transform m_button_attach_point;

        [SerializeField]
        private PopupMenuButton m_visual_prefab;

        [SerializeField]
        private TextMeshProUGUI m_track_list_text;

        [SerializeField]
        private Image m_cost_display_background;

        [SerializeField]
        private TextMeshProUGUI m_cost_text;

        [SerializeField]
        private UpcomingTrackDisplay[] m_upcoming_tracks;

        /// <summary>
        /// Accept prompt; set_unaffordable_display hides it.
        /// </summary>
        [SerializeField]
        private MUI_ButtonPrompt m_accpet_button;

        /// <summary>
        /// Extra objects shown or hidden together by "ActivatePostseasonDisplay".
        /// </summary>
        [SerializeField]
        private GameObject[] m_postseason_displays;

        /// <summary>
        /// Held as a field so visuals created by one "InitializeDisplay" are reused by the next
        /// instead of being created again.
        /// </summary>
        private List<PopupMenuButton> m_visual_list = new List<PopupMenuButton>();

        private void select_up()
        {
            m_list_controller.SelectUp();
        }

        private void select_down()
        {
            m_list_controller.SelectDown();
        }

        private IEnumerator on_interact()
        {
            yield return m_list_controller.Interact();
        }

        private void activate_postseason_displays(bool enable)
        {
            foreach (GameObject obj in m_postseason_displays)
            {
                obj.SetActive(enable);
            }
        }

        /// <summary>
        /// Answers the "GetSelectedPayload" request with the ChassisDisplay stored on the selected
        /// menu entry.
        /// </summary>
        private ChassisDisplay get_selected_payload()
        {
            return m_list_controller.GetSelectedPayload<ChassisDisplay>();
        }

        private void init_display(List<ChassisDisplay> available_chassis)
        {
            init_buttons(available_chassis);
        }

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            m_msg_handler_registry.RegisterImmediateAction<List<ChassisDisplay>>("InitializeDisplay", init_display);
            m_msg_handler_registry.RegisterImmediateAction<List<string>>("UpdateTrackList", set_track_list);
            m_msg_handler_registry.RegisterImmediateAction<int>("UpdateDisplay", set_cost_text);
            m_msg_handler_registry.RegisterImmediateAction("SetDisplayAsUnaffordable", set_unaffordable_display);
            m_msg_handler_registry.RegisterImmediateAction<List<UpcomingTrackInfo>>("SetUpcomingDisplay", set_upcoming_tracks_display);
            m_msg_handler_registry.RegisterImmediateAction<int>("SetWallet", set_wallet_text);
            m_msg_handler_registry.RegisterImmediateAction<bool>("ActivatePostseasonDisplay", activate_postseason_displays);
            // Registered as an action rather than an immediate one because on_interact is a
            // coroutine that yields the menu's own interaction.
            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);

            //requests
            m_msg_handler_registry.RegisterRequest<ChassisDisplay>("GetSelectedPayload", get_selected_payload);
        }

        /// <summary>
        /// Creates one data element per chassis but only as many visuals as the menu can show. For
        /// example, start with a visible size of 4 and an empty m_visual_list. Then 6 chassis give
        /// 6 data elements and 4 visuals, and the visible size stays 4. 2 chassis give 2 of each,
        /// and the visible size is lowered to 2.
        /// </summary>
        private void init_buttons(List<ChassisDisplay> available_chassis)
        {
            int max_displayable_chassis = m_list_controller.GetVisibleListSize();
            List<PopupMenuDataElement_N19> data_list = new List<PopupMenuDataElement_N19>();
            for (int i = 0; i < available_chassis.Count; ++i)
            {
                data_list.Add(make_data_card(available_chassis[i]));

                if (m_visual_list.Count < max_displayable_chassis)
                {
                    m_visual_list.Add(instantiate_visual_element());
                }
            }

            //this would change the VISIBLE LIST to be smaller. Not the actual list of items available.
            if (max_displayable_chassis > Math.Min(m_visual_list.Count, data_list.Count))
            {
                m_list_controller.SetVisibleListSize(Math.Min(m_visual_list.Count, data_list.Count));
            }

            if (m_visual_list.Count > data_list.Count)
            {
                // Removes visuals from the end, destroying each object, until there are no more
                // visuals than data elements.
                int i = m_visual_list.Count - 1;
                while(m_visual_list.Count > data_list.Count)
                {
                    Destroy(m_visual_list[i].gameObject);
                    m_visual_list.RemoveAt(i);
                    i -= 1;
                }
            }

            // The first chassis is the starting selection.
            m_list_controller.Initialize(data_list, m_visual_list, data_list[0].GetId(), m_anim_system);
        }

        private PopupMenuButton instantiate_visual_element()
        {
            PopupMenuButton new_elem = Instantiate<PopupMenuButton>(m_visual_prefab);
            new_elem.transform.SetParent(m_button_attach_point);
            new_elem.transform.localPosition = Vector3.zero;
            new_elem.transform.localScale = Vector3.one;
            return new_elem;
        }

        private PopupMenuDataElement_N19 make_data_card(ChassisDisplay chassis)
        {
            // The chassis name becomes the button title.
            PopupMenuDataElement_N19 output = make_chassis_card_data_helper(chassis, chassis.name, chassis.chassisImage);
            return output;
        }

        private PopupMenuDataElement_N19 make_chassis_card_data_helper(ChassisDisplay chassis, string title, Sprite image)
        {
            // The element's id is the chassis type as a string, with the name as its title. The
            // whole ChassisDisplay is stored as payload for get_selected_payload.
            PopupMenuDataElement_N19 output = new PopupMenuDataElement_N19(chassis.type.ToString(), title);
            output.SetPayload<ChassisDisplay>(chassis);
            return output;
        }

        #region Visual Updating

        private void set_track_list(List<string> track_list)
        {
            // Joins names with ", ", so ["A", "B", "C"] gives "A, B, C"; an empty list shows "--"
            // instead.
            string track_list_str = string.Empty;
            for(int i = 0; i < track_list.Count; ++i)
            {
                track_list_str += track_list[i];
                if (i < (track_list.Count - 1))
                {
                    track_list_str += ", ";
                }
            }

            if (track_list.Count == 0)
            {
                track_list_str = "--";
            }

            m_track_list_text.text = track_list_str;
        }

        private void set_cost_text(int cost)
        {
            // Cost and wallet are both formatted by StringUtil.MakeCashString.
            m_cost_text.text = StringUtil.MakeCashString(cost);
        }

        private void set_unaffordable_display()
        {
            // Hides the accept prompt and tints the cost background with the style supplier's junk
            // colour, so the unaffordable state shows on both.
            m_accpet_button.gameObject.SetActive(false);
            m_cost_display_background.color = MachStyleSupplier.junkColor;
        }

        private void set_upcoming_tracks_display(List<UpcomingTrackInfo> list_of_tracks)
        {
            // Fills slots up to the shorter of the list and the slot array, so extra tracks or
            // extra slots are left untouched.
            for(int i = 0; i < list_of_tracks.Count && i < m_upcoming_tracks.Length; ++i)
            {
                UpcomingTrackInfo track_info = list_of_tracks[i];
                // A negative race_count marks a next-season slot rather than a race.
                if (track_info.race_count < 0)
                {
                    m_upcoming_tracks[i].SetNextSeason();
                }
                else
                {
                    // The race number is shown one higher than race_count, so race_count 0 is
                    // shown as 1.
                    m_upcoming_tracks[i].SetTrackInfo(track_info.race_count + 1, track_info.track_name, track_info.track_type);
                }
            }
        }

        private void set_wallet_text(int amount)
        {
            m_wallet_text.text = StringUtil.MakeCashString(amount);
        }
        #endregion
    }
}
