using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	/// <summary>
	/// The tab bar of a tab root: one tab per sub screen, in the order the sub screens were
	/// loaded. The selected tab's sub screen is the one shown and the one given the input; the
	/// bumpers move between the tabs that can be selected. A tab's id is its sub screen's id and
	/// its payload its place in the list.
	/// </summary>
	public class TabHorizontalMenuController : AMachListController<PopupMenuDataElement, TabButton>
	{
		[SerializeField] private Transform m_tab_attach_point = null;

		/// <summary>
		/// Copied for the tabs the attach point has no button for.
		/// </summary>
		[SerializeField] private TabButton m_tab_button_prefab = null;

		/// <summary>
		/// Where the sub screens' views are made.
		/// </summary>
		[SerializeField] private Transform m_sub_screen_attach_point = null;

		private List<IMachScreenHandler> m_sub_screens = new List<IMachScreenHandler>();
		private int m_active_idx = -1;

		public void Initialize(DORNEMEXAnimationSystem anim_system)
		{
			m_anim_sys = anim_system;
		}

		/// <summary>
		/// Makes every sub screen's view, hidden until its tab is shown.
		/// </summary>
		public IEnumerator LoadSubScreens(List<IMachScreenHandler> sub_screens)
		{
			m_sub_screens = sub_screens;
			m_active_idx = -1;
			for (int i = 0; i < m_sub_screens.Count; i++)
			{
				yield return m_sub_screens[i].LoadChildScreen(m_sub_screen_attach_point);
			}
		}

		/// <summary>
		/// One tab per loaded sub screen, labelled with its tab name; the first is selected.
		/// </summary>
		public void CreateTabs()
		{
			var data_els = new List<PopupMenuDataElement>();
			for (int i = 0; i < m_sub_screens.Count; i++)
			{
				var tab = new PopupMenuDataElement(m_sub_screens[i].GetScreenId(), m_sub_screens[i].GetTabName());
				tab.SetPayload(i);
				data_els.Add(tab);
			}

			var tab_buttons = new List<TabButton>();
			for (int i = 0; i < m_tab_attach_point.childCount && tab_buttons.Count < data_els.Count; i++)
			{
				tab_buttons.Add(m_tab_attach_point.GetChild(i).GetComponent<TabButton>());
			}
			while (tab_buttons.Count < data_els.Count)
			{
				tab_buttons.Add(Instantiate(m_tab_button_prefab, m_tab_attach_point));
			}

			init_list_controller(data_els, tab_buttons, data_els.Count > 0 ? data_els[0].GetId() : null, m_anim_sys);
		}

		/// <summary>
		/// Shows the selected tab's sub screen (and hides the one shown before).
		/// </summary>
		public void ActivateCurrentSubScreen()
		{
			if (m_selected_data_idx == m_active_idx || m_selected_data_idx >= m_sub_screens.Count)
			{
				return;
			}
			if (m_active_idx >= 0)
			{
				m_sub_screens[m_active_idx].DeactivateChildScreen();
			}
			m_active_idx = m_selected_data_idx;
			IMachScreenHandler active = m_sub_screens[m_active_idx];
			active.ActivateChildScreen();
			StartCoroutine(active.ChildTransitionOn());
		}

		public void TabRight()
		{
			bool moved = increment_selected();
			play_select_sounds(moved);
			if (moved)
			{
				ActivateCurrentSubScreen();
			}
		}

		public void TabLeft()
		{
			bool moved = decrement_selected();
			play_select_sounds(moved);
			if (moved)
			{
				ActivateCurrentSubScreen();
			}
		}

		/// <summary>
		/// Shows the tab of the sub screen with this id.
		/// </summary>
		public void SelectSubScreenById(string screen_id)
		{
			SetSelectedById(screen_id);
			ActivateCurrentSubScreen();
		}

		/// <summary>
		/// One frame of the shown sub screen's update, on this frame's input.
		/// </summary>
		public void UpdateSubScreen(MachUIInputState input_state)
		{
			if (m_active_idx >= 0)
			{
				m_sub_screens[m_active_idx].UpdateChildScreen(input_state);
			}
		}

		/// <summary>
		/// The bumper arrows show whether there is a tab to move to on either side.
		/// </summary>
		public void UpdateButtonBar()
		{
			UpdateControllerSelectableEdges();
		}

		public bool SubscreenPopupIsUp()
		{
			return m_active_idx >= 0 && m_sub_screens[m_active_idx].SubscreenPopupIsUp();
		}

		/// <summary>
		/// True when any sub screen made a change since its last save or cancel.
		/// </summary>
		public bool ChangesWereMade()
		{
			for (int i = 0; i < m_sub_screens.Count; i++)
			{
				if (m_sub_screens[i].ChangesWereMade())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Every sub screen keeps or drops its changes, as save says.
		/// </summary>
		public IEnumerator CancelChanges(bool save)
		{
			for (int i = 0; i < m_sub_screens.Count; i++)
			{
				yield return m_sub_screens[i].CancelChanges(save);
			}
		}

		public IEnumerator SaveChanges(bool save)
		{
			yield return CancelChanges(save);
		}

		public bool ScreensDoingNetCommunications()
		{
			for (int i = 0; i < m_sub_screens.Count; i++)
			{
				if (m_sub_screens[i].DoingNetworkCommunication())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The tab root may close unless the shown sub screen has a popup up.
		/// </summary>
		public bool CurrentScreenCanQuit()
		{
			return !SubscreenPopupIsUp();
		}

		/// <summary>
		/// The shown sub screen plays its transition off, then every sub screen's view is closed.
		/// </summary>
		public IEnumerator UnloadScreens()
		{
			if (m_active_idx >= 0)
			{
				yield return m_sub_screens[m_active_idx].ChildTransitionOff();
				m_sub_screens[m_active_idx].DeactivateChildScreen();
			}
			for (int i = 0; i < m_sub_screens.Count; i++)
			{
				yield return m_sub_screens[i].UnloadChildScreen();
			}
			m_sub_screens = new List<IMachScreenHandler>();
			m_active_idx = -1;
		}
	}
}
