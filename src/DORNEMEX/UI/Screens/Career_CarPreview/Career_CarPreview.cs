/*
 * Displays a car preview menu that is driven entirely by named messages from its handler.
 * mach_init binds each message name to a private method, set_buttons builds one prefab button per
 * entry and hands them to the vertical menu, and GetSelected reads back the payload of whichever
 * button is highlighted. SetTitle and SetPaintScheme only change text, and the paint scheme arrows
 * follow whether that text is empty. OnInteract is a coroutine, so the caller can wait for the
 * menu's interaction to finish before it asks for the selection.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using TMPro;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Career_CarPreview
{
    /// <summary>
    /// One button of the car preview.
    /// </summary>
    public struct CarPreviewButton
    {
        /// <summary>
        /// The label is the button text; the payload is what GetSelected hands back when this
        /// button is the one chosen.
        /// </summary>
        public string label;
        public Career_CarPreviewReturn.ReturnValue payload;

        public CarPreviewButton(string _label, Career_CarPreviewReturn.ReturnValue _payload)
        {
            label = _label;
            payload = _payload;
        }
    }

    /// <summary>
    /// The view over the garage car: a title, the paint scheme being shown (with arrows when
    /// there is a choice) and a vertical list of buttons.
    /// </summary>
    public class Career_CarPreview : AMachScreen
    {
        [SerializeField] private PopupVerticalMenuController_N19 m_menu;
        [SerializeField] private Transform m_attach_point;
        [SerializeField] private PopupMenuButton m_button_prefab;
        [SerializeField] private TextMeshProUGUI m_title_text;
        [SerializeField] private TextMeshProUGUI m_paint_scheme_text;
        [SerializeField] private GameObject m_paint_scheme_arrows;

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<string>("SetTitle", set_title);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetPaintScheme", set_paint_scheme);
            m_msg_handler_registry.RegisterImmediateAction<List<CarPreviewButton>>("SetButtons", set_buttons);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", () => m_menu.SelectUp());
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", () => m_menu.SelectDown());
            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);
            m_msg_handler_registry.RegisterRequest<Career_CarPreviewReturn.ReturnValue>("GetSelected", get_selected);
        }

        private void set_title(string title)
        {
            m_title_text.text = title;
        }

        /// <summary>
        /// An empty name hides the paint scheme line and its arrows.
        /// </summary>
        private void set_paint_scheme(string scheme_name)
        {
            m_paint_scheme_text.text = scheme_name;
            // A null name also counts as empty, so the arrows are only shown while a scheme
            // counter is being displayed.
            m_paint_scheme_arrows.SetActive(!string.IsNullOrEmpty(scheme_name));
        }

        private void set_buttons(List<CarPreviewButton> button_params)
        {
            var buttons = new List<PopupMenuButton>();
            var elements = new List<PopupMenuDataElement_N19>();
            for (int i = 0; i < button_params.Count; ++i)
            {
                // Each button is a new prefab instance parented with worldPositionStays false, so
                // it takes the attach point's layout instead of keeping its world position.
                PopupMenuButton button = Instantiate(m_button_prefab);
                button.transform.SetParent(m_attach_point, false);
                buttons.Add(button);

                var element = new PopupMenuDataElement_N19(button_params[i].label);
                // The payload travels with the menu element, so get_selected can return it without
                // keeping a separate index.
                element.SetPayload(button_params[i].payload);
                elements.Add(element);
            }

            // The first entry starts selected, so button_params must hold at least one entry; an
            // empty list fails when elements[0] is read.
            m_menu.Initialize(elements, buttons, elements[0].GetId(), m_anim_system);
        }

        private IEnumerator on_interact()
        {
            yield return m_menu.Interact();
        }

        private Career_CarPreviewReturn.ReturnValue get_selected()
        {
            return m_menu.GetSelectedPayload<Career_CarPreviewReturn.ReturnValue>();
        }
    }
}
