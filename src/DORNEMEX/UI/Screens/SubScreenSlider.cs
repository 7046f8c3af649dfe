/*
 * Slides a sub-screen on and off from either side. It builds animation sequences over one Animator
 * and plays them through the shared animation system as decorations. Init must run first, because
 * it stores the system and builds every sequence and animator that the public methods play.
 */
using UnityEngine;
using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;

namespace DORNEMEX.UI.Screens
{
	public class SubScreenSlider : MonoBehaviour
	{
		[SerializeField] Animator m_anim;
		DORNEMEXAnimationSystem m_anim_sys;
		DORNEMEXAnimSequence scroll_off_left;
		DORNEMEXAnimSequence scroll_off_right;
		DORNEMEXAnimSequence scroll_on_left;
		DORNEMEXAnimSequence scroll_on_right;
		DORNEMEXAnimator on_screen;
		DORNEMEXAnimator off_screen;
		
		/// <summary>
		/// Off transitions need no snap, since they start from wherever the screen currently sits.
		/// </summary>
		private DORNEMEXAnimSequence make_transition_off_seq(string name_of_anim)
		{
			return new DORNEMEXAnimSequence
			(
				new List<IAnimatableSequenceBlock>
				{
					new DORNEMEXAnimSequenceAnimator
					(
						new DORNEMEXAnimator(m_anim, name_of_anim, false),
						true
					)
				},
				false
			);
		}
		
		/// <summary>
		/// The list puts a MoveOffScreen action ahead of the on animation, so the slide starts from
		/// the off-screen pose.
		/// </summary>
		private DORNEMEXAnimSequence make_transition_on_seq(string name_of_anim)
		{
			return new DORNEMEXAnimSequence
			(
				new List<IAnimatableSequenceBlock>
				{
					new DORNEMEXAnimSequenceAction(MoveOffScreen),
					new DORNEMEXAnimSequenceAnimator
					(
						new DORNEMEXAnimator(m_anim, name_of_anim, false),
						true
					)
				},
				false
			);
		}
		
		public void Init(DORNEMEXAnimationSystem anim_sys)
		{
			m_anim_sys = anim_sys;
			scroll_off_left = make_transition_off_seq("SubScreenSlider_OffLeft");
			scroll_off_right = make_transition_off_seq("SubScreenSlider_OffRight");
			scroll_on_left = make_transition_on_seq("SubScreenSlider_OnLeft");
			scroll_on_right = make_transition_on_seq("SubScreenSlider_OnRight");
			
			// Single-state animators for instant placement, played by MoveOnScreen and
			// MoveOffScreen and by the on sequences' first step.
			on_screen = new DORNEMEXAnimator(m_anim, "SubScreenSlider_OnScreen", false);
			off_screen = new DORNEMEXAnimator(m_anim, "SubScreenSlider_OffScreen", false);
		}
		
		public void MoveOffScreen()
		{
			m_anim_sys.PlayDecoration(off_screen);
		}
		
		public void MoveOnScreen()
		{
			m_anim_sys.PlayDecoration(on_screen);
		}
		
		public void AnimOff(bool right)
		{
			m_anim_sys.PlayDecoration(right ? scroll_off_right : scroll_off_left);
		}
		
		public void AnimOn(bool right)
		{
			m_anim_sys.PlayDecoration(right ? scroll_on_right : scroll_on_left);
		}
	}
}
