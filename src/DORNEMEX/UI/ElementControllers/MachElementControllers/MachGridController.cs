/*
 * Grid menu controller that finds the up, down, left and right neighbour of each button from its
 * on-screen corners rather than from list order. init_grid_controller stores the index-aligned
 * data and button lists, lets a stored screen-history selection override the starting id, builds
 * the neighbour table, binds data to buttons and highlights the selection. Each directional move
 * follows the precomputed table, plays a select or bonk sound, and writes the new selection's id
 * back to screen history. The table reflects the layout and selectability at the moment
 * FindYourNeighbors runs.
 */
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.Types;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	public class MachGridController<TData, TVisual> : MonoBehaviour
		where TData : AMachDataElement, IMachMenuButtonDisplayable
		where TVisual : Component, IMachListable<IMachMenuButtonDisplayable>
	{
		[SerializeField] protected bool m_cascades_on; // add some ability to cascade the animation in
		[SerializeField] protected bool m_cascades_off; // add some ability to cascade the animation in
		[SerializeField] protected float m_cascades_on_delay = 0.05f; // add some ability to cascade the animation in
		[SerializeField] protected float m_cascades_off_delay = 0.05f; // add some ability to cascade the animation in
		/// <summary>
		/// When false, TransitionOff leaves the selected button out of the off animation.
		/// </summary>
		[SerializeField] protected bool m_selected_trans_off = true;

		/// <summary>
		/// Button i shows data element i, and m_selected_data_idx indexes both lists.
		/// </summary>
		protected List<TVisual> m_display_btns = new List<TVisual>();
		protected List<TData> m_data_els;
		protected int m_selected_data_idx;
		/// <summary>
		/// One entry per display button at the same index. A direction holding -1 has no neighbour.
		/// </summary>
		private List<ButtonDirs> m_button_dirs = new List<ButtonDirs>();
		protected DORNEMEXAnimationSystem m_anim_sys;

		public virtual void init_grid_controller(List<TData> data_els, List<TVisual> visual_els, string starting_id, DORNEMEXAnimationSystem anim_sys)
		{
			m_data_els = data_els;
			m_display_btns = visual_els;
			m_anim_sys = anim_sys;

			var setting_history = screen_history_get_selection();
			// A non-empty stored selection takes priority over the caller's starting id.
			if(setting_history != null && setting_history != string.Empty)
			{
				starting_id = setting_history;
			}

			// The last matching id wins. If none matches, the index keeps its previous value,
			// which is 0 on a fresh component.
			for(int i = 0; i < m_data_els.Count; ++i)
			{
				if(m_data_els[i].GetId() == starting_id)
				{
					m_selected_data_idx = i;
				}
			}

			// Neighbours are found before selection is applied, because update_selected does not
			// touch layout but FindYourNeighbors resets scale and zoom.
			FindYourNeighbors();
			update_data_to_display_connections();
			update_selected();
		}

		public T GetSelectedPayload<T>()
		{
			return m_data_els[m_selected_data_idx].GetPayload<T>();
		}

		void play_select_sounds(bool select_succeeded)
		{
			if(select_succeeded)
			{
				DORNEMEX.AudioSystem.DORNEMEXAudio.PlayUISound(DORNEMEX.AudioSystem.UISound.Select);
			}
			else
			{
				DORNEMEX.AudioSystem.DORNEMEXAudio.PlayUISound(DORNEMEX.AudioSystem.UISound.Bonk);
			}
		}

		public void SelectUp()
		{
			// A negative entry means no neighbour in this direction: the selection stays and the
			// bonk sound plays.
			if(m_button_dirs[m_selected_data_idx].up >= 0)
			{
				m_selected_data_idx = m_button_dirs[m_selected_data_idx].up;
				update_selected();
				play_select_sounds(true);
			}
			else
			{
				play_select_sounds(false);
			}
		}

		public void SelectDown()
		{
			if(m_button_dirs[m_selected_data_idx].down >= 0)
			{
				m_selected_data_idx = m_button_dirs[m_selected_data_idx].down;
				update_selected();
				play_select_sounds(true);
			}
			else
			{
				play_select_sounds(false);
			}
		}

		public void SelectRight()
		{
			if(m_button_dirs[m_selected_data_idx].right >= 0)
			{
				m_selected_data_idx = m_button_dirs[m_selected_data_idx].right;
				update_selected();
				play_select_sounds(true);
			}
			else
			{
				play_select_sounds(false);
			}
		}

		public void SelectLeft()
		{
			if(m_button_dirs[m_selected_data_idx].left >= 0)
			{
				m_selected_data_idx = m_button_dirs[m_selected_data_idx].left;
				update_selected();
				play_select_sounds(true);
			}
			else
			{
				play_select_sounds(false);
			}
		}

		public void SetSelected(string id)
		{
			m_selected_data_idx = get_idx_of(id);
			update_selected();
		}

		public void SetIsEnabledById(string id, bool enabled)
		{
			int idx = get_idx_of(id);
			var listable_menu_data = m_data_els[idx] as IMachMenuButtonDisplayable;
			listable_menu_data.SetIsEnabled(enabled);
			var listable = m_display_btns[idx] as IMachListable<IMachMenuButtonDisplayable>;
			listable.SetData(listable_menu_data);
		}

		/// <summary>
		/// Changing selectability here does not rebuild the neighbour table, because find_neighbor
		/// checks IsSelectable only while FindYourNeighbors runs.
		/// </summary>
		public void SetIsSelectableById(string id, bool selectable)
		{
			int idx = get_idx_of(id);
			var listable_menu_data = m_data_els[idx] as IMachMenuButtonDisplayable;
			listable_menu_data.SetIsSelectable(selectable);
			var listable = m_display_btns[idx] as IMachListable<IMachMenuButtonDisplayable>;
			listable.SetData(listable_menu_data);
		}

		public void SetIsVisibleById(string id, bool visible)
		{
			int idx = get_idx_of(id);
			var listable_menu_data = m_data_els[idx] as IMachMenuButtonDisplayable;
			listable_menu_data.SetIsVisible(visible);
			var listable = m_display_btns[idx] as IMachListable<IMachMenuButtonDisplayable>;
			listable.SetData(listable_menu_data);
		}

		public virtual IEnumerator Interact()
		{
			yield return m_display_btns[m_selected_data_idx].OnInteracted();
		}

		/// <summary>
		/// The new data replaces the old one at the same index and is rebound to the same button,
		/// so the number of buttons is unchanged.
		/// </summary>
		public void UpdateDataElement(string id, TData new_data)
		{
			int idx = get_idx_of(id);
			m_data_els[idx] = new_data;
			var visual = m_display_btns[idx];
			visual.SetData(m_data_els[idx]);
		}

		/// <summary>
		/// Linear search that returns the first matching index, or -1 when the id is absent.
		/// </summary>
		protected int get_idx_of(string id)
		{
			for(int i = 0; i < m_data_els.Count; ++i)
			{
				if(m_data_els[i].GetId() == id)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Pairs button i with data element i, so the data list must be at least as long as the
		/// button list.
		/// </summary>
		void update_data_to_display_connections()
		{
			int data_idx = 0;
			m_display_btns.ForEach(d =>
			{
				IMachListable<IMachMenuButtonDisplayable> listable = d as IMachListable<IMachMenuButtonDisplayable>;
				listable.SetData(m_data_els[data_idx++]);
			});
		}

		protected virtual string screen_history_get_selection()
		{
			return BaseSingleton<UIScreenHistory>.Instance.SelectionStorageGetSelected();
		}

		protected virtual void screen_history_set_selection(string selection)
		{
			BaseSingleton<UIScreenHistory>.Instance.SelectionStorageSetSelected(selection);
		}

		/// <summary>
		/// Every button is told whether it is selected, so only the one at the selected index stays
		/// highlighted. The selected id is then saved to screen history.
		/// </summary>
		void update_selected()
		{
			int data_idx = 0;
			m_display_btns.ForEach(d =>
			{
				if(data_idx == m_selected_data_idx)
				{
					d.OnSelected();
				}
				else
				{
					d.OnDeselected();
				}
				data_idx++;
			});

			screen_history_set_selection(m_data_els[m_selected_data_idx].GetId());
		}

		/// <summary>
		/// Neighbour indexes into m_display_btns, with -1 for none.
		/// </summary>
		private struct ButtonDirs
		{
			public int up;
			public int down;
			public int right;
			public int left;
		}

		/// <summary>
		/// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right in that order, so
		/// index 1 is the upper-left corner.
		/// </summary>
		private Vector2 get_ul_corner_pos(RectTransform rt)
		{
			Vector3[] corners = new Vector3[4];
			rt.GetWorldCorners(corners);
			return corners[1];
		}

		/// <summary>
		/// Index 3 is the bottom-right corner.
		/// </summary>
		private Vector2 get_lr_corner_pos(RectTransform rt)
		{
			Vector3[] corners = new Vector3[4];
			rt.GetWorldCorners(corners);
			return corners[3];
		}

		/// <summary>
		/// Compares upper-left corners. A candidate must be selectable, lie on the dir_x and dir_y
		/// side of the origin (within 1 unit, or exactly level when can_match is set), and pass the
		/// optional cutoff line. It must also be more than 10 units away on the preferred axis. The
		/// nearest such candidate by straight-line distance wins, and -1 is returned when none
		/// qualifies.
		/// </summary>
		private int find_neighbor(int cur_idx, int dir_x, bool can_match_x, int dir_y, bool can_match_y, bool x_is_best, bool has_x_cut_off, float x_cutoff, bool has_y_cut_off, float y_cutoff)
		{
			// NOTE: record our origin
			Vector2 origin_corner = get_ul_corner_pos(m_display_btns[cur_idx].GetComponent<RectTransform>());

			int best_idx = -1;
			Vector2 best_corner = Vector2.zero;

			// One world unit of slack in the direction and cutoff tests, so buttons that are only
			// slightly misaligned still count as level.
			float FLOAT_EPSILON = 1f;

			for (int i = 0; i < m_display_btns.Count; ++i)
			{
				if(i == cur_idx)
				{
					// NOTE: not our origin!
					continue;
				}

				IMachMenuButtonDisplayable is_selectable = m_data_els[i] as IMachMenuButtonDisplayable;
				if(!is_selectable.IsSelectable())
				{
					continue;
				}

				Vector2 candidate_corner = get_ul_corner_pos(m_display_btns[i].GetComponent<RectTransform>());

				bool valid_x = dir_x < 0 ? (candidate_corner.x < origin_corner.x + FLOAT_EPSILON) : (candidate_corner.x > origin_corner.x - FLOAT_EPSILON);
				if(can_match_x && Mathf.Approximately(candidate_corner.x, origin_corner.x))
				{
					valid_x = true;
				}

				if(has_x_cut_off)
				{
					if(dir_x < 0)
					{
						if(candidate_corner.x >= x_cutoff + FLOAT_EPSILON)
						{
							valid_x = false;
						}
					}
					else
					{
						if(candidate_corner.x <= x_cutoff - FLOAT_EPSILON)
						{
							valid_x = false;
						}
					}
				}

				bool valid_y = dir_y < 0 ? (candidate_corner.y < origin_corner.y + FLOAT_EPSILON) : (candidate_corner.y > origin_corner.y - FLOAT_EPSILON);
				if(can_match_y && Mathf.Approximately(candidate_corner.y, origin_corner.y))
				{
					valid_y = true;
				}

				if(has_y_cut_off)
				{
					if(dir_y < 0)
					{
						if(candidate_corner.y >= y_cutoff + FLOAT_EPSILON)
						{
							valid_y = false;
						}
					}
					else
					{
						if(candidate_corner.y <= y_cutoff - FLOAT_EPSILON)
						{
							valid_y = false;
						}
					}
				}

				if(valid_x && valid_y)
				{
					// NOTE: Look at our candidate's distance from our origin
					float diff_x = Mathf.Abs(candidate_corner.x - origin_corner.x);
					float diff_y = Mathf.Abs(candidate_corner.y - origin_corner.y);

					// With x_is_best, a candidate only 5 units to the right is rejected even when
					// it is the closest one.
					if(x_is_best ? (diff_x > 10.0f) : (diff_y > 10.0f))
					{
						// NOTE: make sure our candidate isn't our origin because that would create a control loop
						if(best_idx == -1)
						{
							best_idx = i;
							best_corner = candidate_corner;
						}
						else if(Vector2.Distance(candidate_corner, origin_corner) < Vector2.Distance(best_corner, origin_corner))
						{
							best_idx = i;
							best_corner = candidate_corner;
						}
					}
				}
			}

			return best_idx;
		}

		/// <summary>
		/// Rebuilds m_button_dirs from the current layout. Each direction tries one diagonal side
		/// first and falls back to the other side when that finds nothing.
		/// </summary>
		public void FindYourNeighbors()
		{
			m_button_dirs.Clear();

			// NOTE: we need to reset all scales so we're measuring our unscaled
			// candidates all the way through
			for(int i = 0; i < m_display_btns.Count; ++i)
			{
				var child_rt = m_display_btns[i].GetComponent<RectTransform>();
				var button_anim = m_display_btns[i].GetComponent<OverlapingButtonAnimationSystem>();
				child_rt.localScale = new Vector3(1.0f, 1.0f, 1.0f );
				child_rt.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
				// The zoom component is optional on a button.
				if(button_anim != null) {
					button_anim.ResetZoom();
				}
			}

			for(int i = 0; i < m_display_btns.Count; ++i)
			{
				ButtonDirs dirs = new ButtonDirs();
				var child_rt = m_display_btns[i].GetComponent<RectTransform>();

				// Up: first candidates at or left of this button whose top is not below this
				// button's top, then, failing that, candidates to the right. Vertical distance
				// must exceed 10.
				dirs.up = find_neighbor(i, -1, true, 1, false, false, false, 0.0f, true, get_ul_corner_pos(child_rt).y);
				if(dirs.up == -1) {
					dirs.up = find_neighbor(i, 1, true, 1, false, false, false, 0.0f, true, get_ul_corner_pos(child_rt).y);
				}

				// Down: the candidate's top must lie below this button's bottom edge. Candidates
				// to the right are tried first, then those to the left.
				dirs.down = find_neighbor(i, 1, true, -1, false, false, false, 0.0f, true, get_lr_corner_pos(child_rt).y);
				if(dirs.down == -1) {
					dirs.down = find_neighbor(i, -1, true, -1, false, false, false, 0.0f, true, get_lr_corner_pos(child_rt).y);
				}

				// Right: the candidate's left edge must lie right of this button's right edge.
				// Candidates level or above are tried first, then those below. Horizontal distance
				// must exceed 10.
				dirs.right = find_neighbor(i, 1, false, 1, true, true, true, get_lr_corner_pos(child_rt).x, false, 0.0f);
				if(dirs.right == -1) {
					dirs.right = find_neighbor(i, 1, false, -1, true, true, true, get_lr_corner_pos(child_rt).x, false, 0.0f);
				}

				// Left: the candidate's left edge must lie left of this button's left edge, above
				// or level first, then below.
				dirs.left = find_neighbor(i, -1, false, 1, true, true, true, get_ul_corner_pos(child_rt).x, false, 0.0f);
				if(dirs.left == -1) {
					dirs.left = find_neighbor(i, -1, false, -1, true, true, true, get_ul_corner_pos(child_rt).x, false, 0.0f);
				}

				// Entries are added in button order, so m_button_dirs[i] belongs to button i.
				m_button_dirs.Add(dirs);
			}
		}

		public IEnumerator TransitionOn()
		{
			// Cascading staggers the buttons by m_cascades_on_delay; otherwise they all start
			// together. The grid itself has no controller animation.
			if(m_cascades_on)
			{
				yield return DORNEMEX.UI.MachUI.AnimationHelper.CascadeTransition<TVisual>(m_anim_sys, m_display_btns, no_controller_animation, "VisualTransitionOn", m_cascades_on_delay);
			}
			else
			{
				yield return DORNEMEX.UI.MachUI.AnimationHelper.ParallelTransition<TVisual>(m_anim_sys, m_display_btns, no_controller_animation, "VisualTransitionOn");
			}
		}

		public IEnumerator TransitionOff()
		{
			// If we're not supposed to transition off the selected item, remove it from the list prior to the transition
			List<TVisual> display_btns_without_selected = new List<TVisual>(m_display_btns);
			// Removing from a copy leaves m_display_btns intact. This relies on the selected data
			// index also being the selected button's index.
			display_btns_without_selected.RemoveAt(m_selected_data_idx);

			if(m_cascades_off)
			{
				yield return DORNEMEX.UI.MachUI.AnimationHelper.CascadeTransition<TVisual>(m_anim_sys, m_selected_trans_off ? m_display_btns : display_btns_without_selected, no_controller_animation, "VisualTransitionOff", m_cascades_off_delay);
			}
			else
			{
				yield return DORNEMEX.UI.MachUI.AnimationHelper.ParallelTransition<TVisual>(m_anim_sys, m_selected_trans_off ? m_display_btns : display_btns_without_selected, no_controller_animation, "VisualTransitionOff");
			}
		}

		private IEnumerator no_controller_animation() { yield return null; /* NOTE: because this is an empty method, we have to waste a frame*/ }
	}
}
