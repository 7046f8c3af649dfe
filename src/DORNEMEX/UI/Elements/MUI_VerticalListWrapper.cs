using DORNEMEX;
using DORNEMEX.AudioSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements {
    /// <summary>
    /// Wrapper for making an element compatible as part of a vertical list.
    /// Sends callbacks to the other elements when objects are selected/highlighted
    /// </summary>
    [ExecuteInEditMode]
    public class MUI_VerticalListWrapper : AButtonElement, IListElement {
        /// <summary>
        /// Cache of the vertical menu elements
        /// </summary>
        IVerticalListToggle[] verticalMenuElements;

        /// <summary>
        /// Name of the button to call the event for
        /// </summary>
        [SerializeField]
        private string option_name;

        /// <summary>
        /// Optionally used to override the value of the button.
        /// </summary>
        [SerializeField]
        private string override_value;

        #region Text Cache

        /// <summary>
        /// Text when the object is highlighted
        /// </summary>
        [HideInInspector]
        public TextMeshProUGUI highlight_text;

        /// <summary>
        /// Text normal state
        /// </summary>
        [HideInInspector]
        public TextMeshProUGUI unhighlight_text;

        #endregion

        #region Selected State

        /// <summary>
        /// Cache whether or not the button should play the normal or highlight animation.
        /// </summary>
        private bool is_selected = false;

        /// <summary>
        /// Whether or not the button was previously selected.
        /// </summary>
        private bool was_selected = false;

        #endregion

        private Animator m_anim;

        private Image m_image_raycast_object;

        [SerializeField]
        private bool m_is_selectable = true;

        /// <summary>
        /// The element value is override_value when it is set, otherwise option_name, so the
        /// displayed text and the value can differ.
        /// </summary>
        protected override void Element_Awake() {
            if (!string.IsNullOrEmpty(override_value)) {
                SetElementValueExplicitly(override_value);
            } else {
                SetElementValueExplicitly(option_name);
            }

            // Child toggles are cached once, so toggles added later never receive select or
            // deselect calls.
            verticalMenuElements = gameObject.GetComponentsInChildren<IVerticalListToggle>();

            m_anim = GetComponent<Animator>();
            m_image_raycast_object = GetComponent<Image>();
            
            // Needs an Image on this object, because SetSelectable writes its raycastTarget.
            SetSelectable(m_is_selectable);
        }

        protected override void Element_Start() {
            UpdateText();
        }

        void UpdateText() {
            if (highlight_text != null) {
                highlight_text.text = option_name;
            }

            if (unhighlight_text != null) {
                unhighlight_text.text = option_name;
            }
        }

        public void SetOptionName(string name) {
            option_name = name;
            UpdateText();
        }

        /// <summary>
        /// With ExecuteInEditMode, this keeps both labels in sync with option_name while editing.
        /// </summary>
        protected override void OnValidate() {
            base.OnValidate();
            UpdateText();
        }

        /// <summary>
        /// The animation is played only when the selection state changes, so it is not restarted
        /// every frame. The Animator is optional here.
        /// </summary>
        void Update() {
            if (was_selected != is_selected) {
                if (m_anim != null)
                    m_anim.Play(is_selected ? "Highlighted" : "Normal");

                was_selected = is_selected;
            }
        }

        public void OnSelect() {
            for (int i = 0; i < verticalMenuElements.Length; i++) {
                verticalMenuElements[i].OnSelect();
            }

            is_selected = true;

            // The stored selection ID is what sliders compare against before reacting to the
            // joystick.
            var selof = GetSelectionID();
            UIScreenHistory.Instance.SelectionStorageSetSelected(selof);
        }

        public void OnDeselect() {
            for (int i = 0; i < verticalMenuElements.Length; i++) {
                verticalMenuElements[i].OnDeselect();
            }

            is_selected = false;
        }

        public bool IsSelected() {
            return is_selected;
        }

        public void SetSelectable(bool is_selectable) {
            m_is_selectable = is_selectable;
            m_image_raycast_object.raycastTarget = m_is_selectable;

            // Deselecting a selected entry drops its highlight and its children's highlight at
            // once.
            if (!is_selectable && is_selected) {
                is_selected = false;
                if (m_anim != null)
                    m_anim.Play("Normal");
                for (int i = 0; i < verticalMenuElements.Length; i++) {
                    verticalMenuElements[i].OnDeselect();
                }
            }
        }

        bool IListElement.IsSelectable() {
            return m_is_selectable;
        }
    }
}
