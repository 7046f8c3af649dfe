using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	/// <summary>
	/// Column of rows that each hold a value control. Up and down move between rows; left and
	/// right step the value of the selected row. The rows are the attach point's children, one per
	/// data element; hidden rows take no room.
	/// </summary>
	public class MachVerticalListController<TDataElement, TVisualElement> : AMachListController<TDataElement, TVisualElement>
		where TDataElement : AMachDataElement, IMachMenuButtonDisplayable, IMachVListControllable
		where TVisualElement : Component, IMachVListControlDisplayable, IMachListable<IMachMenuButtonDisplayable>
	{
		[SerializeField] protected Transform m_row_attach_point = null;

		/// <summary>
		/// Height of one row; a scrolling canvas moves the attach point by one row per visible row
		/// scrolled past.
		/// </summary>
		[SerializeField] protected float m_height_of_rows = 0f;

		[SerializeField] protected bool m_cascades_on = false;
		[SerializeField] protected bool m_cascades_off = false;
		[SerializeField] protected float m_cascades_on_delay = 0.05f;
		[SerializeField] protected float m_cascades_off_delay = 0.05f;

		protected bool m_is_enabled = true;

		protected List<TVisualElement> get_display_elements()
		{
			var visuals = new List<TVisualElement>();
			for (int i = 0; i < m_row_attach_point.childCount; i++)
			{
				visuals.Add(m_row_attach_point.GetChild(i).GetComponent<TVisualElement>());
			}
			return visuals;
		}

		protected override void init_list_controller(List<TDataElement> data_els, List<TVisualElement> display_btns, string starting_id, DORNEMEXAnimationSystem anim_system)
		{
			// Row i shows data element i.
			for (int i = 0; i < display_btns.Count && i < data_els.Count; i++)
			{
				display_btns[i].InitVisuals(data_els[i].IsAtLowEdge(), data_els[i].IsAtHighEdge(), anim_system);
			}
			if (is_scrolling_canvas() && m_height_of_rows > 0f && m_row_attach_point != null && m_row_attach_point.parent != null)
			{
				var layout_elem = m_row_attach_point.parent.GetComponent<LayoutElement>();
				if (layout_elem != null)
				{
					layout_elem.minHeight = m_height_of_rows * m_window_size;
				}
			}
			base.init_list_controller(data_els, display_btns, starting_id, anim_system);
		}

		/// <summary>
		/// Visible rows before the window's first row.
		/// </summary>
		private int visible_rows_before(int idx)
		{
			int count = 0;
			for (int i = 0; i < idx && i < m_data_els.Count; i++)
			{
				if (m_data_els[i].IsVisible())
				{
					count++;
				}
			}
			return count;
		}

		protected override bool update_scroll_window(int display_low_idx, int display_high_idx)
		{
			bool is_scrolled = base.update_scroll_window(display_low_idx, display_high_idx);
			if (is_scrolling_canvas() && m_row_attach_point != null)
			{
				// Rows grow downwards, so scrolling down moves the rows up.
				var rt = (RectTransform)m_row_attach_point;
				rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, m_height_of_rows * visible_rows_before(display_low_idx));
			}
			return is_scrolled;
		}

		protected override void set_enabled(bool enabled)
		{
			m_is_enabled = enabled;
			if (has_selection())
			{
				m_display_btns[m_selected_display_idx].SetEnabled(enabled);
			}
			base.set_enabled(enabled);
		}

		public void SelectUp()
		{
			if (m_is_enabled)
			{
				play_select_sounds(decrement_selected());
			}
		}

		public void SelectDown()
		{
			if (m_is_enabled)
			{
				play_select_sounds(increment_selected());
			}
		}

		/// <summary>
		/// Steps the selected row's value down. The row animates only when the value changed; the
		/// sound plays either way.
		/// </summary>
		public IEnumerator SelectLeft()
		{
			if (m_is_enabled)
			{
				bool success = m_data_els[m_selected_data_idx].Decrement();
				if (success && has_selection())
				{
					yield return m_display_btns[m_selected_display_idx].Decrement(m_data_els[m_selected_data_idx].IsAtLowEdge());
				}
				play_select_sounds(success);
			}
		}

		public IEnumerator SelectRight()
		{
			if (m_is_enabled)
			{
				bool success = m_data_els[m_selected_data_idx].Increment();
				if (success && has_selection())
				{
					yield return m_display_btns[m_selected_display_idx].Increment(m_data_els[m_selected_data_idx].IsAtHighEdge());
				}
				play_select_sounds(success);
			}
		}

		/// <summary>
		/// The payload of the row's selected value. Throws KeyNotFoundException for an unknown id.
		/// </summary>
		public TPayload GetPayloadById<TPayload>(string id)
		{
			int idx = get_idx_of(id);
			if (idx < 0)
			{
				throw new KeyNotFoundException(id);
			}
			return m_data_els[idx].GetPayload<TPayload>();
		}

		/// <summary>
		/// Selects a value in a row; the row is shown again since the new value may sit at either
		/// end.
		/// </summary>
		public void SetSubControlSelectedById(string row_id, string control_id)
		{
			int idx = get_idx_of(row_id);
			m_data_els[idx].SetSelectedById(control_id);
			refresh_visual(idx);
			set_arrows(idx);
		}

		/// <summary>
		/// Nothing changes when the row already has that many choices.
		/// </summary>
		public void SetSubControlNumberOfChoices(string row_id, int max_choices)
		{
			int idx = get_idx_of(row_id);
			if (m_data_els[idx].GetCurrentNumberOfChoices() != max_choices)
			{
				m_data_els[idx].SetNumberOfChoices(max_choices);
				refresh_visual(idx);
				set_arrows(idx);
			}
		}

		private void set_arrows(int idx)
		{
			int display_idx = display_idx_of(idx);
			if (display_idx >= 0 && display_idx < m_display_btns.Count)
			{
				m_display_btns[display_idx].SetArrowStatus(m_data_els[idx].IsAtLowEdge(), m_data_els[idx].IsAtHighEdge());
			}
		}

		public void SetTitle(string row_id, string title)
		{
			int idx = get_idx_of(row_id);
			m_data_els[idx].SetTitle(title);
			int display_idx = display_idx_of(idx);
			if (display_idx >= 0 && display_idx < m_display_btns.Count)
			{
				m_display_btns[display_idx].SetTitle(title);
			}
		}

		public void SaveSnapshot()
		{
			for (int i = 0; i < m_data_els.Count; i++)
			{
				m_data_els[i].SaveSnapshot();
			}
		}

		/// <summary>
		/// True as soon as any row differs from its SaveSnapshot state.
		/// </summary>
		public bool ChangedFromSnapshot()
		{
			for (int i = 0; i < m_data_els.Count; i++)
			{
				if (m_data_els[i].ChangedFromSnapshot())
				{
					return true;
				}
			}
			return false;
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
			if (has_selection())
			{
				StartCoroutine(DORNEMEX.UI.MachUI.AnimationHelper.MaybePlayAnimation(m_anim_sys, m_display_btns[m_selected_display_idx], "VisualOnSelected"));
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
