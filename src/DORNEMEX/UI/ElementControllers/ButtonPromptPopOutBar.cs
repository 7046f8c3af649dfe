/*
 * Shows, hides and pulses a button prompt bar by playing named Animator states. The bar can
 * animate as a coroutine that waits for the transition, or jump straight to the end state. The
 * m_is_visible flag guards every call, so a repeated show or hide does nothing, and OnInteract
 * only plays while the bar is visible. All playback goes through play_transition or
 * play_immediate, and both do nothing when no Animator is assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace DORNEMEX.UI.ElementControllers
{
	using DORNEMEX.UI.Elements;

	public class ButtonPromptPopOutBar : AElementController<IButtonPromptElement>
	{
		public GameObject AttachPoint;

		[SerializeField]
		private Animator m_animator;

		private const bool DOES_NOT_LOOP = false;
		private const bool NOT_SKIPPABLE = false;
		/// <summary>
		/// Flipped before the animation starts, so a second show made while the first is still
		/// playing is ignored; it flips even when m_animator is null.
		/// </summary>
		private bool m_is_visible;

		private DORNEMEXAnimationSystem m_anim_system = new DORNEMEXAnimationSystem();

		public IEnumerator Anim_ShowButtonPromptBar()
		{
			if (!m_is_visible)
			{
				m_is_visible = true;
				yield return play_transition("VisualTransitionOn");
			}
			else
			{
				// Still waits one frame, so a caller yielding on this coroutine is resumed the
				// same way in both branches.
				yield return null;
			}
		}

		public IEnumerator Anim_HideButtonPromptBar()
		{
			if (m_is_visible)
			{
				m_is_visible = false;
				yield return play_transition("VisualTransitionOff");
			}
			else
			{
				yield return null;
			}
		}

		public void Anim_ShowButtonPromptBarQuick()
		{
			if (!m_is_visible)
			{
				m_is_visible = true;
				play_immediate("VisualTransitionOn");
			}
		}

		public void Anim_HideButtonPromptBarQuick()
		{
			if (m_is_visible)
			{
				m_is_visible = false;
				play_immediate("VisualTransitionOff");
			}
		}

		public IEnumerator OnInteract()
		{
			if (m_is_visible)
			{
				yield return play_transition("VisualOnInteract");
			}
			else
			{
				yield return null;
			}
		}

		private void play_immediate(string state_name)
		{
			if(m_animator != null)
			{
				// Jumps the state to its end, so the bar takes its final look without animating.
				DORNEMEXAnimator animation = new DORNEMEXAnimator(m_animator, state_name, NOT_SKIPPABLE);

				animation.SkipToEnd();
			}
		}

		private IEnumerator play_transition(string state_name)
		{
			if(m_animator != null)
			{
				DORNEMEXAnimator anim = new DORNEMEXAnimator(m_animator, state_name, NOT_SKIPPABLE);

				// Waits until the shared animation system finishes the non-looping transition.
				yield return m_anim_system.PlayTransition(anim, DOES_NOT_LOOP);
			}
			else
			{
				yield return null;
			}
		}
	}
}
