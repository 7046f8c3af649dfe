/*
 * A valueless UI element that requires a TextMeshProUGUI on its object and caches it on awake.
 */
using TMPro;
using UnityEngine;

namespace DORNEMEX.UI.Elements {

    [RequireComponent(typeof(TextMeshProUGUI))]
    public class MUI_Text : AValuelessElement {
        private TextMeshProUGUI m_text {
            get;
            set;
        }

        protected override void Element_Awake() {
            m_text = GetComponent<TextMeshProUGUI>();
        }

    }
}
