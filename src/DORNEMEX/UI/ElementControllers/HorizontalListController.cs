/*
 * Drives a horizontal row of entries where each entry is itself a steppable control. SelectLeft
 * and SelectRight move the selection between entries through the base list controller. SelectUp
 * and SelectDown ask the selected data element to change its value, then animate the visual at the
 * same index, so m_data_controls and m_visual_controls must stay index-aligned. Scrolling slides
 * the wrapper left by one bar width per visible entry before the window start.
 * init_list_controller must run before any other member, since it fills the lists and caches the
 * wrapper's RectTransform.
 */
using DORNEMEX.UI.ElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Utility.Coroutines;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DORNEMEX.UI.ElementControllers
{
    public class HorizontalListController<TDataElement,TVisualElement> : AMachListController<TDataElement,TVisualElement>
        where TDataElement : AMachDataElement, IMachMenuButtonDisplayable, IMachVListControllable
        where TVisualElement : Component, IMachVListControlDisplayable, IMachListable<IMachMenuButtonDisplayable>
    {
        [SerializeField]
        private TextMeshProUGUI m_title_text;

        /// <summary>
        /// Parent of the visual entries: get_display_elements reads its children, scrolling moves
        /// its anchored position, and its own parent's LayoutElement gets the minimum width.
        /// </summary>
        [SerializeField]
        private Transform m_wrapper_attach_point;

        /// <summary>
        /// When true, TransitionOn staggers the visuals by m_cascades_on_delay seconds through
        /// CascadeTransition; otherwise every visual starts together through ParallelTransition.
        /// </summary>
        [SerializeField]
        protected bool m_cascades_on = false;

        [SerializeField]
        protected float m_cascades_on_delay = 0.05f;

        [SerializeField]
        protected bool m_cascades_off = false;

        [SerializeField]
        protected float m_cascades_off_delay = 0.05f;

        /// <summary>
        /// Cached in init_list_controller and null until then, so update_scroll_window cannot run
        /// before initialization.
        /// </summary>
        private RectTransform m_wrapper_attach_rect_transform = null;

        /// <summary>
        /// Set to the same list references that init_list_controller passes on to the base, so
        /// index i here and in m_visual_controls names the same entry.
        /// </summary>
        private List<TDataElement> m_data_controls;
        private List<TVisualElement> m_visual_controls;

        /// <summary>
        /// Width of one entry. It sizes the scroll viewport and sets the step of the scroll offset;
        /// at 0 the minimum-width step is skipped and the offset stays at 0.
        /// </summary>
        [SerializeField]
        private float m_width_of_bars = 0f;

        private const string ANIM_STATE_TRANSITION_ON = "TransitionOn";
        private const string ANIM_STATE_TRANSITION_OFF = "TransitionOff";

        /// <summary>
        /// Returns one slot per direct child of the wrapper, in hierarchy order. A child without
        /// the component adds whatever GetComponent returns there, so the indices still line up
        /// with the children.
        /// </summary>
        protected List<TVisualElement> get_display_elements()
        {
            var visual_buttons = new List<TVisualElement>();
            for (int i = 0; i < m_wrapper_attach_point.childCount; i++)
            {
                var child = m_wrapper_attach_point.GetChild(i);
                var display_visual = child.GetComponent<TVisualElement>();
                visual_buttons.Add(display_visual);
            }
            return visual_buttons;
        }

        /// <summary>
        /// The data list needs at least as many entries as display_btns, because each visual is
        /// initialised with the edge state of the data element at its own index.
        /// </summary>
        protected override void init_list_controller(List<TDataElement> data_els, List<TVisualElement> display_btns, string starting_id, DORNEMEXAnimationSystem anim_system)
        {
            m_data_controls = data_els;
            m_visual_controls = display_btns;
            m_wrapper_attach_rect_transform = m_wrapper_attach_point.gameObject.GetComponent<RectTransform>();

            for (int i = 0; i < display_btns.Count; i++)
            {
                var visual_ctrl = m_visual_controls[i];
                visual_ctrl.InitVisuals(m_data_controls[i].IsAtLowEdge(), m_data_controls[i].IsAtHighEdge(), anim_system);
            }
            // Only a scrolling canvas with a set bar width resizes the viewport. For example, 200
            // wide bars with a window size of 3 give a minimum width of 600. The wrapper's parent
            // must carry a LayoutElement.
            if (is_scrolling_canvas() && m_width_of_bars > 0)
            {
                var layout_elem = m_wrapper_attach_point.transform.parent.GetComponent<LayoutElement>();
                layout_elem.minWidth = m_width_of_bars * m_window_size;
            }

            //Must go after initializing visual elements
            base.init_list_controller(data_els, display_btns, starting_id, anim_system);
        }

        /// <summary>
        /// Counts the visible entries from idx down to 0 and subtracts one. For entries 0 visible,
        /// 1 hidden and 2 visible, idx 2 gives 2 - 1 = 1. Hidden entries take no horizontal space,
        /// and the result is -1 if none are visible.
        /// </summary>
        private int find_count_from_top(int idx)
        {
            int count = 0;
            for (int i = idx; i >= 0; i--)
            {
                if (m_data_els[i].IsVisible())
                {
                    count++;
                }
            }
            return count - 1;
        }

        protected override bool update_scroll_window(int display_low_idx, int display_high_idx)
        {
            var is_scrolled = base.update_scroll_window(display_low_idx, display_high_idx);

            // Runs after the base has updated the window. With bars 200 wide and one visible entry
            // before the low index, x becomes -200, which shifts the row left by one bar.
            m_wrapper_attach_rect_transform.anchoredPosition = new Vector3(-m_width_of_bars * find_count_from_top(display_low_idx), 0, 0);

            return is_scrolled;
        }

        /// <summary>
        /// Only the selected visual receives the enabled flag, so a valid selected display index is
        /// required here.
        /// </summary>
        protected override void set_enabled(bool enabled)
        {
            m_visual_controls[m_selected_display_idx].SetEnabled(enabled);
            base.set_enabled(enabled);
        }

        public void SetTitle(string title)
        {
            m_title_text.text = title;
        }

        /// <summary>
        /// Coroutine that the caller must run. The visual animates only when the data element
        /// accepted the increment. The sound plays either way, with success selecting which sound.
        /// </summary>
        public IEnumerator SelectUp()
        {
            var success = m_data_controls[m_selected_data_idx].Increment();
            if(success) 
            {
                var vis_ctrl = m_visual_controls[m_selected_display_idx];
                yield return vis_ctrl.Increment(m_data_controls[m_selected_data_idx].IsAtHighEdge());
            }
            play_select_sounds(success);
        }

        /// <summary>
        /// Mirror of SelectUp: it decrements the value and passes the low-edge state, so the visual
        /// can update its arrow.
        /// </summary>
        public IEnumerator SelectDown()
        {
            var success = m_data_controls[m_selected_data_idx].Decrement();
            if(success) 
            {
                var vis_ctrl = m_visual_controls[m_selected_display_idx];
                yield return vis_ctrl.Decrement(m_data_controls[m_selected_data_idx].IsAtLowEdge());
            }
            play_select_sounds(success);
        }

        /// <summary>
        /// Moves the selection one entry left through the base; the sound reflects whether the
        /// selection actually moved.
        /// </summary>
        public void SelectLeft()
        {
            play_select_sounds(decrement_selected());
        }

        public void SelectRight()
        {
            play_select_sounds(increment_selected());
        }

        /// <summary>
        /// Passed as a callback to AnimationHelper and plays the controller's own TransitionOn
        /// Animator state. Without an Animator on this object it yields nothing.
        /// </summary>
        private IEnumerator do_controller_transition_on()
        {
            var animator = GetComponent<Animator>();
            if (animator != null)
            {
                var transition_on = new DORNEMEXAnimator(animator, ANIM_STATE_TRANSITION_ON);
                yield return m_anim_sys.PlayTransition(transition_on);
            }
        }

        private IEnumerator do_controller_transition_off()
        {
            var animator = GetComponent<Animator>();
            if (animator != null)
            {
                var transition_off = new DORNEMEXAnimator(animator, ANIM_STATE_TRANSITION_OFF);
                yield return m_anim_sys.PlayTransition(transition_off);
            }
        }

        /// <summary>
        /// Each visual plays its VisualTransitionOn state, in cascade or in parallel depending on
        /// m_cascades_on. Afterwards the selected entry's VisualOnSelected is started on its own
        /// and is not awaited; it is skipped when nothing is selected.
        /// </summary>
        public override IEnumerator TransitionOn()
        {
            if (m_cascades_on)
            {
                yield return AnimationHelper.CascadeTransition(m_anim_sys, m_display_btns, do_controller_transition_on, "VisualTransitionOn",m_cascades_on_delay);
            }
            else
            {
                yield return AnimationHelper.ParallelTransition(m_anim_sys, m_display_btns, do_controller_transition_on, "VisualTransitionOn");
                
            }


            if (m_selected_display_idx >= 0)
            {
                //The whole thing blocks if we wait. Whatever this means for the future, we need to add control to our own premature exit chance
                StartCoroutine(AnimationHelper.MaybePlayAnimation(m_anim_sys, m_display_btns[m_selected_display_idx], "VisualOnSelected"));
            }

        }

        //Don't-(I meant don't use this as a replacement for destroying it, just an out. WE didn't really need TransitionOff for the purposes of this) use TransitionOff as a replacment for MachMenuController.OnDestroy. Its just to play the animation matching the Transition On before the scene is gone
        public override IEnumerator TransitionOff()
        {
            // Mirrors TransitionOn with the off states and the off delay, and has no
            // selected-entry animation.
            if (m_cascades_off)
            {
                yield return AnimationHelper.CascadeTransition(m_anim_sys, m_display_btns, do_controller_transition_off, "VisualTransitionOff", m_cascades_off_delay);
            }
            else
            {
                yield return AnimationHelper.ParallelTransition(m_anim_sys, m_display_btns, do_controller_transition_off, "VisualTransitionOff");
            }
        }

        /// <summary>
        /// Always throws NotSupportedException; payloads here are fetched per entry through
        /// GetPayloadById.
        /// </summary>
        public override TPayload GetSelectedPayload<TPayload>()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Linear search that returns the payload of the first entry whose id matches. An unknown
        /// id throws KeyNotFoundException carrying that id.
        /// </summary>
        public TPayload GetPayloadById<TPayload>(string id)
        {
            for (int i = 0; i < m_data_els.Count; i++)
            {
                if (m_data_els[i].GetId() == id)
                {
                    return m_data_els[i].GetPayload<TPayload>();
                }
            }
            throw new KeyNotFoundException(id);
        }

        /// <summary>
        /// Uses the wrapper's index in both lists, then refreshes its arrows, since the newly
        /// chosen value may sit at either edge.
        /// </summary>
        public void SetSubControlSelectedById(string wrapper_id, string control_id)
        {
            var idx = get_idx_of(wrapper_id);
            m_data_controls[idx].SetSelectedById(control_id);
            var vis_ctrl = m_visual_controls[idx];
            vis_ctrl.SetArrowStatus(m_data_controls[idx].IsAtLowEdge(), m_data_controls[idx].IsAtHighEdge());
        }

        /// <summary>
        /// Does nothing when the count is already max_choices. Otherwise it resizes and refreshes
        /// the arrows, because the current choice may now be at an edge.
        /// </summary>
        public void SetSubControlNumberOfChoices(string wrapper_id, int max_choices)
        {
            var idx = get_idx_of(wrapper_id);
            if (m_data_controls[idx].GetCurrentNumberOfChoices() != max_choices)
            {
                m_data_controls[idx].SetNumberOfChoices(max_choices);
                var vis_ctrl = m_visual_controls[idx];
                vis_ctrl.SetArrowStatus(m_data_controls[idx].IsAtLowEdge(), m_data_controls[idx].IsAtHighEdge());
            }
        }

        /// <summary>
        /// Renames one entry on both its data and its visual, unlike SetTitle(string), which sets
        /// the list heading.
        /// </summary>
        public void SetTitle(string wrapper_id, string title)
        {
            var idx = get_idx_of(wrapper_id);
            m_data_controls[idx].SetTitle(title);
            m_visual_controls[idx].SetTitle(title);
        }

        /// <summary>
        /// Each entry records its current state so ChangedFromSnapshot can compare against it
        /// later.
        /// </summary>
        public void SaveSnapshot()
        {
            for(int i = 0; i < m_data_controls.Count; i++)
            {
                m_data_controls[i].SaveSnapshot();
            }
        }

        /// <summary>
        /// Returns true at the first entry that differs from its snapshot. An empty list returns
        /// false.
        /// </summary>
        public bool ChangedFromSnapshot()
        {
            for(int i = 0; i < m_data_controls.Count; i++)
            {
                var have_changed = m_data_controls[i].ChangedFromSnapshot();
                if(m_data_controls[i].ChangedFromSnapshot())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
