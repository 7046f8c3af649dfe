/*
 * Steps an index through the range min to max-1, shows it as a zero-padded "n/total" label and
 * drives two arrow animations. Init stores the range and animation system, builds an ArrowAnims
 * for each arrow and sets the starting arrows and label. IncrementPressed and DecrementPressed
 * move the index, then wrap or clamp it at the ends depending on m_allows_wrapping, update the
 * arrows and rewrite the label.
 */
using UnityEngine;
using UnityEngine.Events;

using DORNEMEX.AudioSystem;
using DORNEMEX.UI;
using DORNEMEX.Types;

using TMPro;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements {
    public class NumberSelector : MonoBehaviour{
		[SerializeField] TextMeshProUGUI m_label_text;

		[SerializeField] Animator m_decrement_arrow_anim;
		[SerializeField] Animator m_increment_arrow_anim;

		[SerializeField] bool m_allows_wrapping;

		ArrowAnims decrement_arrow;
		ArrowAnims increment_arrow;

        DORNEMEXAnimationSystem m_anim_sys;

		/// <summary>
		/// Current index with its bounds; the upper bound is exclusive, so the last valid index is
		/// m_max_race_count - 1.
		/// </summary>
		int m_current_race_index;
		int m_min_race_count;
		int m_max_race_count;

        // CONTRACT: You don't ever call this ever again unless you call OnDisable first!
        public void Init(int min, int max, int selected_idx, DORNEMEXAnimationSystem anim_sys){
			// selected_idx is stored without being checked against the range.
			m_current_race_index = selected_idx;

			m_min_race_count = min;
			m_max_race_count = max;

            m_anim_sys = anim_sys;

			decrement_arrow = new ArrowAnims(m_decrement_arrow_anim, m_anim_sys);
			increment_arrow = new ArrowAnims(m_increment_arrow_anim, m_anim_sys);

			show_starting_arrows();

			m_label_text.text = get_selected_race_string();
		}

		/// <summary>
		/// Each arrow's flag is true when the index sits at that arrow's end (min for decrement,
		/// max-1 for increment), the same test the press methods use.
		/// </summary>
		void show_starting_arrows() {
			bool dec_should_show = m_current_race_index == m_min_race_count;
			bool inc_should_show = m_current_race_index == m_max_race_count-1;

			increment_arrow.ToggleArrow(inc_should_show);
			decrement_arrow.ToggleArrow(dec_should_show);
		}

		public void IncrementPressed(){
            bool freshPress = true;

			m_current_race_index++;
			// With min 0 and max 5, incrementing from 4 gives 5; with wrapping it becomes 0,
			// otherwise it is clamped back to 4 and freshPress is false.
			if(m_current_race_index >= m_max_race_count){
				if(m_allows_wrapping){
					m_current_race_index = m_min_race_count;
				} else {
                    freshPress = false;
                    m_current_race_index = m_max_race_count - 1;
				}
			}

            // When a clamp made the press a no-op, the arrows are left alone and only the
            // unchanged label is rewritten.
            if (freshPress)
            {
                bool inc_should_hide = m_current_race_index == m_max_race_count - 1;

                increment_arrow.PressAndPossiblyHide(inc_should_hide);

                bool dec_should_show = m_current_race_index == m_min_race_count;

                decrement_arrow.ToggleArrow(dec_should_show);
            }
			m_label_text.text = get_selected_race_string();
		}
		public void DecrementPressed(){
            bool freshPress = true;

			m_current_race_index--;
			// With min 0, decrementing from 0 gives -1; with wrapping it becomes max-1, otherwise
			// it is clamped back to 0 and the arrows are left alone.
			if(m_current_race_index < m_min_race_count){
				if(m_allows_wrapping){
					m_current_race_index = m_max_race_count-1;
				} else {
                    freshPress = false;
                    m_current_race_index = m_min_race_count;
				}
			}

            if (freshPress)
            {
                bool inc_should_show = m_current_race_index == m_max_race_count - 1;

                increment_arrow.ToggleArrow(inc_should_show);

                bool dec_should_hide = m_current_race_index == m_min_race_count;

                decrement_arrow.PressAndPossiblyHide(dec_should_hide);
            }
			m_label_text.text = get_selected_race_string();
		}

		public int GetSelectedIdx(){
			return m_current_race_index;
		}

		string get_selected_race_string(){
			string def_text = "<size=100>";
			string sel_text = "<size=140>";
			// The label shows index+1 against the raw max: index 3 and max 12 give "04" at size
			// 140, then "/12" at size 100 in the title colour. D2 only pads, so values of 100 and
			// above print three digits.
			return MachStyleSupplier.titleColorHighlightForFont + sel_text + (m_current_race_index+1).ToString("D2") + def_text + MachStyleSupplier.titleColorForFont + "/" + m_max_race_count.ToString("D2");
		}
	}
}
