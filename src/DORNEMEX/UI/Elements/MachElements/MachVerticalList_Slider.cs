using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
    /// <summary>
    /// Draws a horizontal slider whose handle position and front bar width follow the data's float
    /// value. It has three colour states: selected, regular and disabled. SetData binds the data,
    /// picks a colour state and sets visibility, and OnSelected and OnDeselected switch the
    /// colours. Each frame Update moves the handle halfway toward its target until it is close,
    /// which gives an eased slide. Left and right input does nothing in this class.
    /// </summary>
    public class MachVerticalList_Slider :AMachVListSwitchable
    {
        [SerializeField] RectTransform travelPath;
        [SerializeField] Image m_handle;
        [SerializeField] Image m_front_bar;
        [SerializeField] Image m_back_bar;

        private bool m_is_selected;
        /// <summary>
        /// InitVisuals stores this, but nothing in this class reads it.
        /// </summary>
        protected DORNEMEXAnimationSystem m_anim_sys;

        /// <summary>
        /// When false, none of the states touch the colours, so the prefab's colours stay; the
        /// selection flag still updates.
        /// </summary>
        [SerializeField] bool m_override_colors = true;

        private void set_state_to_selected()
        {
            if(m_override_colors == true)
            {
                Color color = MachStyleSupplier.controlFrontSelectedColor;
                m_handle.color = color;
                m_front_bar.color = color;

                color = MachStyleSupplier.controlBackSelectedColor;
                m_back_bar.color = color;
            }

            m_is_selected = true;
        }

        private void set_state_to_disabled()
        {
            if(m_override_colors == true)
            {
                Color color = MachStyleSupplier.controlFrontDisabledColor;
                m_handle.color = color;
                m_front_bar.color = color;

                color = MachStyleSupplier.controlBackDisabledColor;
                m_back_bar.color = color;
            }
        }

        private void set_state_to_regular()
        {
            if(m_override_colors == true)
            {
                Color color = MachStyleSupplier.controlFrontColor;
                m_handle.color = color;
                m_front_bar.color = color;

                color = MachStyleSupplier.controlBackColor;
                m_back_bar.color = color;
            }

            m_is_selected = false;
        }

        public override IEnumerator Increment(bool is_at_edge) { yield break; }
        public override IEnumerator Decrement(bool is_at_edge) { yield break; }

        public override void InitVisuals(
                bool is_at_low_edge, 
                bool is_at_high_edge, 
                DORNEMEXAnimationSystem anim_system)
        {
            m_anim_sys = anim_system;
        }

        public override void SetArrowStatus(
                bool is_at_low_edge, 
                bool is_at_high_edge)
        {
        }

        public override void SetEnabled(bool enable){ }

        public override void SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            // m_data must be non-null here. m_is_selected keeps a highlighted row highlighted
            // across rebinding.
            if(m_data.IsEnabled() == true)
            {
                if(m_is_selected == true)
                    set_state_to_selected();
                else
                    set_state_to_regular();
            }
            else
            {
                set_state_to_disabled();
            }

            gameObject.SetActive(m_data.IsVisible());
        }

        /// <summary>
        /// The target x is the travel path width times the float value, so 0.5 on a 200-wide path
        /// gives 100. From a handle at 0, successive frames give 50, 75, 87.5 and so on, halving
        /// the gap each time. Once the gap is 0.5 or less, the handle snaps to the target. The
        /// front bar gets the same width, so it ends at the handle.
        /// </summary>
        private void set_slider_pos()
        {
            float target = travelPath.sizeDelta.x * m_data.GetFloatValue();
            // This is an exact float comparison; once the handle has snapped the values match and
            // nothing is written.
            if(target != m_handle.rectTransform.anchoredPosition.x)
            {
                float origin;
                float end;

                origin = m_handle.rectTransform.anchoredPosition.x; 
                end = Mathf.Abs(origin - target) > 0.5f 
                    ? Mathf.Lerp(origin, target, 0.5f)
                    : target;

                m_handle.rectTransform.anchoredPosition = new Vector2(end, m_handle.rectTransform.anchoredPosition.y);
                m_front_bar.rectTransform.sizeDelta = new Vector2(end, m_front_bar.rectTransform.sizeDelta.y);
            }
        }

        public override void OnSelected()  { set_state_to_selected(); }

        public override void OnDeselected()  
        {
            // This needs SetData first, since it reads m_data.
            if(m_data.IsEnabled() == true)
                set_state_to_regular();
            else
                set_state_to_disabled();
        }

        void Update()
        {
            // Before SetData the slider stays where the prefab placed it.
            if(m_data != null)
            {
                set_slider_pos();
            }
        }
    }
}
