/*
 * Shows the career sponsor choice as a horizontal row of sponsor cards. The screen runs only
 * through named messages registered in mach_init, which a handler sends as strings.
 * "CreateDisplay" turns each SponsorDisplayInfo into a card data element whose payload is the
 * sponsor id. It then creates the visual cards, lays them out once and passes the data to the tile
 * controller. Moving left or right and interacting go straight to that controller, and
 * "GetSelectedPayload" reads the chosen SponsorId back from it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.AudioSystem;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Career_SponsorSelection
{
    public class Career_SponsorSelection : AMachScreen
    {
        [SerializeField]
        SponsorHorizontalListController m_tile_controller = null;

        [SerializeField]
        Transform m_button_attach_point = null;

        [SerializeField]
        HorizontalLayoutGroup m_visual_layout_group = null;

        [SerializeField]
        SponsorCard m_visual_prefab = null;

        [SerializeField]
        TMPro.TextMeshProUGUI m_season_length = null;

        /// <summary>
        /// Each string key is the message name a handler must use, and its generic type must match
        /// the argument or answer the handler passes. "OnInteract" is registered with
        /// RegisterAction because it returns a coroutine that can be awaited.
        /// </summary>
        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<string>("SetTitle", set_title);
            m_msg_handler_registry.RegisterImmediateAction<int>("SetSeasonLength", set_season_legnth);
            m_msg_handler_registry.RegisterImmediateAction<List<SponsorDisplayInfo>>("CreateDisplay", create_sponsor_tiles);
            m_msg_handler_registry.RegisterImmediateAction("SelectLeft", select_left);
            m_msg_handler_registry.RegisterImmediateAction("SelectRight", select_right);
            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);
            m_msg_handler_registry.RegisterRequest<SponsorId>("GetSelectedPayload", get_selected_payload);
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();
        }

        void select_left()
        {
            m_tile_controller.SelectLeft();
        }

        void select_right()
        {
            m_tile_controller.SelectRight();
        }

        IEnumerator on_interact()
        {
            yield return m_tile_controller.Interact();
        }

        /// <summary>
        /// The sponsor id is stored as the card's payload, which is how get_selected_payload can
        /// return a SponsorId later.
        /// </summary>
        SponsorCardDataElement make_sponsor_data(SponsorDisplayInfo display)
        {
            var sponsor_card = MachDataElementUtil.MakeSponsorCardDataElement(display.sponsorDisplay);
            sponsor_card.SetPayload(display.sponsorDisplay.id);
            return sponsor_card;
        }

        void create_sponsor_tiles(List<SponsorDisplayInfo> display_list)
        {
            var card_list = new List<SponsorCard>();
            var data_list = new List<SponsorCardDataElement>();
            foreach (var display in display_list)
            {
                data_list.Add(make_sponsor_data(display));
            }

            // The number of cards is the smaller of the sponsor count and the controller's visible
            // size. For example, 5 sponsors with 3 visible slots give 3 cards, and 2 sponsors with
            // 3 slots give 2 cards.
            int testcount = data_list.Count < m_tile_controller.GetVisibleListSize() ? data_list.Count : m_tile_controller.GetVisibleListSize();
            if (card_list == null || card_list.Count < testcount)
            {
                int i = 0;
                for (; i < testcount; i++)
                {
                    card_list.Add(instantiate_visual_element());
                }

                // After the loop, i equals the number of cards made. If fewer were made than the
                // controller shows, its visible size is reduced to match, so with 2 sponsors and 3
                // slots it becomes 2.
                if (i < m_tile_controller.GetVisibleListSize())
                {
                    m_tile_controller.SetVisibleListSize(i);
                }
            }

            // The first sponsor starts selected, and an empty list gives an empty default id.
            string default_id = data_list.Count > 0 ? data_list[0].GetId() : string.Empty;

            // The layout group is switched on only for one forced rebuild that places the new
            // cards. It is then turned off so it no longer sets the positions of its children.
            m_visual_layout_group.enabled = true;
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_visual_layout_group.gameObject.GetComponent<RectTransform>());
            m_visual_layout_group.enabled = false;

            m_tile_controller.Initialize(data_list, default_id, m_anim_system);
        }

        SponsorId get_selected_payload()
        {
            return m_tile_controller.GetSelectedPayload<SponsorId>();
        }

        void set_title(string title_text)
        {
            m_tile_controller.SetTitle(title_text);
        }

        void set_season_legnth(int count)
        {
            m_season_length.text = count + " Races";
        }

        /// <summary>
        /// SetParent keeps the world transform by default, so the local position and scale are
        /// reset afterwards to place the card at the attach point at normal size.
        /// </summary>
        SponsorCard instantiate_visual_element()
        {
            var inst = Instantiate(m_visual_prefab);
            inst.transform.SetParent(m_button_attach_point);
            inst.transform.localPosition = Vector3.zero;
            inst.transform.localScale = Vector3.one;

            return inst;
        }
    }
}
