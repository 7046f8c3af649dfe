/*
 * Shows one department's maximum value, label and maxed marker, with a selected look and an
 * animated maxed display. Init must supply the animation system before SetDepartmentMax can play a
 * transition. SetDepartment sets the type and label and resets to the deselected look. Select and
 * Deselect act only on a real change. SetDepartmentMax plays Appear or Disappear only when the
 * maxed state flips.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DORNEMEX.GameState;

public class DepartmentDisplayCard : MonoBehaviour 
{
    [SerializeField]
    private TextMeshProUGUI m_department_max_text;

    [SerializeField]
    private TextMeshProUGUI m_department_label;

    [SerializeField]
    private Image m_maxed_display;

    [SerializeField]
    private Animator m_max_display_anim;

    private DORNEMEX.GameState.TeamDepartmentType  m_type;

    private DORNEMEXAnimationSystem m_anim_system;

    private const string ANIM_MAXDISPLAY_TRANSITION_ON = "Appear";
    private const string ANIM_MAXDISPLAY_TRANSITION_OFF = "Disappear";

    /// <summary>
    /// Guards Select and Deselect so their helpers run only on a change.
    /// </summary>
    private bool m_is_selected;

    /// <summary>
    /// Tracks whether Appear was last played. It starts false, so the first maxed call plays
    /// Appear.
    /// </summary>
    private bool max_display_on;

    #region lifecycle

    public void Init(DORNEMEXAnimationSystem anim_system)
    {
        m_anim_system = anim_system;
    }

    #endregion

    #region logic

    /// <summary>
    /// Unknown types return new Color(), with every component zero, giving a transparent tint.
    /// </summary>
    private Color get_department_color(DORNEMEX.GameState.TeamDepartmentType type)
    {
        switch(type)
        {
            case DORNEMEX.GameState.TeamDepartmentType.TDT_ENGINE:
                return MachStyleSupplier.junkColor;

            case DORNEMEX.GameState.TeamDepartmentType.TDT_CHASSIS:
                return MachStyleSupplier.junkColor;

            case DORNEMEX.GameState.TeamDepartmentType.TDT_SUSPENSION:
                return MachStyleSupplier.junkColor;

            default:
                return new Color();
        }
    }

    private string get_department_label(DORNEMEX.GameState.TeamDepartmentType type)
    {
        switch (type)
        {
            case DORNEMEX.GameState.TeamDepartmentType.TDT_ENGINE:
                return "ENGINE";

            case DORNEMEX.GameState.TeamDepartmentType.TDT_CHASSIS:
                return "CHASSIS";

            case DORNEMEX.GameState.TeamDepartmentType.TDT_SUSPENSION:
                return "SUSP";

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Enlarges the max text to 1.2 on x and y and leaves z at 1; deselect_helper restores 1.
    /// </summary>
    private void select_helper()
    {
        m_department_max_text.color = get_department_color(m_type); // selected
        m_department_label.color = MachStyleSupplier.junkColor;
        m_maxed_display.color = get_department_color(m_type);
        
        m_department_max_text.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);

        m_is_selected = true;
    }

    private void deselect_helper()
    {
        m_department_max_text.color = MachStyleSupplier.junkColor;
        m_department_label.color = MachStyleSupplier.junkColor;
        m_maxed_display.color = MachStyleSupplier.junkColor;

        m_department_max_text.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        
        m_is_selected = false;
    }

    /// <summary>
    /// Calls deselect_helper directly, bypassing the guard in Deselect, so the look is reset even
    /// when the card is already deselected.
    /// </summary>
    public void SetDepartment(DORNEMEX.GameState.TeamDepartmentType type)
    {
        m_type = type;

        m_department_label.text = get_department_label(type);
        deselect_helper();

    }

    public void SetDepartmentMax(int max, bool is_maxed)
    {
        m_department_max_text.text = max.ToString();

        
        // Trace: with the display off, a true is_maxed plays Appear and sets the flag, and a
        // second true call does nothing. A later false then plays Disappear and clears the flag.
        if (is_maxed && !max_display_on)
        {
            DORNEMEXAnimator anim;
            
            anim = new DORNEMEXAnimator(m_max_display_anim,
                                   ANIM_MAXDISPLAY_TRANSITION_ON,
                                   false);
            
            m_anim_system.PlayDecoration(anim);
            
            max_display_on = true;
        }

        if (!is_maxed && max_display_on)
        {
            DORNEMEXAnimator anim;
            
            anim = new DORNEMEXAnimator(m_max_display_anim,
                                   ANIM_MAXDISPLAY_TRANSITION_OFF,
                                   false);
            
            m_anim_system.PlayDecoration(anim);
            
            max_display_on = false;
        }
    }

    public void Select()
    {
        if (!m_is_selected)
        {
            select_helper();
        }
    }

    public void Deselect()
    {
        if (m_is_selected)
        {
            deselect_helper();
        }
    }
    #endregion
}// DepartmentDisplayCard
