/*
 * Shows a labelled number that can be set directly or revealed in an animated count sequence.
 * SetCount formats the value and hands it to the cross-fading text. CountUp builds the present,
 * pulse and unpresent animator wrappers anew on each call and plays them through the supplied
 * animation system between sounds and fixed pauses. In the middle of that sequence, update_text
 * calls SetCount to swap in the final value.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using DORNEMEX.AudioSystem;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Elements.MachElements
{
	//==========================================================================================
	//==========================================================================================
	//==========================================================================================
	public class CountBox : MonoBehaviour
	{
		[SerializeField]
		protected TextMeshProCrossFade m_value_text_upper;

		[SerializeField]
		protected TextMeshProUGUI m_label_text;
		
		[SerializeField]
		protected Animator m_count_box_animator;
		
		
		
		readonly static bool IS_NOT_LOOPING  = false;
		readonly static bool FOCUSING_IS_NOT_SKIPPABLE = false;
		
		readonly static bool IS_SKIPPABLE = true;

		
		
		/// <summary>
		/// Each pause is in seconds. A full CountUp waits 0.7 s in these pauses, or 1.05 s when
		/// should_pause_after_unpresent is true.
		/// </summary>
		readonly float POST_COUNT_PAUSE = .35f;
		readonly float PRE_COUNT_PAUSE = .35f;
		readonly float POST_UNPRESENT_PAUSE = .35f;
		public void SetCount(int upper_count, string label, bool animate, bool upper_is_ordinal = false)
		{
			// An empty label leaves the current label untouched, which is how update_text changes
			// only the number.
			if (label != string.Empty)
			{
				m_label_text.text = label + DORNEMEX.Utility.StringUtil.PluralSuffix(upper_count);
			}
			
			// N0 gives a whole number with the current culture's group separators, for example
			// 12345 becomes 12,345 under an English culture.
			string upper_string = upper_is_ordinal ? upper_count.MakeOrdinalString() : upper_count.ToString("N0");
			
			m_value_text_upper.SetNewText(upper_string, animate);
		}
		
        public IEnumerator CountUp(int from_count, int to_count, DORNEMEXAnimationSystem anim_system, bool should_pause_after_unpresent)
        {
			// With an inactive animator the coroutine ends at once, and the text is not changed to
			// to_count.
			if (!m_count_box_animator.isActiveAndEnabled)
            {
                yield break;
            }

			DORNEMEXAnimator m_focus_count = new DORNEMEXAnimator(m_count_box_animator, "WinPresent", IS_NOT_LOOPING);
			DORNEMEXAnimator m_pulse_count = new DORNEMEXAnimator(m_count_box_animator, "WinPulseNumber", IS_NOT_LOOPING);
			DORNEMEXAnimator m_unfocus_count = new DORNEMEXAnimator(m_count_box_animator, "WinUnpresent", IS_NOT_LOOPING);
			
            // This is the skippable middle step: the big present sound, then the switch of the
            // text to to_count, then the pulse clip.
            DORNEMEXAnimSequence trans_seq = new DORNEMEXAnimSequence(
                new List<IAnimatableSequenceBlock>() {
                    new DORNEMEXAnimSequenceSound(UISound.PresentBig, IS_NOT_LOOPING),
                    new DORNEMEXAnimSequenceAction(() => update_text(to_count)),
                    new DORNEMEXAnimSequenceAnimator(m_pulse_count, IS_NOT_LOOPING)
                },
                IS_NOT_LOOPING
            );
			
			DORNEMEXAudio.PlayUISound(UISound.Present);
			
			// The focus and unfocus transitions pass the not-skippable flag, while the count
			// sequence passes the skippable one.
			yield return anim_system.PlayTransition(m_focus_count, FOCUSING_IS_NOT_SKIPPABLE);
			
			yield return new WaitForSeconds(PRE_COUNT_PAUSE);
			yield return anim_system.PlayTransition(trans_seq, IS_SKIPPABLE);
			
			yield return new WaitForSeconds(POST_COUNT_PAUSE);

			
			DORNEMEXAudio.PlayUISound(UISound.Unpresent);
			
			yield return anim_system.PlayTransition(m_unfocus_count, FOCUSING_IS_NOT_SKIPPABLE);
			if(should_pause_after_unpresent)
			{
				yield return new WaitForSeconds(POST_UNPRESENT_PAUSE);
			}
			
            
        }
		
		void update_text(int value)
		{	
			SetCount(value, string.Empty, false, false);
            
		}
	}
}
