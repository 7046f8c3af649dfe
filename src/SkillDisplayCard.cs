/*
 * Shows one team department's skill value, its label and an optional max marker. A selected look
 * recolours the texts and enlarges the skill number. SetDepartment sets the label and resets the
 * card to the unselected look. SetSkillAndMax writes the value and stores the max that decides
 * whether the max marker shows. Select and Deselect only act when the state actually changes.
 */
using DORNEMEX.GameState;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX.Utility;

public class SkillDisplayCard : MonoBehaviour
{
    private enum Style
    {
        Light,
        Dark
    }

    [SerializeField]
    private TextMeshProUGUI m_skill_text;

    [SerializeField]
    private TextMeshProUGUI m_department_label;

    [SerializeField]
    private Image m_max_label;

    [SerializeField]
    private bool m_use_skill_max_label;

    private TeamDepartmentType m_type;

    private bool m_is_selected;

    [SerializeField]
    private Style m_style;

    private int m_skill_max;

    /// <summary>
    /// Returns a colour for the three department types. Any other type gives default(Color), which
    /// is transparent black.
    /// </summary>
    private Color get_department_color(TeamDepartmentType type)
    {
        switch (type)
        {
            case TeamDepartmentType.TDT_ENGINE:
                return MachStyleSupplier.junkColor;
            case TeamDepartmentType.TDT_CHASSIS:
                return MachStyleSupplier.junkColor;
            case TeamDepartmentType.TDT_SUSPENSION:
                return MachStyleSupplier.junkColor;
            default:
                return default(Color);
        }
    }

    /// <summary>
    /// TDT_CHASSIS is labelled "AERO", and unknown types get an empty label.
    /// </summary>
    private string get_department_label(TeamDepartmentType type)
    {
        switch (type)
        {
            case TeamDepartmentType.TDT_ENGINE:
                return "ENGINE";
            case TeamDepartmentType.TDT_CHASSIS:
                return "AERO";
            case TeamDepartmentType.TDT_SUSPENSION:
                return "SUSP";
            default:
                return string.Empty;
        }
    }

    private void select_helper()
    {
        m_skill_text.color = get_department_color(m_type);
        m_department_label.color = ((m_style == Style.Dark) ? MachStyleSupplier.junkColor : MachStyleSupplier.junkColor);
        m_max_label.color = get_department_color(m_type);
        // The selected skill number is scaled to 120% in x and y; deselect_helper resets it to
        // 100%.
        m_skill_text.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        m_is_selected = true;
    }

    private void deselect_helper()
    {
        m_skill_text.color = MachStyleSupplier.junkColor;
        m_department_label.color = MachStyleSupplier.junkColor;
        m_max_label.color = MachStyleSupplier.junkColor;
        m_skill_text.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        m_is_selected = false;
    }

    /// <summary>
    /// The max marker shows only when m_use_skill_max_label is set and the skill has reached or
    /// passed the stored max. For example, skill 10 with max 10 shows it, while 9 does not.
    /// </summary>
    private void update_max_label(int skill)
    {
        if (m_use_skill_max_label && m_skill_max <= skill)
        {
            m_max_label.gameObject.SetActive(true);
        }
        else
        {
            m_max_label.gameObject.SetActive(false);
        }
    }

    public void SetDepartment(TeamDepartmentType type)
    {
        m_type = type;
        m_department_label.text = get_department_label(m_type);
        deselect_helper();
    }

    /// <summary>
    /// With the max label on, the text is the skill followed by a smaller coloured " / max" part at
    /// size 24; for example, skill 7 and max 10 give "+7" then " / 10". Otherwise the text is just
    /// "+7". The max is stored before update_max_label reads it.
    /// </summary>
    public void SetSkillAndMax(int skill, int max)
    {
        Color junkColor = MachStyleSupplier.junkColor;
        string arg = ColorUtility.ToHtmlStringRGB(junkColor);
        m_skill_text.text = ((!m_use_skill_max_label) ? ('+' + skill.ToString()) : string.Format("+{0}<size={1}><color=#{2}> / {3}</color></size>", skill, 24, arg, max));
        m_skill_max = max;
        update_max_label(skill);
    }

    /// <summary>
    /// The guard makes repeated Select calls do nothing. SetDepartment calls deselect_helper
    /// directly, so a new department always starts unselected.
    /// </summary>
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
}
