using DORNEMEX;
using DORNEMEX.AudioSystem;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements {
    /// <summary>
    /// Slider whose value moves in changeAmt steps between minAmt and maxAmt. It is driven by arrow
    /// calls or the parent menu joystick, and selection swaps the highlighted and unhighlighted
    /// images.
    /// </summary>
    public class MUI_Slider : AFloatElement, IVerticalListToggle {
        /// <summary>
        /// How far the bar travels from left to right
        /// </summary>
        public RectTransform travelPath;

        /// <summary>
        /// The image of the handle when the object is selected
        /// </summary>
        public Image handleImage;

        /// <summary>
        /// Image of the bar behind handle when the object is selected
        /// </summary>
        public Image barImage;

        /// <summary>
        /// The image of the handle when the object is not selected
        /// </summary>
        public Image handleUnhighlightImage;

        /// <summary>
        /// Image of the bar behind handle when the object is not selected
        /// </summary>
        public Image barUnhighlightImage;

        [HideInInspector]
        public float selectedAmt;

        public float maxAmt = 100f;

        public float minAmt;

        public float changeAmt = 10f;

        private UIW_MenuJoystick m_menu_joystick;

        /// <summary>
        /// Starts in the unhighlighted look until the wrapping list entry selects it.
        /// </summary>
        protected override void Element_Awake() {
            OnDeselect();
        }

        public override void DoPostScreenRegister() {
            // Joystick events are subscribed here and removed in OnDestroy, so a destroyed slider
            // is not left on the joystick's handlers.
            m_menu_joystick = GetComponentInParent<UIW_MenuJoystick>();

            if (m_menu_joystick != null) {
                m_menu_joystick.e_onJoystickLeft += JoystickLeft;
                m_menu_joystick.e_onJoystickRight += JoystickRight;
            }
        }

        protected override void Element_Start() {
            SetElementValue(selectedAmt);
            UpdateData();
        }

        private void OnDestroy() {
            if (m_menu_joystick != null) {
                m_menu_joystick.e_onJoystickLeft -= JoystickLeft;
                m_menu_joystick.e_onJoystickRight -= JoystickRight;
            }
        }

        private void JoystickLeft() {
            if (UIScreenHistory.Instance.SelectionStorageGetSelected() != null) {
                // The wrapper is looked up two levels up. Only the slider whose wrapper matches
                // the stored selection reacts, so sliders sharing one joystick do not all move
                // together.
                var wrapper = transform.parent.gameObject.transform.parent.gameObject.GetComponent<MUI_VerticalListWrapper>();
                if (wrapper != null && wrapper.GetSelectionID() == UIScreenHistory.Instance.SelectionStorageGetSelected()) {
                    LeftArrow();
                }
            }
        }

        private void JoystickRight() {
            if (UIScreenHistory.Instance.SelectionStorageGetSelected() != null) {
                var wrapper = transform.parent.gameObject.transform.parent.gameObject.GetComponent<MUI_VerticalListWrapper>();
                if (wrapper != null && wrapper.GetSelectionID() == UIScreenHistory.Instance.SelectionStorageGetSelected()) {
                    RightArrow();
                }
            }
        }

        /// <summary>
        /// Runs every frame so changes to selectedAmt from any source reach the handle position.
        /// </summary>
        private void Update() {
            UpdateData();
        }

        public void OnSelect() {
            handleImage.gameObject.SetActive(true);
            barImage.gameObject.SetActive(true);
            handleUnhighlightImage.gameObject.SetActive(false);
            barUnhighlightImage.gameObject.SetActive(false);
        }

        public void OnDeselect() {
            handleImage.gameObject.SetActive(false);
            barImage.gameObject.SetActive(false);
            handleUnhighlightImage.gameObject.SetActive(true);
            barUnhighlightImage.gameObject.SetActive(true);
        }

        public void SetOnSelect(System.Action<float> on_select_handler) {
            this.e_onSelected += on_select_handler;
        }

        public void SetID(int amt) {
            selectedAmt = amt;
            UpdateData();
        }

        /// <summary>
        /// Clamps, then places the handle. Example: min 0, max 100, value 30, travel width 200
        /// gives a ratio of 0.3 and x = 60. maxAmt must exceed minAmt for the ratio to be defined.
        /// </summary>
        public void UpdateData() {
            // Apply bounds checking to value
            if (selectedAmt <= minAmt) {
                selectedAmt = minAmt;
            }
            if (selectedAmt >= maxAmt) {
                selectedAmt = maxAmt;
            }

            // Normalize the data within the range to get the similar percentage within the range of the bar
            float normalizedSelectedAmt = (selectedAmt - minAmt) / (maxAmt - minAmt);

            // Get location from selected amount
            float selectedAmtPosition = travelPath.sizeDelta.x * normalizedSelectedAmt;

            // Apply new position to handle when necessary
            if (selectedAmtPosition != handleImage.rectTransform.anchoredPosition.x) {
                // Both handle images move together so swapping the highlight does not make the
                // handle jump.
                handleImage.rectTransform.anchoredPosition = new Vector2(selectedAmtPosition, handleImage.rectTransform.anchoredPosition.y);
                handleUnhighlightImage.rectTransform.anchoredPosition = new Vector2(selectedAmtPosition, handleUnhighlightImage.rectTransform.anchoredPosition.y);
            }

            SetElementValue(selectedAmt);
        }

        /// <summary>
        /// Landing on or past a limit clamps the value and plays Bonk instead of Select. Listeners
        /// are notified only after the value is stored.
        /// </summary>
        public void RightArrow() {
            selectedAmt += changeAmt;
            if (selectedAmt >= maxAmt) {
                selectedAmt = maxAmt;
                DORNEMEXAudio.PlayUISound(UISound.Bonk);
            } else {
                DORNEMEXAudio.PlayUISound(UISound.Select);
            }

            SetElementValue(selectedAmt);
            // Let whoever is listening know of the change
            OnInteractionEvent();
        }

        public void LeftArrow() {
            selectedAmt -= changeAmt;
            if (selectedAmt <= minAmt) {
                selectedAmt = minAmt;
                DORNEMEXAudio.PlayUISound(UISound.Bonk);
            } else {
                DORNEMEXAudio.PlayUISound(UISound.Select);
            }

            SetElementValue(selectedAmt);
            // Let whoever is listening know of the change
            OnInteractionEvent();
        }
    }
}
