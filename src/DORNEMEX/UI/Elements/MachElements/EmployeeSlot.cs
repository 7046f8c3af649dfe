/*
 * Wraps an EmployeeCard in a slot that shows a placeholder image for null data, and otherwise
 * shows the card and loads the data into it through its explicit interface.
 */
using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class EmployeeSlot
    : MonoBehaviour
    {
        [SerializeField] GameObject m_empty_image;
        [SerializeField] EmployeeCard m_employee_card;
        
        //interface
        public void SetData(IMachMenuButtonDisplayable employee_data)
        {
            m_empty_image.SetActive(employee_data == null);
            m_employee_card.gameObject.SetActive(employee_data != null);

            if (employee_data != null) {
                (m_employee_card as IMachListable<IMachMenuButtonDisplayable>).SetData(employee_data);
            }
        }
    }
}
