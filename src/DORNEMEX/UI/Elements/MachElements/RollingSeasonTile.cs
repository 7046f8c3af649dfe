/*
 * Shows one race result in a rolling-season row: points gained, finishing place and track name,
 * each taken from the bound item. Hidden states use the canvas group's alpha rather than
 * deactivating the object, while the item's IsVisible still switches the GameObject. The three
 * text fields are optional and skipped when unassigned.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class RollingSeasonTile : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField]
        private TextMeshProUGUI m_points;

        [SerializeField]
        private TextMeshProUGUI m_finish;

        [SerializeField]
        private TextMeshProUGUI m_track_name;

        [SerializeField]
        private CanvasGroup m_base_canvas_group;

        private IMachMenuButtonDisplayable m_data;

        private bool m_is_selected;

        /// <summary>
        /// Alpha 0 hides the whole tile but leaves it active and in layout. The texts are cleared
        /// too, so stale values cannot show if alpha is raised later.
        /// </summary>
        private void set_state_to_disabled()
        {
            m_base_canvas_group.alpha = 0.0f;
            if (m_points != null)
            {
                m_points.text = string.Empty;
            }
            if (m_finish != null)
            {
                m_finish.text = string.Empty;
            }
            if (m_track_name != null)
            {
                m_track_name.text = string.Empty;
            }
        }

        private void set_state_to_regular()
        {
            m_base_canvas_group.alpha = 1.0f;
        }

        /// <summary>
        /// Selection has no look of its own here: it matches the regular state and only records the
        /// flag.
        /// </summary>
        private void set_state_to_selected()
        {
            m_base_canvas_group.alpha = 1.0f;
            set_state_to_regular();
            m_is_selected = true;
        }

        /// <summary>
        /// Deselecting a disabled item hides it again, and an enabled one returns to full alpha.
        /// </summary>
        private void set_state_to_deselected()
        {
            if (!m_data.IsEnabled())
            {
                set_state_to_disabled();
            }
            else
            {
                set_state_to_regular();
            }
            m_is_selected = false;
        }

        /// <summary>
        /// GetInt supplies the points, GetInt2 the zero-based finishing place and GetTitle the
        /// track name.
        /// </summary>
        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            if (m_data.IsEnabled())
            {
                if (m_points != null)
                {
                    // Only positive points get a "+" prefix; for example, 6 shows "+6". Zero or
                    // negative points show nothing.
                    if (m_data.GetInt() > 0)
                    {
                        m_points.text = "+" + m_data.GetInt();
                    }
                    else
                    {
                        m_points.text = string.Empty;
                    }
                }
                if (m_finish != null)
                {
                    // GetInt2 is zero-based, so 0 is passed to MakeOrdinalString as 1. A negative
                    // value leaves the field blank.
                    if (m_data.GetInt2() >= 0)
                    {
                        m_finish.text = StringUtil.MakeOrdinalString(m_data.GetInt2() + 1);
                    }
                    else
                    {
                        m_finish.text = string.Empty;
                    }
                }
                if (m_track_name != null)
                {
                    m_track_name.text = m_data.GetTitle();
                }
                if (m_is_selected)
                {
                    set_state_to_selected();
                }
                else
                {
                    set_state_to_regular();
                }
            }
            else
            {
                set_state_to_disabled();
            }
            // Visibility is applied after the content, so a hidden tile still holds its data.
            base.gameObject.SetActive(m_data.IsVisible());
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
        {
            set_state_to_selected();
        }

        IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
        {
            yield break;
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnDeselected()
        {
            set_state_to_deselected();
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsEnabled()
        {
            return m_data.IsEnabled();
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsSelectable()
        {
            return m_data.IsSelectable();
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsVisible()
        {
            return m_data.IsVisible();
        }
    }
}
