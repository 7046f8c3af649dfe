using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers
{
	/// <summary>
	/// Base of the list controllers: a list of data elements shown through a list of visuals, one
	/// of them selected.
	///
	/// The visuals show a window of the data. By default the visuals are reused: visual i shows
	/// data element (first shown + i), and scrolling hands the visuals new data. A scrolling canvas
	/// instead has one visual per data element and shows the window by moving the canvas (the
	/// deriving controller moves it in update_scroll_window); its window is m_window_size visible
	/// elements.
	///
	/// Only elements that are selectable and visible can be selected. Moving past either end stops
	/// there, unless the list loops.
	/// </summary>
	public abstract class AMachListController<TDataElement, TVisualElement> : MonoBehaviour
		where TDataElement : AMachDataElement, IMachMenuButtonDisplayable
		where TVisualElement : Component, IMachListable<IMachMenuButtonDisplayable>
	{
		/// <summary>
		/// Rows on screen: the number of visuals a screen makes for a reused list, the visible
		/// window of a scrolling canvas. Zero or less means all of them.
		/// </summary>
		[SerializeField] protected int m_window_size = 0;

		[SerializeField] protected bool m_list_loops = false;

		[SerializeField] protected bool m_is_scrolling_canvas = false;

		/// <summary>
		/// Optional arrows at the list's ends; each fades out while there is nothing more to select
		/// in its direction.
		/// </summary>
		[SerializeField] protected Animator m_decrement_arrow_anim = null;

		[SerializeField] protected Animator m_increment_arrow_anim = null;

		protected List<TDataElement> m_data_els = new List<TDataElement>();
		protected List<TVisualElement> m_display_btns = new List<TVisualElement>();
		protected int m_selected_data_idx = 0;
		protected int m_selected_display_idx = 0;

		/// <summary>
		/// The first data element in the window.
		/// </summary>
		protected int m_window_low_idx = 0;

		protected DORNEMEXAnimationSystem m_anim_sys;

		private bool m_is_list_enabled = true;
		private bool m_is_initialized = false;
		private ArrowAnims m_decrement_arrow;
		private ArrowAnims m_increment_arrow;
		private bool m_has_arrows = false;

		//---------Set up---------

		/// <summary>
		/// Binds the data to the visuals and selects starting_id, or the first selectable element
		/// when starting_id is not in the list or cannot be selected. Can be called again with new
		/// data on the same visuals.
		/// </summary>
		protected virtual void init_list_controller(List<TDataElement> data_els, List<TVisualElement> display_btns, string starting_id, DORNEMEXAnimationSystem anim_system)
		{
			m_data_els = data_els;
			m_display_btns = display_btns;
			m_anim_sys = anim_system;
			m_is_list_enabled = true;
			m_is_initialized = true;

			for (int i = 0; i < m_display_btns.Count; i++)
			{
				AMachVisual visual = m_display_btns[i] as AMachVisual;
				if (visual != null)
				{
					visual.SetAnimSystem(anim_system);
				}
			}

			int start_idx = get_idx_of(starting_id);
			if (start_idx < 0 || !is_selectable(start_idx))
			{
				start_idx = find_selectable(0, 1);
			}
			m_selected_data_idx = start_idx < 0 ? 0 : start_idx;

			m_window_low_idx = 0;
			bind_visuals();
			int low = window_low_for(m_selected_data_idx, 0);
			update_scroll_window(low, window_high_for(low));
			m_selected_display_idx = display_idx_of(m_selected_data_idx);

			// Reused visuals may still hold the look of an earlier selection.
			for (int i = 0; i < m_display_btns.Count; i++)
			{
				int data_idx = data_idx_of(i);
				if (i != m_selected_display_idx && data_idx >= 0 && data_idx < m_data_els.Count)
				{
					m_display_btns[i].OnDeselected();
				}
			}
			update_selected_visuals(-1);

			m_has_arrows = m_decrement_arrow_anim != null || m_increment_arrow_anim != null;
			if (m_decrement_arrow_anim != null)
			{
				m_decrement_arrow = new ArrowAnims(m_decrement_arrow_anim, anim_system);
			}
			if (m_increment_arrow_anim != null)
			{
				m_increment_arrow = new ArrowAnims(m_increment_arrow_anim, anim_system);
			}
			UpdateControllerSelectableEdges();
		}

		/// <summary>
		/// The same set up for callers that name the controller's own element types.
		/// </summary>
		protected void init_list_controller<TData, TVisual>(List<TData> data_els, List<TVisual> display_btns, string starting_id, DORNEMEXAnimationSystem anim_system)
			where TData : TDataElement
			where TVisual : TVisualElement
		{
			List<TDataElement> data = (object)data_els as List<TDataElement> ?? data_els.ConvertAll<TDataElement>(x => x);
			List<TVisualElement> visuals = (object)display_btns as List<TVisualElement> ?? display_btns.ConvertAll<TVisualElement>(x => x);
			init_list_controller(data, visuals, starting_id, anim_system);
		}

		//---------Selection---------

		protected bool is_selectable(int data_idx)
		{
			IMachMenuButtonDisplayable data = m_data_els[data_idx];
			return data.IsSelectable() && data.IsVisible();
		}

		/// <summary>
		/// The first selectable element from start_idx on in the given direction, or -1.
		/// </summary>
		protected int find_selectable(int start_idx, int dir)
		{
			for (int i = start_idx; i >= 0 && i < m_data_els.Count; i += dir)
			{
				if (is_selectable(i))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Moves to the previous selectable element; false (nothing moves) at the first one of a
		/// list that does not loop.
		/// </summary>
		protected virtual bool decrement_selected()
		{
			return move_selection(-1);
		}

		protected virtual bool increment_selected()
		{
			return move_selection(1);
		}

		/// <summary>
		/// The element a move in direction dir (-1 or 1) would select, wrapping round a looping
		/// list; -1 when there is none.
		/// </summary>
		protected int find_neighbour(int dir)
		{
			if (m_data_els.Count == 0)
			{
				return -1;
			}
			int next = find_selectable(m_selected_data_idx + dir, dir);
			if (next < 0 && m_list_loops)
			{
				next = find_selectable(dir > 0 ? 0 : m_data_els.Count - 1, dir);
			}
			return next == m_selected_data_idx ? -1 : next;
		}

		private bool move_selection(int dir)
		{
			if (!m_is_list_enabled)
			{
				return false;
			}
			int next = find_neighbour(dir);
			if (next < 0)
			{
				return false;
			}
			set_selected_idx(next);

			if (m_has_arrows)
			{
				press_arrow(dir);
			}
			return true;
		}

		/// <summary>
		/// Selects the element, scrolling the window to it when needed.
		/// </summary>
		protected void set_selected_idx(int data_idx)
		{
			int old_display_idx = m_selected_display_idx;
			m_selected_data_idx = data_idx;

			int low = window_low_for(data_idx, m_window_low_idx);
			update_scroll_window(low, window_high_for(low));

			m_selected_display_idx = display_idx_of(data_idx);
			update_selected_visuals(old_display_idx);
		}

		/// <summary>
		/// The visual that was selected loses its selected look and the selected one gets it.
		/// </summary>
		protected virtual void update_selected_visuals(int old_display_idx)
		{
			if (old_display_idx != m_selected_display_idx && old_display_idx >= 0 && old_display_idx < m_display_btns.Count)
			{
				m_display_btns[old_display_idx].OnDeselected();
			}
			if (has_selection())
			{
				m_display_btns[m_selected_display_idx].OnSelected();
			}
		}

		protected bool has_selection()
		{
			return m_selected_display_idx >= 0 && m_selected_display_idx < m_display_btns.Count && m_selected_data_idx < m_data_els.Count;
		}

		/// <summary>
		/// The index of the first element with this id, or -1.
		/// </summary>
		protected int get_idx_of(string id)
		{
			for (int i = 0; i < m_data_els.Count; ++i)
			{
				if (m_data_els[i].GetId() == id)
				{
					return i;
				}
			}
			return -1;
		}

		protected void play_select_sounds(bool select_succeeded)
		{
			if (select_succeeded)
			{
				DORNEMEX.AudioSystem.DORNEMEXAudio.PlayUISound(DORNEMEX.AudioSystem.UISound.Select);
			}
			else
			{
				DORNEMEX.AudioSystem.DORNEMEXAudio.PlayUISound(DORNEMEX.AudioSystem.UISound.Bonk);
			}
		}

		/// <summary>
		/// Runs as the list's component is enabled or disabled, once the list is set up. A
		/// disabled list takes no moves.
		/// </summary>
		protected virtual void set_enabled(bool enabled)
		{
			m_is_list_enabled = enabled;
		}

		protected virtual void OnEnable()
		{
			if (m_is_initialized)
			{
				set_enabled(true);
			}
		}

		protected virtual void OnDisable()
		{
			if (m_is_initialized)
			{
				set_enabled(false);
			}
		}

		//---------Window---------

		protected bool is_scrolling_canvas()
		{
			return m_is_scrolling_canvas;
		}

		/// <summary>
		/// How many elements the window spans: visible elements for a scrolling canvas, visuals
		/// otherwise.
		/// </summary>
		protected int window_span()
		{
			if (m_is_scrolling_canvas)
			{
				return m_window_size > 0 ? m_window_size : m_data_els.Count;
			}
			return m_display_btns.Count;
		}

		/// <summary>
		/// The last element in a window starting at low.
		/// </summary>
		protected int window_high_for(int low)
		{
			int span = window_span();
			if (!m_is_scrolling_canvas)
			{
				return Mathf.Min(low + span, m_data_els.Count) - 1;
			}
			int count = 0;
			int high = low;
			for (int i = low; i < m_data_els.Count && count < span; i++)
			{
				if (m_data_els[i].IsVisible())
				{
					count++;
				}
				high = i;
			}
			// Hidden elements after the last shown one are in the window too.
			while (high + 1 < m_data_els.Count && !m_data_els[high + 1].IsVisible())
			{
				high++;
			}
			return high;
		}

		/// <summary>
		/// The window start nearest to low that shows data_idx.
		/// </summary>
		protected int window_low_for(int data_idx, int low)
		{
			if (m_data_els.Count == 0)
			{
				return 0;
			}
			if (data_idx < low)
			{
				return data_idx;
			}
			while (window_high_for(low) < data_idx && low < data_idx)
			{
				low++;
			}
			return low;
		}

		/// <summary>
		/// Shows the window from display_low_idx to display_high_idx (data indices). Reused visuals
		/// are handed the window's data; a scrolling canvas is moved by the deriving controller.
		/// True when the window moved.
		/// </summary>
		protected virtual bool update_scroll_window(int display_low_idx, int display_high_idx)
		{
			bool is_scrolled = display_low_idx != m_window_low_idx;
			m_window_low_idx = display_low_idx;
			if (is_scrolled && !m_is_scrolling_canvas)
			{
				bind_visuals();
			}
			return is_scrolled;
		}

		/// <summary>
		/// Moves the window one element back without leaving the selection outside it; false at the
		/// start.
		/// </summary>
		protected bool decrement_window()
		{
			if (m_window_low_idx <= 0)
			{
				return false;
			}
			shift_window(m_window_low_idx - 1);
			return true;
		}

		protected bool increment_window()
		{
			if (window_high_for(m_window_low_idx) >= m_data_els.Count - 1)
			{
				return false;
			}
			shift_window(m_window_low_idx + 1);
			return true;
		}

		private void shift_window(int low)
		{
			int old_display_idx = m_selected_display_idx;
			int high = window_high_for(low);
			update_scroll_window(low, high);

			int sel = m_selected_data_idx;
			if (sel < low)
			{
				sel = find_selectable(low, 1);
			}
			else if (sel > high)
			{
				sel = find_selectable(high, -1);
			}
			if (sel >= low && sel <= high)
			{
				m_selected_data_idx = sel;
			}
			m_selected_display_idx = display_idx_of(m_selected_data_idx);
			update_selected_visuals(old_display_idx);
			UpdateControllerSelectableEdges();
		}

		protected virtual int display_idx_of(int data_idx)
		{
			return m_is_scrolling_canvas ? data_idx : data_idx - m_window_low_idx;
		}

		protected virtual int data_idx_of(int display_idx)
		{
			return m_is_scrolling_canvas ? display_idx : display_idx + m_window_low_idx;
		}

		/// <summary>
		/// Hands each visual its data; visuals past the end of the data are hidden.
		/// </summary>
		protected void bind_visuals()
		{
			for (int i = 0; i < m_display_btns.Count; i++)
			{
				int data_idx = data_idx_of(i);
				if (data_idx < m_data_els.Count)
				{
					m_display_btns[i].SetData(m_data_els[data_idx]);
				}
				else
				{
					m_display_btns[i].gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Hands the visual showing data_idx its data again, if it is on screen.
		/// </summary>
		protected virtual void refresh_visual(int data_idx)
		{
			int display_idx = display_idx_of(data_idx);
			if (display_idx >= 0 && display_idx < m_display_btns.Count)
			{
				m_display_btns[display_idx].SetData(m_data_els[data_idx]);
			}
		}

		private void press_arrow(int dir)
		{
			if (dir < 0 && m_decrement_arrow_anim != null)
			{
				m_decrement_arrow.PressAndPossiblyHide(IsAtLowEdge());
			}
			else if (dir > 0 && m_increment_arrow_anim != null)
			{
				m_increment_arrow.PressAndPossiblyHide(IsAtHighEdge());
			}
			if (dir < 0 && m_increment_arrow_anim != null)
			{
				m_increment_arrow.ToggleArrow(IsAtHighEdge());
			}
			else if (dir > 0 && m_decrement_arrow_anim != null)
			{
				m_decrement_arrow.ToggleArrow(IsAtLowEdge());
			}
		}

		//---------Public---------

		/// <summary>
		/// Shows each end arrow, or fades it out when nothing more can be selected its way. Call
		/// after changing which elements are selectable.
		/// </summary>
		public void UpdateControllerSelectableEdges()
		{
			if (m_decrement_arrow_anim != null)
			{
				m_decrement_arrow.ToggleArrow(IsAtLowEdge());
			}
			if (m_increment_arrow_anim != null)
			{
				m_increment_arrow.ToggleArrow(IsAtHighEdge());
			}
		}

		/// <summary>
		/// True when no selectable element comes before the selected one (a looping list has no
		/// edge).
		/// </summary>
		public bool IsAtLowEdge()
		{
			return !m_list_loops && find_selectable(m_selected_data_idx - 1, -1) < 0;
		}

		public bool IsAtHighEdge()
		{
			return !m_list_loops && find_selectable(m_selected_data_idx + 1, 1) < 0;
		}

		public virtual T GetSelectedPayload<T>()
		{
			return m_data_els[m_selected_data_idx].GetPayload<T>();
		}

		public string GetCurrentSelectedID()
		{
			return m_data_els[m_selected_data_idx].GetId();
		}

		/// <summary>
		/// Unknown ids change nothing.
		/// </summary>
		public void SetSelectedById(string id)
		{
			int idx = get_idx_of(id);
			if (idx >= 0)
			{
				set_selected_idx(idx);
				UpdateControllerSelectableEdges();
			}
		}

		public TDataElement GetDataElement(string id)
		{
			return m_data_els[get_idx_of(id)];
		}

		/// <summary>
		/// Swaps in new data for the element with this id and shows it.
		/// </summary>
		public void UpdateDataElement(string id, TDataElement new_data)
		{
			int idx = get_idx_of(id);
			m_data_els[idx] = new_data;
			refresh_visual(idx);
		}

		public void SetIsEnabledById(string id, bool enabled)
		{
			int idx = get_idx_of(id);
			((IMachMenuButtonDisplayable)m_data_els[idx]).SetIsEnabled(enabled);
			refresh_visual(idx);
		}

		/// <summary>
		/// The end arrows follow the new ends of what can be selected.
		/// </summary>
		public void SetIsSelectableById(string id, bool selectable)
		{
			SetIsSelectableByIdWithoutRedoingBounds(id, selectable);
			UpdateControllerSelectableEdges();
		}

		/// <summary>
		/// For changing many elements at once; call UpdateControllerSelectableEdges or
		/// ResetListsPosition after.
		/// </summary>
		public void SetIsSelectableByIdWithoutRedoingBounds(string id, bool selectable)
		{
			int idx = get_idx_of(id);
			((IMachMenuButtonDisplayable)m_data_els[idx]).SetIsSelectable(selectable);
			refresh_visual(idx);
		}

		public void SetIsVisibleById(string id, bool visible)
		{
			int idx = get_idx_of(id);
			((IMachMenuButtonDisplayable)m_data_els[idx]).SetIsVisible(visible);
			refresh_visual(idx);
		}

		public bool GetIsEnabledById(string id)
		{
			return ((IMachMenuButtonDisplayable)m_data_els[get_idx_of(id)]).IsEnabled();
		}

		public bool GetIsSelectableById(string id)
		{
			return ((IMachMenuButtonDisplayable)m_data_els[get_idx_of(id)]).IsSelectable();
		}

		public bool IsVisible(string id)
		{
			return ((IMachMenuButtonDisplayable)m_data_els[get_idx_of(id)]).IsVisible();
		}

		/// <summary>
		/// True when moving up (back) from the selection would wrap round to the end.
		/// </summary>
		public bool WillWrapOnUpAtThisValue()
		{
			return m_list_loops && find_selectable(m_selected_data_idx - 1, -1) < 0 && find_neighbour(-1) >= 0;
		}

		public bool WillWrapOnDownAtThisValue()
		{
			return m_list_loops && find_selectable(m_selected_data_idx + 1, 1) < 0 && find_neighbour(1) >= 0;
		}

		public int GetSelectableElementCount()
		{
			int count = 0;
			for (int i = 0; i < m_data_els.Count; i++)
			{
				if (is_selectable(i))
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Selects the element with this id and puts the window back at the top of the list, as far
		/// as the selection allows.
		/// </summary>
		public void ResetListsPosition(string id)
		{
			int idx = get_idx_of(id);
			if (idx >= 0)
			{
				m_selected_data_idx = idx;
			}
			ResetScrollWindow();
		}

		/// <summary>
		/// Rows on screen, for screens that make the visuals of a reused list.
		/// </summary>
		public int GetVisibleListSize()
		{
			return m_window_size;
		}

		/// <summary>
		/// Changes how many rows are on screen (not how many elements there are); takes effect at
		/// the next set up or window reset.
		/// </summary>
		public void SetVisibleListSize(int size)
		{
			m_window_size = size;
		}

		/// <summary>
		/// Places the window again from the top so that it shows the selection; for use after
		/// elements were shown or hidden.
		/// </summary>
		public void ResetScrollWindow()
		{
			int old_display_idx = m_selected_display_idx;
			int low = window_low_for(m_selected_data_idx, 0);
			m_window_low_idx = -1;
			update_scroll_window(low, window_high_for(low));
			m_selected_display_idx = display_idx_of(m_selected_data_idx);
			update_selected_visuals(old_display_idx);
			UpdateControllerSelectableEdges();
		}

		/// <summary>
		/// Where the selected visual is, in world space (the list's own place when nothing shows
		/// the selection).
		/// </summary>
		public Vector3 GetSelectVisualPosition()
		{
			return has_selection() ? m_display_btns[m_selected_display_idx].transform.position : transform.position;
		}

		/// <summary>
		/// Plays the selected visual's answer to the accept button.
		/// </summary>
		public virtual IEnumerator Interact()
		{
			if (has_selection())
			{
				yield return m_display_btns[m_selected_display_idx].OnInteracted();
			}
		}

		/// <summary>
		/// The visuals play their "VisualTransitionOn" together; the list itself has no animation
		/// here.
		/// </summary>
		public virtual IEnumerator TransitionOn()
		{
			yield return DORNEMEX.UI.MachUI.AnimationHelper.ParallelTransition<TVisualElement>(m_anim_sys, m_display_btns, no_controller_animation, "VisualTransitionOn");
		}

		public virtual IEnumerator TransitionOff()
		{
			yield return DORNEMEX.UI.MachUI.AnimationHelper.ParallelTransition<TVisualElement>(m_anim_sys, m_display_btns, no_controller_animation, "VisualTransitionOff");
		}

		protected IEnumerator no_controller_animation()
		{
			yield break;
		}
	}
}
