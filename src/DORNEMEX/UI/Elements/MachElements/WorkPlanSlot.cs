using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class WorkPlanSlot : MonoBehaviour
    {
        [SerializeField]
        GameObject                  m_text_field;

        public WorkPlanSlot()
        {
        }

        /// <summary>
        /// Shows or hides the slot's text object by setting the referenced GameObject's active
        /// state.
        /// </summary>
        public void ShowText(bool show)
        {
            m_text_field.SetActive(show);
        }
    }
}
