/*
 * Shows the store screen that its handler drives through messages. The handler sends a title and a
 * product list with descriptions, moves the selection left or right, and reads back the selected
 * product's payload. After each change that can alter the selection, the description is looked up
 * by that payload's index, so the descriptions must stay in the same order as the products. The
 * product list animates in after the base screen's transition and animates out before it.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Common_Store
{
    /// <summary>
    /// The store: the platform's products side by side, each with its name and its price or
    /// whether it is owned, and the selected product's description. A product's payload is its
    /// place in the handler's product list.
    /// </summary>
    public class Common_Store : AMachScreen
    {
        [SerializeField]
        private StoreHorizontalMenuController m_product_list;
        [SerializeField]
        private TextMeshProUGUI m_title_text;
        [SerializeField]
        private TextMeshProUGUI m_description_text;

        /// <summary>
        /// Replaced as a whole by each SetProducts message and indexed by the selected product's
        /// payload. Starting empty means a lookup before any products arrive falls outside the list
        /// and shows nothing.
        /// </summary>
        private List<string> m_descriptions = new List<string>();

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<string>("SetTitle", set_title);
            m_msg_handler_registry.RegisterImmediateAction<StoreDisplayInfo>("SetProducts", set_products);
            m_msg_handler_registry.RegisterImmediateAction("SelectLeft", select_left);
            m_msg_handler_registry.RegisterImmediateAction("SelectRight", select_right);
            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);
            m_msg_handler_registry.RegisterRequest<int>("GetSelectedProduct", get_selected_product);
        }

        /// <summary>
        /// The base transition finishes before the product list animates in, and
        /// mach_transition_off runs the same two steps in reverse order.
        /// </summary>
        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();
            yield return m_product_list.TransitionOn();
        }

        protected override IEnumerator mach_transition_off()
        {
            yield return m_product_list.TransitionOff();
            yield return base.mach_transition_off();
        }

        private void set_title(string title)
        {
            m_title_text.text = title;
        }

        /// <summary>
        /// The descriptions are stored before the list is rebuilt, so show_description reads the
        /// new descriptions for the newly selected product.
        /// </summary>
        private void set_products(StoreDisplayInfo info)
        {
            m_descriptions = info.descriptions;
            m_product_list.Initialize(info.products, info.selectedId, m_anim_system);
            show_description();
        }

        private void select_left()
        {
            m_product_list.SelectLeft();
            show_description();
        }

        private void select_right()
        {
            m_product_list.SelectRight();
            show_description();
        }

        private IEnumerator on_interact()
        {
            yield return m_product_list.Interact();
        }

        private int get_selected_product()
        {
            return m_product_list.GetSelectedPayload<int>();
        }

        private void show_description()
        {
            int idx = get_selected_product();
            // An index outside the list clears the text instead of throwing. For example, with 3
            // descriptions a payload of 3 or -1 shows an empty description.
            m_description_text.text = idx >= 0 && idx < m_descriptions.Count ? m_descriptions[idx] : string.Empty;
        }
    }
}
