using UnityEngine;

namespace DORNEMEX.UI.Elements
{

    /// <summary>
    /// Scrolls a tall child object inside a fixed frame and keeps a scroll bar in sync with it.
    /// Offsets are measured from the child's starting local y, not from zero.
    /// </summary>
    public class MachTextScroller : MonoBehaviour
    {
        private enum ArrowAnimState {Unknown, TurnedOff, Ready, Pressed}

        [SerializeField] GameObject scrolling_object;
        [SerializeField] DORNEMEX.UI.Elements.MachElements.MachListScrollBar m_scroll_bar;
        [SerializeField] RectTransform frame_rt;
        [SerializeField] RectTransform scrolling_object_rt;
        [SerializeField] private float scroll_speed = 1;

        DORNEMEXAnimationSystem m_anim_sys;
        float m_orig_pos_y;

        /// <summary>
        /// How far can we travel with our scroller before we hit to the top of our text object
        /// </summary>
        float get_min_scroll() { return 0; }
        
        /// <summary>
        /// How far can we travel with our scroller before we hit to the bottom of our text object
        /// </summary>
        float get_max_scroll()
        {
            // Example: content 800 tall in a frame 300 tall gives 500 of travel. When the content
            // is shorter than the frame, the Max clamps the travel to zero so it cannot scroll.
            float diff = scrolling_object_rt.rect.height - frame_rt.rect.height;
            return DORNEMEXMath.Max(get_min_scroll(), diff);
        }

        /// <summary>
        /// Returns how far below the origing (locally) we are
        /// NOTE: we don't use the actual y value because 0 may not necessaril mean the top.
        /// Depending on what the object's anchors are and where the object currently is, the top may very well not 
        /// be locally 0.
        /// </summary>
        float get_scroll()
        {
            return scrolling_object.transform.localPosition.y - m_orig_pos_y;
        }

        /// <summary>
        /// Moves the text by f amount from the original starting point (locally)
        /// </summary>
        /// <param name="f"> How far we move front the origin </param>
        void set_scroll(float f)
        {
            var pos = scrolling_object.transform.localPosition;
            pos.y = m_orig_pos_y + f;
            scrolling_object.transform.localPosition = pos;
        }
        
        public void Initialize(DORNEMEXAnimationSystem anim_sys)
        {
            m_anim_sys = anim_sys;
        }

        void Start()
        {
            // The origin is captured once, at Start. Every later offset is relative to this value,
            // so ResetPos returns the child to wherever it sat at Start.
            m_orig_pos_y = scrolling_object.transform.localPosition.y;
        }

        private void update_slider()
        {
            float frame_height = frame_rt.rect.height;
            float total_height = scrolling_object_rt.rect.height;
            // The bar covers the visible fraction of the content, capped at 1. Example: a frame of
            // 300 over content of 800 gives a bar 0.375 long.
            float bar_length = Mathf.Min(1, frame_height / total_height);
            float progress = get_scroll();
            // The start is the scroll offset as a fraction of the content height. Example: an
            // offset of 250 over 800 gives 0.3125, so the bar spans 0.3125 to 0.6875.
            float bar_start_pos = progress / scrolling_object_rt.rect.height;
            m_scroll_bar.setSliderPos(bar_start_pos, bar_start_pos + bar_length);
        }

        private void Update()
        {
            //------------------------------------------------------------
            // Do nothing until we've been initialized
            //------------------------------------------------------------
            if (m_anim_sys == null)
            {
                return;
            }

            update_slider();
        }

        static bool are_equal(float a, float b) { return Mathf.Approximately(a, b); }

        private void scroll(float amount)
        {
            float prev_pos = get_scroll();
            // Scaling by the frame time makes scroll_speed a rate in local units per second. This
            // means the method is meant to be called every frame while a scroll input is held.
            float new_pos = prev_pos + amount * Time.deltaTime;
            // Clamping to the range from 0 to max travel stops the text from running past either
            // end.
            new_pos = DORNEMEXMath.Bound(new_pos, get_min_scroll(), get_max_scroll());
            // At either limit the clamped value equals the previous one, so the position is left
            // untouched.
            if (are_equal(new_pos, prev_pos))
            {
                return;
            }
            set_scroll(new_pos);
        }

        public void ScrollDown()
        {
            scroll(scroll_speed);
        }

        public void ScrollUp()
        {
            scroll(-scroll_speed);
        }

        public void ResetPos()
        {
            set_scroll(0);
            if (m_anim_sys == null) { return; }
        }
        
        /// <summary>
        /// Tracks which arrow animation is showing, so that the same state is not replayed every
        /// frame.
        /// </summary>
        struct ArrowAnims
        {
            DORNEMEXAnimator normal_anim;
            DORNEMEXAnimator pressed_anim;
            DORNEMEXAnimator pressed_and_turn_off_anim;
            DORNEMEXAnimator turn_off_anim;
            DORNEMEXAnimationSystem anim_system;

            ArrowAnimState desired_state;
            ArrowAnimState actual_state;

            public ArrowAnims(Animator init_animator, DORNEMEXAnimationSystem sys) 
            {
                normal_anim = new DORNEMEXAnimator(init_animator, "HorizArrowMachNormal");
                pressed_anim = new DORNEMEXAnimator(init_animator, "HorizArrowMachPressed");
                pressed_and_turn_off_anim = new DORNEMEXAnimator(init_animator, "HorizArrowMachPressAndTurnOff");
                turn_off_anim = new DORNEMEXAnimator(init_animator, "HorizArrowMachTurnOff");
                anim_system = sys;

                desired_state = ArrowAnimState.Unknown;
                actual_state = ArrowAnimState.Unknown;
            }

            public void Reset() { actual_state = ArrowAnimState.Unknown; }

            public void Press() 
            {
                // The state is marked as Pressed, which differs from both Ready and TurnedOff.
                // This forces the next Update to replay the settle animation once the press
                // animation ends.
                actual_state = ArrowAnimState.Pressed;
                if (!anim_system.IsDecorationPlaying(pressed_anim))
                {
                    anim_system.PlayDecoration(pressed_anim);
                }
            }

            public void Update(bool is_at_extent)
            {
                desired_state = is_at_extent ? ArrowAnimState.TurnedOff : ArrowAnimState.Ready;

                if (desired_state == actual_state)
                {
                    return;
                }

                // A running press animation is never cut short. The state change waits for a later
                // Update.
                if (anim_system.IsDecorationPlaying(pressed_anim))
                {
                    return; 
                }

                if (anim_system.IsDecorationPlaying(pressed_and_turn_off_anim))
                {
                    return;
                }

                if (desired_state == ArrowAnimState.TurnedOff)
                {
                    anim_system.PlayDecoration(turn_off_anim);
                }
                else
                {
                    anim_system.PlayDecoration(normal_anim);
                }

                actual_state = desired_state;
            }
        }
    }
}
