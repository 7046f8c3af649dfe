/*
 * Fills one team department card from a department type, a skill value, its maximum and an active
 * flag. UpdateDisplay is the only entry point. It writes the skill number, looks up the
 * department's short name, color and icon through three switch helpers, and shows the maxed tag
 * once the skill reaches the maximum. Types outside the handled cases fall back to an empty name,
 * a fully transparent color and no icon.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class DepartmentTeamDisplayCard : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_skill;

        [SerializeField]
        private TextMeshProUGUI m_department_label;

        [SerializeField]
        private Image m_maxed_tag;

        [SerializeField]
        private Image m_department_icon;

        /// <summary>
        /// Unknown types give an empty string, leaving the label blank.
        /// </summary>
        private string get_department_name(TeamDepartmentDisplayType department)
        {
            switch (department)
            {
                case TeamDepartmentDisplayType.TDT_ENGINE:
                    {
                        return "ENGINE";
                    }

                case TeamDepartmentDisplayType.TDT_AERODYNAMICS:
                    {
                        return "AERO";
                    }

                case TeamDepartmentDisplayType.TDT_SUSPENSION:
                    {
                        return "SUSP";
                    }

                case TeamDepartmentDisplayType.TDT_PIT_SPEED:
                    {
                        return "PIT SPEED";
                    }

                case TeamDepartmentDisplayType.TDT_PIT_ACCURACY:
                    {
                        return "PIT ACCURACY";
                    }

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The default branch returns new Color(), with every component zero, so an unknown
        /// department's tag and icon come out fully transparent.
        /// </summary>
        private Color get_department_color(TeamDepartmentDisplayType department)
        {
            switch (department)
            {
                case TeamDepartmentDisplayType.TDT_ENGINE:
                    {
                        return MachStyleSupplier.junkColor;
                    }

                case TeamDepartmentDisplayType.TDT_AERODYNAMICS:
                    {
                        return MachStyleSupplier.junkColor;
                    }

                case TeamDepartmentDisplayType.TDT_SUSPENSION:
                    {
                        return MachStyleSupplier.junkColor;
                    }

                case TeamDepartmentDisplayType.TDT_PIT_SPEED:
                case TeamDepartmentDisplayType.TDT_PIT_ACCURACY:
                    {
                        return MachStyleSupplier.junkColor;
                    }

                default:
                    return new Color();
            }
        }

        /// <summary>
        /// Both pit departments share the pit-crew sprite. An unknown type yields null, so the icon
        /// Image gets no sprite.
        /// </summary>
        private Sprite get_department_icon(TeamDepartmentDisplayType department)
        {
            switch (department)
            {
                case TeamDepartmentDisplayType.TDT_ENGINE:
                    {
                        return MachStyleSupplier.carEngineSprite;
                    }

                case TeamDepartmentDisplayType.TDT_AERODYNAMICS:
                    {
                        return MachStyleSupplier.carAeroSprite;
                    }

                case TeamDepartmentDisplayType.TDT_SUSPENSION:
                    {
                        return MachStyleSupplier.carSuspensionSprite;
                    }

                case TeamDepartmentDisplayType.TDT_PIT_SPEED:
                case TeamDepartmentDisplayType.TDT_PIT_ACCURACY:
                    {
                        return MachStyleSupplier.pitCrewDepartmentSprite;
                    }

                default:
                    return null;
            }
        }

        /// <summary>
        /// Inactive cards take the fixed style color for tag and icon instead of the department
        /// lookup, but still get the department's name and sprite.
        /// </summary>
        public void UpdateDisplay(TeamDepartmentDisplayType dept_type, int department_skill, int skill_max, bool active)
        {
            m_skill.text = department_skill.ToString();
            m_skill.color = active ? MachStyleSupplier.junkColor : MachStyleSupplier.junkColor;

            m_department_label.text = get_department_name(dept_type);
            m_department_label.color = active ? MachStyleSupplier.junkColor : MachStyleSupplier.junkColor;

            Color department_color = active ? get_department_color(dept_type) : MachStyleSupplier.junkColor;
            // Tag and icon always share one color.
            m_maxed_tag.color = department_color;
            m_department_icon.color = department_color;
            m_department_icon.sprite = get_department_icon(dept_type);

            // Shown when the skill reaches or passes the maximum. Skill 5 with max 5 shows it, and
            // 4 with max 5 hides it. A max of 0 shows it for any non-negative skill.
            m_maxed_tag.gameObject.SetActive(department_skill >= skill_max);
        }

        
    }// DepartmentTeamDisplayCard
} // DORNEMEX
