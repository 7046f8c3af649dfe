/*
 * Caches, in Element_Awake, the TextMeshProUGUI that RequireComponent guarantees on this object.
 */
using TMPro;

namespace DORNEMEX.UI.Elements
{
    [UnityEngine.RequireComponent(typeof(TextMeshProUGUI))]
    public class MachText : AValuelessElement
    {
        private TextMeshProUGUI m_text { get;set; }

        protected override void Element_Awake()
        {
            m_text = GetComponent<TextMeshProUGUI>();
        }
    }
}
