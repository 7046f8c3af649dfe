/*
 * Vertical list of league stats panels showing career stats data. Initialize gathers one
 * LeagueStatsPanel from each child of the attach point, keeping child order. It passes them with
 * the data, the starting id and the animation system to the base list controller.
 */
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	using DORNEMEX.UI.Elements.MachElements;
	using System.Collections.Generic;

	public class CareerStatsVerticalListController : MachVerticalMenuController<CareerStatsDataElement, LeagueStatsPanel>
	{
		[SerializeField]
		private Transform m_button_attach_point;
		
		public CareerStatsVerticalListController() : base() { }

		public void Initialize(List<CareerStatsDataElement> data_els, string starting_id, DORNEMEXAnimationSystem anim_sys)
		{
			List<LeagueStatsPanel> league_stats_panels = new List<LeagueStatsPanel>();

			//parse the buttonAttachPoint for halp
			for (int i = 0; i < m_button_attach_point.childCount; i++)
			{
				Transform child = m_button_attach_point.GetChild(i);
				// A child without the panel component adds a null entry to the list.
				LeagueStatsPanel theStatsPanel = child.GetComponent<LeagueStatsPanel>();
				league_stats_panels.Add(theStatsPanel);
			}

			init_list_controller(data_els, league_stats_panels, starting_id, anim_sys);
		}
	}
}
