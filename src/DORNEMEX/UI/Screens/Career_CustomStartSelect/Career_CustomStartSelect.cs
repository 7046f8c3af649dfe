/*
 * Shows a list of start options together with the description of whichever one is highlighted.
 * SetOptions keeps the option list, builds one prefab button per option and selects the first. The
 * up and down messages move the menu selection and then rewrite the description, and GetSelected
 * returns the highlighted option's payload. The description is found by matching that payload
 * against the stored options, so the two lists must stay in step.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using TMPro;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Career_CustomStartSelect
{
    /// <summary>
    /// One start offered on the custom start screen.
    /// </summary>
    public struct CustomStartOption
    {
        public string label;
        public string description;
        /// <summary>
        /// This is what GetSelected returns, and it is also the key that links the highlighted
        /// button back to this option's description.
        /// </summary>
        public Career_CustomStartSelectReturnValue payload;

        public CustomStartOption(string _label, string _description, Career_CustomStartSelectReturnValue _payload)
        {
            label = _label;
            description = _description;
            payload = _payload;
        }
    }

    /// <summary>
    /// The custom start view: a vertical list of starts and the description of the selected one.
    /// Driven by "SetOptions", "SelectUp", "SelectDown", "OnInteract" and "GetSelected".
    /// </summary>
    public class Career_CustomStartSelect : AMachScreen
    {
        [SerializeField] private PopupVerticalMenuController_N19 m_menu;
        [SerializeField] private Transform m_attach_point;
        [SerializeField] private PopupMenuButton m_button_prefab;
        [SerializeField] private TextMeshProUGUI m_title_text;
        [SerializeField] private TextMeshProUGUI m_description_text;

        private const string TITLE = "Custom Start";

        /// <summary>
        /// Kept from the last SetOptions call, so descriptions can still be looked up after the
        /// selection moves.
        /// </summary>
        private List<CustomStartOption> m_options = new List<CustomStartOption>();

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<List<CustomStartOption>>("SetOptions", set_options);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);
            m_msg_handler_registry.RegisterRequest<Career_CustomStartSelectReturnValue>("GetSelected", get_selected);
        }

        private void set_options(List<CustomStartOption> options)
        {
            m_options = options;
            m_title_text.text = TITLE;

            var buttons = new List<PopupMenuButton>();
            var elements = new List<PopupMenuDataElement_N19>();
            for (int i = 0; i < options.Count; ++i)
            {
                PopupMenuButton button = Instantiate(m_button_prefab);
                // Parented with worldPositionStays false, so the button takes the attach point's
                // layout.
                button.transform.SetParent(m_attach_point, false);
                buttons.Add(button);

                var element = new PopupMenuDataElement_N19(options[i].label);
                element.SetPayload(options[i].payload);
                elements.Add(element);
            }

            // The first start is selected on entry.
            m_menu.Initialize(elements, buttons, elements[0].GetId(), m_anim_system);
            // The description has to be set here because no selection message has been sent yet;
            // an empty options list fails before this point, when elements[0] is read.
            update_description();
        }

        private void select_up()
        {
            m_menu.SelectUp();
            // The description is refreshed after each move so that it matches the newly
            // highlighted option.
            update_description();
        }

        private void select_down()
        {
            m_menu.SelectDown();
            update_description();
        }

        private IEnumerator on_interact()
        {
            yield return m_menu.Interact();
        }

        private Career_CustomStartSelectReturnValue get_selected()
        {
            return m_menu.GetSelectedPayload<Career_CustomStartSelectReturnValue>();
        }

        private void update_description()
        {
            Career_CustomStartSelectReturnValue selected = get_selected();
            // Find returns the first option with a matching payload, so options that share a
            // payload all show the first one's description; when nothing matches it returns a
            // default struct whose description is null.
            m_description_text.text = m_options.Find(o => o.payload == selected).description;
        }
    }
}
