/*
 * A heading row among the garage options. It shares the option base class but cannot be edited:
 * GetValue returns -1, and Left, Right and SetDefaultValue do nothing. The three Set calls only
 * recolour its title and field text.
 */
using TMPro;
using UnityEngine;
using Overlay;

public class GarageSectionLabel : AIntGarageOptionController
{
    public override float GetValue()
    {
        return -1;
    }

    public override void Left()
    {
        
    }

    public override void Right()
    {
        
    }

    public override void SetDefaultValue()
    {
        
    }

    public void SetHighlighted()
    {
        m_option_field.color = MachStyleSupplier.garageCategorySelected;
        m_option_title.color = MachStyleSupplier.garageCategorySelected;
    }

    /// <summary>
    /// Uses the same colour as the highlighted state.
    /// </summary>
    public void SetSelected()
    {
        m_option_field.color = MachStyleSupplier.garageCategorySelected;
        m_option_title.color = MachStyleSupplier.garageCategorySelected;
    }

    public void SetDeselected()
    {
        m_option_field.color = MachStyleSupplier.garageCategoryDeselected;
        m_option_title.color = MachStyleSupplier.garageCategoryDeselected;
    }
}
