using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	/// <summary>
	/// Vertical menu: up and down move the selection, with the select sound when it moved and the
	/// bonk sound when it could not. While disabled, moves do nothing.
	/// </summary>
	public class MachVerticalMenuController<TDataElement, TVisualElement> : AMachListController<TDataElement, TVisualElement>
		where TDataElement : AMachDataElement, IMachMenuButtonDisplayable
		where TVisualElement : Component, IMachListable<IMachMenuButtonDisplayable>
	{
		/// <summary>
		/// Where the menu's buttons sit, for get_display_elements.
		/// </summary>
		[SerializeField] protected Transform m_list_attach_point = null;

		[SerializeField] protected bool m_cascades_on = false;
		[SerializeField] protected bool m_cascades_off = false;
		[SerializeField] protected float m_cascades_on_delay = 0.05f;
		[SerializeField] protected float m_cascades_off_delay = 0.05f;

		protected bool m_is_enabled = true;

		/// <summary>
		/// The attach point's children in order, each carrying a TVisualElement.
		/// </summary>
		protected List<TVisualElement> get_display_elements()
		{
			var visuals = new List<TVisualElement>();
			for (int i = 0; i < m_list_attach_point.childCount; i++)
			{
				visuals.Add(m_list_attach_point.GetChild(i).GetComponent<TVisualElement>());
			}
			return visuals;
		}

		public virtual void SelectUp()
		{
			if (m_is_enabled)
			{
				play_select_sounds(decrement_selected());
			}
		}

		public virtual void SelectDown()
		{
			if (m_is_enabled)
			{
				play_select_sounds(increment_selected());
			}
		}

		/// <summary>
		/// Scrolls the window one row without a sound; the selection stays in view.
		/// </summary>
		public void ShiftWindowUp()
		{
			if (m_is_enabled)
			{
				decrement_window();
			}
		}

		public void ShiftWindowDown()
		{
			if (m_is_enabled)
			{
				increment_window();
			}
		}

		protected override void set_enabled(bool enabled)
		{
			m_is_enabled = enabled;
			base.set_enabled(enabled);
		}

		public override IEnumerator TransitionOn()
		{
			if (m_cascades_on)
			{
				yield return DORNEMEX.UI.MachUI.AnimationHelper.CascadeTransition<TVisualElement>(m_anim_sys, m_display_btns, no_controller_animation, "VisualTransitionOn", m_cascades_on_delay);
			}
			else
			{
				yield return DORNEMEX.UI.MachUI.AnimationHelper.ParallelTransition<TVisualElement>(m_anim_sys, m_display_btns, no_controller_animation, "VisualTransitionOn");
			}
		}

		public override IEnumerator TransitionOff()
		{
			if (m_cascades_off)
			{
				yield return DORNEMEX.UI.MachUI.AnimationHelper.CascadeTransition<TVisualElement>(m_anim_sys, m_display_btns, no_controller_animation, "VisualTransitionOff", m_cascades_off_delay);
			}
			else
			{
				yield return DORNEMEX.UI.MachUI.AnimationHelper.ParallelTransition<TVisualElement>(m_anim_sys, m_display_btns, no_controller_animation, "VisualTransitionOff");
			}
		}
	}
}
