/*
 * Keeps three scrolling picker controllers, one large and two small, on the same selection and
 * slides their rects when it moves. Init builds two one-block animation sequences that run
 * scroll_list_anim, measures one row step for each size, and clones a slot template once per
 * selection into each of the three attach points. Show then initializes all three pickers with the
 * same selections and starting id. SelectUp and SelectDown move all three pickers and, if the
 * large picker's id changed, set a signed scroll distance and play a sequence. Init must run
 * before Show or either select call.
 */
using DORNEMEX.UI.Elements.MachElements;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    public class ScrollingTripleVList : MonoBehaviour
    {
        
        /// <summary>
        /// All three pickers get the same data and receive the same moves, so they stay aligned;
        /// only the large one is queried for ids and counts.
        /// </summary>
        [SerializeField] BasicScrollingPickerVerticalMenuController m_large_picker_controller;
        [SerializeField] BasicScrollingPickerVerticalMenuController m_small_above_picker_controller;
        [SerializeField] BasicScrollingPickerVerticalMenuController m_small_below_picker_controller;

        /// <summary>
        /// Templates cloned once per selection; Init also reads their RectTransform height to size
        /// a row step.
        /// </summary>
        [SerializeField] GameObject m_large_slot_to_dupe;
        [SerializeField] GameObject m_small_slot_to_dupe;

        [SerializeField] GameObject m_large_attach_point;
        [SerializeField] GameObject m_small_above_attach_point;
        [SerializeField] GameObject m_small_below_attach_point;

        /// <summary>
        /// Rects whose anchoredPosition.y is rewritten on every animation step; x is kept.
        /// </summary>
        [SerializeField] RectTransform[] m_small_scroll_lists;
        [SerializeField] RectTransform[] m_large_scroll_lists;


        /// <summary>
        /// Signed distances set just before a sequence plays; scroll_list_anim multiplies them by
        /// the easing factor.
        /// </summary>
        float small_scroll_amount = 0f;
        float large_scroll_amount = 0f;

        /// <summary>
        /// Both sequences last 0.125 s, so a full-list jump takes as long as a one-row step.
        /// </summary>
        const float ONE_ITEM_TIME_TO_SCROLL = 0.125f;
        const float FULL_LIST_TIME_TO_SCROLL = 0.125f;

        const bool NOT_SKIPPABLE = false;
        const bool NOT_LOOPING = false;

        /// <summary>
        /// One row step in pixels: template height plus the VerticalLayoutGroup spacing, computed
        /// in Init.
        /// </summary>
        float SMALL_LIST_SCROLL_AMT;
        float BIG_LIST_SCROLL_AMT;

        DORNEMEXAnimationSystem m_anim_system;

        DORNEMEXAnimSequence one_item_scroll_anim;
        DORNEMEXAnimSequence full_list_scroll_anim;

        List<MachBasicMenuDataElement> m_our_selections;

        /// <summary>
        /// Maps progress p to a factor falling from 1 at p=0 to 0 at p=1 using the decelerating
        /// half of SmoothStep; p=0.5 gives t=0.75, SmoothStep 0.84375, factor 0.3125. Each list
        /// starts offset by its scroll amount and eases into y=0.
        /// </summary>
        void scroll_list_anim(float scroll_percent){
            float overall_scroll_percent = 2.0f - Mathf.SmoothStep(0, 1, (scroll_percent * .5f + .5f)) * 2.0f;

            for (int i = 0; i < m_small_scroll_lists.Length; i++)
            {
                Vector2 position = m_small_scroll_lists[i].anchoredPosition;
                position.y = overall_scroll_percent * small_scroll_amount;
                m_small_scroll_lists[i].anchoredPosition = position;
            }

            for (int i = 0; i < m_large_scroll_lists.Length; i++)
            {
                Vector2 position = m_large_scroll_lists[i].anchoredPosition;
                position.y = overall_scroll_percent * large_scroll_amount;
                m_large_scroll_lists[i].anchoredPosition = position;
            }
        }

        /// <summary>
        /// Each call clones another full set of slots into the attach points on top of whatever
        /// they already hold.
        /// </summary>
        public void Init(DORNEMEXAnimationSystem anim_system, List<MachBasicMenuDataElement> selections)
        {
            m_anim_system = anim_system;

            List<IAnimatableSequenceBlock> one_item_scroll_blocks = new List<IAnimatableSequenceBlock>();
            one_item_scroll_blocks.Add(new DORNEMEXAnimSequenceActionOverTime(ONE_ITEM_TIME_TO_SCROLL, scroll_list_anim));
            one_item_scroll_anim = new DORNEMEXAnimSequence(one_item_scroll_blocks, NOT_LOOPING);

            List<IAnimatableSequenceBlock> full_list_scroll_blocks = new List<IAnimatableSequenceBlock>();
            full_list_scroll_blocks.Add(new DORNEMEXAnimSequenceActionOverTime(FULL_LIST_TIME_TO_SCROLL, scroll_list_anim));
            full_list_scroll_anim = new DORNEMEXAnimSequence(full_list_scroll_blocks, NOT_LOOPING);
            
            RectTransform BIG_slot_to_dupe = m_large_slot_to_dupe.GetComponent<RectTransform>();
            VerticalLayoutGroup BIG_attach_layout = m_large_attach_point.GetComponent<VerticalLayoutGroup>();
            // For example, an 80-pixel slot with 10 spacing gives a step of 90.
            BIG_LIST_SCROLL_AMT = BIG_slot_to_dupe.sizeDelta.y + BIG_attach_layout.spacing;

            RectTransform SMALL_slot_to_dupe = m_small_slot_to_dupe.GetComponent<RectTransform>();
            // The above attach point's spacing is used for both small lists.
            VerticalLayoutGroup SMALL_attach_layout = m_small_above_attach_point.GetComponent<VerticalLayoutGroup>();
            SMALL_LIST_SCROLL_AMT = SMALL_slot_to_dupe.sizeDelta.y + SMALL_attach_layout.spacing;

            m_our_selections = selections;
            int num_els = m_our_selections.Count;

            // One clone per selection in each list; an empty selection list leaves all three lists
            // without slots.
            for (int i = 0; i < num_els; i++)
            {
                GameObject el = GameObject.Instantiate(m_large_slot_to_dupe);
                el.transform.SetParent(m_large_attach_point.transform, false);
            }

            for (int i = 0; i < num_els; i++)
            {
                GameObject el = GameObject.Instantiate(m_small_slot_to_dupe);
                el.transform.SetParent(m_small_above_attach_point.transform, false);
            }
            for (int i = 0; i < num_els; i++)
            {
                GameObject el = GameObject.Instantiate(m_small_slot_to_dupe);
                el.transform.SetParent(m_small_below_attach_point.transform, false);
            }
        }

        void init_lists(float offset_y, int selected_idx, DORNEMEXAnimationSystem anim_system){
            // The starting id is the index as text, which matches element ids that equal their
            // list positions, as SeriesMakePicker builds them.
            m_large_picker_controller.Initialize(m_our_selections, selected_idx.ToString(), m_anim_system);
            m_small_above_picker_controller.Initialize(m_our_selections, selected_idx.ToString(), m_anim_system);
            m_small_below_picker_controller.Initialize(m_our_selections, selected_idx.ToString(), m_anim_system);
        }

        public void Show(float offset_y, int selected_idx){
            init_lists(offset_y, selected_idx, m_anim_system);
        }

        /// <summary>
        /// Stops the sequence only if it is playing, so a sequence that is not playing is left
        /// alone.
        /// </summary>
        void stop_if_playing_anim(DORNEMEXAnimSequence anim)
        {
            if (m_anim_system.IsDecorationPlaying(anim))
            {
                m_anim_system.StopDecoration(anim);
            }
        }

        public void SelectUp(bool do_a_big_scroll){
            // Both sequences are stopped first so a new press restarts from the full offset
            // instead of two sequences writing the same positions.
            stop_if_playing_anim(one_item_scroll_anim);
            stop_if_playing_anim(full_list_scroll_anim);

            // Comparing the large picker's id before and after the move detects whether the
            // selection moved; if it did not, nothing animates.
            string old_idx = m_large_picker_controller.GetCurrentSelectedID();
            m_large_picker_controller.SelectUp();
            m_small_above_picker_controller.SelectUp();
            m_small_below_picker_controller.SelectUp();
            var new_idx = m_large_picker_controller.GetCurrentSelectedID();
            bool idx_moved = old_idx != new_idx;
            if(idx_moved){
                if(do_a_big_scroll){
                    int itemCount = m_large_picker_controller.GetSelectableElementCount();
                    // With 5 items and a small step of 40, small_scroll_amount is -160, so the
                    // small lists start 160 below and ease to 0; a one-row step instead starts
                    // them 40 above.
                    small_scroll_amount = -(itemCount-1) * SMALL_LIST_SCROLL_AMT;
                    large_scroll_amount = -(itemCount - 1) * BIG_LIST_SCROLL_AMT;
                    m_anim_system.PlayDecoration(full_list_scroll_anim);
                } else {
                    small_scroll_amount = SMALL_LIST_SCROLL_AMT;
                    large_scroll_amount = BIG_LIST_SCROLL_AMT;
                    m_anim_system.PlayDecoration(one_item_scroll_anim);
                }
            }
        }
        /// <summary>
        /// Mirrors SelectUp with the signs flipped: a one-row step starts the lists one step below,
        /// and a full-list jump starts them (count-1) steps above.
        /// </summary>
        public void SelectDown(bool do_a_big_scroll){
            stop_if_playing_anim(one_item_scroll_anim);
            stop_if_playing_anim(full_list_scroll_anim);

            string old_idx = m_large_picker_controller.GetCurrentSelectedID();
            m_large_picker_controller.SelectDown();
            m_small_above_picker_controller.SelectDown();
            m_small_below_picker_controller.SelectDown();
            var new_idx = m_large_picker_controller.GetCurrentSelectedID();
            bool idx_moved = old_idx != new_idx;
            if(idx_moved){
                if (do_a_big_scroll) {
                    int itemCount = m_large_picker_controller.GetSelectableElementCount();
                    small_scroll_amount = (itemCount - 1) * SMALL_LIST_SCROLL_AMT;
                    large_scroll_amount = (itemCount - 1) * BIG_LIST_SCROLL_AMT;
                    m_anim_system.PlayDecoration(full_list_scroll_anim);
                } else {
                    small_scroll_amount = -SMALL_LIST_SCROLL_AMT;
                    large_scroll_amount = -BIG_LIST_SCROLL_AMT;
                    m_anim_system.PlayDecoration(one_item_scroll_anim);
                }
            }
        }
    }
}
