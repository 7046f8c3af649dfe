/*
 * Horizontal list controller that adds left and right selection, window shifting, a title and
 * transitions on top of AMachListController. Every input method is ignored while m_is_enabled is
 * false, and GetSelectedPayload returns default in that case. The audible variants pass the bool
 * result of the base increment or decrement to play_select_sounds, while the silent variants
 * discard it. Visual elements come either from a given GameObject array or from the children of
 * m_button_attach_point, and in both cases they are capped at the number of data elements.
 */
using DORNEMEX.UI.Elements.MachElements;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;
using DORNEMEX.Types;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	public class MachHorizontalListController<TDataElement, TVisualElement> : AMachListController<TDataElement, TVisualElement>
		where TDataElement : AMachDataElement, IMachMenuButtonDisplayable
		where TVisualElement : Component, IMachListable<IMachMenuButtonDisplayable>
	{
		/// <summary>
		/// Animator states played on this object's own Animator as the controller part of the
		/// transitions.
		/// </summary>
		const string ANIM_STATE_TRANSITION_ON = "HorizontalMenuMoveOn";
		const string ANIM_STATE_TRANSITION_OFF = "HorizontalMenuMoveOff";

		[SerializeField] protected Transform m_button_attach_point; 
		[SerializeField] protected TextMeshProUGUI m_title_text;
		[SerializeField] protected bool m_cascades_on; // add some ability to cascade the animation in
		[SerializeField] protected bool m_cascades_off; // add some ability to cascade the animation in

		/// <summary>
		/// Gates every input method and GetSelectedPayload. Nothing in this class changes it.
		/// </summary>
		protected bool m_is_enabled = true;
		[SerializeField] protected float m_cascades_on_delay = 0.08f; // add some ability to cascade the animation in
		[SerializeField] protected float m_cascades_off_delay = 0.08f; // add some ability to cascade the animation in

		private IEnumerator do_controller_transition_on()
		{
			Animator animator = GetComponent<Animator>();
			// The controller animation is optional. With no Animator, the coroutine ends without
			// waiting on the animation system.
			if (animator != null)
			{
				DORNEMEXAnimator transition_on = new DORNEMEXAnimator(animator, ANIM_STATE_TRANSITION_ON);
				yield return m_anim_sys.PlayTransition(transition_on);
			}
		}

		private IEnumerator do_controller_transition_off()
		{
			Animator animator = GetComponent<Animator>();
			if (animator != null)
			{
				DORNEMEXAnimator transition_off = new DORNEMEXAnimator(animator, ANIM_STATE_TRANSITION_OFF);
				yield return m_anim_sys.PlayTransition(transition_off);
			}
		}

		public void SetTitle(string title)
		{
			m_title_text.text = title;
		}

		public void SelectLeft()
		{
			// The result of decrement_selected decides which sound play_select_sounds gives.
			if(m_is_enabled) { play_select_sounds(decrement_selected()); }
		}

		public void SelectLeftSilently()
		{
			// The same move as SelectLeft, with no audio.
			if(m_is_enabled) { decrement_selected(); }
		}

		public void SelectRight()
		{
			if(m_is_enabled) { play_select_sounds(increment_selected()); }
		}

		public void SelectRightSilently()
		{
			if(m_is_enabled) { increment_selected(); }
		}

		public void ShiftWindowLeft()
		{
			// Moves the window instead of the selection, with sound chosen by the result of
			// decrement_window.
			if(m_is_enabled) { play_select_sounds(decrement_window()); }
		}

		public void ShiftWindowRight()
		{
			if(m_is_enabled) { play_select_sounds(increment_window()); }
		}

		public override T GetSelectedPayload<T>()
		{
			// A disabled list reports no selection: default(T), which is null for reference types.
			if(m_is_enabled)
			{
				return base.GetSelectedPayload<T>();
			}

			return default(T);
		}

		public override IEnumerator TransitionOn()
		{
			if(m_cascades_on)
			{
				// Cascading staggers the buttons by m_cascades_on_delay, and the controller's own
				// MoveOn animation is passed along with them.
				yield return DORNEMEX.UI.MachUI.AnimationHelper.CascadeTransition<TVisualElement>(m_anim_sys, m_display_btns, do_controller_transition_on, "VisualTransitionOn", m_cascades_on_delay);
			}
			else
			{
				yield return DORNEMEX.UI.MachUI.AnimationHelper.ParallelTransition<TVisualElement>(m_anim_sys, m_display_btns, do_controller_transition_on, "VisualTransitionOn");
			}
		}

		public override IEnumerator TransitionOff()
		{
			if(m_cascades_off)
			{
				// The off transition uses the same structure with the MoveOff state and
				// m_cascades_off_delay.
				yield return DORNEMEX.UI.MachUI.AnimationHelper.CascadeTransition<TVisualElement>(m_anim_sys, m_display_btns, do_controller_transition_off, "VisualTransitionOff", m_cascades_off_delay);
			}
			else
			{
				yield return DORNEMEX.UI.MachUI.AnimationHelper.ParallelTransition<TVisualElement>(m_anim_sys, m_display_btns, do_controller_transition_off, "VisualTransitionOff");
			}
		}

		public virtual void Initialize(List<TDataElement> data_els, GameObject[] visual_els, string starting_id, DORNEMEXAnimationSystem anim_system)
		{
			var visual_display_btns = new List<TVisualElement>();
			// Stops at the shorter of the two lists: 4 objects and 10 data elements give 4
			// buttons.
			for(int i = 0; i < visual_els.Length && i < data_els.Count; ++i)
			{
				var display = visual_els[i].GetComponent<TVisualElement>();
				visual_display_btns.Add(display);
			}

			// initialize the menu
			init_list_controller<TDataElement, TVisualElement>(data_els, visual_display_btns, starting_id, anim_system);
		}

		public virtual void Initialize(List<TDataElement> data_els, string starting_id, DORNEMEXAnimationSystem anim_system)
		{
			var visual_display_btns = new List<TVisualElement>();
			// Takes children in sibling order with the same cap, so extra children beyond the data
			// count are left unbound.
			for(int i = 0; i < m_button_attach_point.childCount && i < data_els.Count; ++i)
			{
				Transform child = m_button_attach_point.GetChild(i);
				var display = child.GetComponent<TVisualElement>();
				visual_display_btns.Add(display);
			}

			// initialize the menu
			init_list_controller<TDataElement, TVisualElement>(data_els, visual_display_btns, starting_id, anim_system);
		}
	}
}
