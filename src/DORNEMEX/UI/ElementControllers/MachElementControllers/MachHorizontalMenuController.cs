using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	/// <summary>
	/// Carousel: a row of regular buttons under a fixed highlight. The selected element always sits
	/// in the second slot, under the highlight buttons, which show it and its two neighbours in the
	/// selected look. Left and right slide both rows one button over and then hand the buttons
	/// their new data. A looping list wraps round; otherwise the slots past either end are hidden.
	/// </summary>
	public class MachHorizontalMenuController<TDataElement, TVisualElement> : AMachListController<TDataElement, TVisualElement>
		where TDataElement : AMachDataElement, IMachMenuButtonDisplayable
		where TVisualElement : Component, IMachListable<IMachMenuButtonDisplayable>
	{
		[SerializeField] protected Transform m_buttons_attach_point = null;
		[SerializeField] protected Transform m_highlight_buttons_attach_point = null;
		[SerializeField] protected float m_button_width = 100f;

		/// <summary>
		/// Seconds a slide of one button takes.
		/// </summary>
		[SerializeField] protected float m_slide_time = 0.15f;

		protected List<TVisualElement> m_highlight_btns = new List<TVisualElement>();

		/// <summary>
		/// regular_btns fill the row from the slot before the selection on; highlighted_btns show
		/// the selection's previous, own and next element.
		/// </summary>
		protected void init_list_controller<TData, TVisual>(List<TData> data_els, List<TVisual> regular_btns, List<TVisual> highlighted_btns, string starting_id, DORNEMEXAnimationSystem anim_system, HistoryPreference history_preference)
			where TData : TDataElement
			where TVisual : TVisualElement
		{
			m_highlight_btns = highlighted_btns.ConvertAll<TVisualElement>(x => x);
			if (history_preference == HistoryPreference.UseHistory)
			{
				string kept = UIScreenHistory.Instance.SelectionStorageGetSelected();
				if (kept != null && data_els.Exists(x => x.GetId() == kept))
				{
					starting_id = kept;
				}
			}
			init_list_controller(data_els, regular_btns, starting_id, anim_system);
		}

		/// <summary>
		/// The element in slot 0 of the row.
		/// </summary>
		private int first_slot_idx()
		{
			return m_selected_data_idx - 1;
		}

		/// <summary>
		/// The element at idx, wrapped round a looping list; -1 past the ends of one that does not
		/// loop.
		/// </summary>
		private int wrap(int idx)
		{
			int count = m_data_els.Count;
			if (count == 0)
			{
				return -1;
			}
			if (m_list_loops)
			{
				return ((idx % count) + count) % count;
			}
			return idx >= 0 && idx < count ? idx : -1;
		}

		protected override int data_idx_of(int display_idx)
		{
			int idx = wrap(first_slot_idx() + display_idx);
			return idx < 0 ? m_data_els.Count : idx;
		}

		protected override int display_idx_of(int data_idx)
		{
			return data_idx - first_slot_idx();
		}

		/// <summary>
		/// The row follows the selection, whatever window is asked for.
		/// </summary>
		protected override bool update_scroll_window(int display_low_idx, int display_high_idx)
		{
			bind_row(m_display_btns, first_slot_idx());
			bind_row(m_highlight_btns, first_slot_idx());
			return true;
		}

		protected override void refresh_visual(int data_idx)
		{
			bind_row(m_display_btns, first_slot_idx());
			bind_row(m_highlight_btns, first_slot_idx());
		}

		/// <summary>
		/// The highlight buttons keep their selected look; the regular ones keep theirs.
		/// </summary>
		protected override void update_selected_visuals(int old_display_idx)
		{
		}

		private void bind_row(List<TVisualElement> row, int first_idx)
		{
			for (int i = 0; i < row.Count; i++)
			{
				int idx = wrap(first_idx + i);
				if (idx >= 0)
				{
					row[i].SetData(m_data_els[idx]);
				}
				else
				{
					row[i].gameObject.SetActive(false);
				}
			}
		}

		public T GetLeftPayload<T>()
		{
			int idx = find_neighbour(-1);
			return m_data_els[idx < 0 ? m_selected_data_idx : idx].GetPayload<T>();
		}

		/// <summary>
		/// The payload a move right would select; the selected one's when nothing is to the right.
		/// </summary>
		public T GetRightPayload<T>()
		{
			int idx = find_neighbour(1);
			return m_data_els[idx < 0 ? m_selected_data_idx : idx].GetPayload<T>();
		}

		public IEnumerator SelectLeft()
		{
			yield return slide_to(-1);
		}

		public IEnumerator SelectRight()
		{
			yield return slide_to(1);
		}

		/// <summary>
		/// Slides both rows one button against the move, then selects the neighbour and puts the
		/// rows back. The bonk sound plays when there is nothing to move to.
		/// </summary>
		private IEnumerator slide_to(int dir)
		{
			int next = find_neighbour(dir);
			play_select_sounds(next >= 0);
			if (next < 0)
			{
				yield break;
			}

			Vector3 row_start = m_buttons_attach_point != null ? m_buttons_attach_point.localPosition : Vector3.zero;
			Vector3 highlight_start = m_highlight_buttons_attach_point != null ? m_highlight_buttons_attach_point.localPosition : Vector3.zero;
			Vector3 offset = new Vector3(-dir * m_button_width, 0f, 0f);
			float t = 0f;
			while (t < 1f)
			{
				t = m_slide_time > 0f ? t + Time.deltaTime / m_slide_time : 1f;
				move_rows(row_start + offset * Mathf.Clamp01(t), highlight_start + offset * Mathf.Clamp01(t));
				if (t < 1f)
				{
					yield return null;
				}
			}

			set_selected_idx(next);
			move_rows(row_start, highlight_start);
			UpdateControllerSelectableEdges();
		}

		private void move_rows(Vector3 row_pos, Vector3 highlight_pos)
		{
			if (m_buttons_attach_point != null)
			{
				m_buttons_attach_point.localPosition = row_pos;
			}
			if (m_highlight_buttons_attach_point != null)
			{
				m_highlight_buttons_attach_point.localPosition = highlight_pos;
			}
		}
	}
}
