/*
 * Two caution-period panels. The leaderboard sorts the physics leaderboard by place and fills a
 * fixed set of rows from a scrollable window: in single view it centers on the focus car, in split
 * screen it starts at the best focus-car place, and button presses shift it, with clamping on each
 * update. The pit box shows going green on a green flag, otherwise open or closed for the
 * viewport's focus car.
 */
using System;

using UnityEngine;

public class CautionLeaderboardController : ACautionController
{
	[SerializeField]
	private LeaderRowController[] m_leader_rows;

	private int m_shift_window = 0;

	private static bool is_split_screen()
	{
		return JalvoTixMaster.GetGlobal().GetPlayerCount() > 1;
	}

	/// <summary>
	/// Lowest place among focus cars, or lb.cnt when none is a focus car.
	/// </summary>
	private static int get_place_of_leading_focus_car()
	{
		var gm = JalvoTixMaster.GetGlobal();

		PhysType.YFLeaderboard lb;

		PhysDLL.YFGetLeaderboard(out lb);

		int careful_focus_car_place = lb.cnt;

		for (int i = 0; i < lb.cnt; ++i)
		{
			if (gm.IsFocusCar(lb.e[i].car))
			{
				careful_focus_car_place = DORNEMEXMath.iMin(careful_focus_car_place, lb.e[i].place);
			}
		}

		return careful_focus_car_place;
	}

	private void Update()
	{
		update_rows();
	}

	private void OnEnable()
	{
		if (is_split_screen())
		{
			m_shift_window = get_place_of_leading_focus_car();
		}
		else
		{
			m_shift_window = 0;
		}

		update_rows();
	}

	public void ButtonPress(Overlay.OverlayMessage b)
	{
		switch (b.msg)
		{
			case Overlay.Message.Up:
			case Overlay.Message.AnalogUp:
				m_shift_window--;
				break;
			case Overlay.Message.Down:
			case Overlay.Message.AnalogDown:
				m_shift_window++;
				break;
		}
	}

	private int get_start_idx(int focus_idx)
	{
		// Centers the focus row: with 7 rows, focus index 10 and no shift, the window starts at 7,
		// putting the focus car in the middle row.
		return m_shift_window + focus_idx - m_leader_rows.Length / 2;
	}

	/// <summary>
	/// Keeps the window from running past the end or starting below 0. With 12 entries, 7 rows and
	/// start 7, shift drops by 2 to start 5; with fewer entries than rows the second step wins and
	/// start is 0.
	/// </summary>
	private void clamp_shift_window(int focus_idx, int result_cnt)
	{
		var start_idx = get_start_idx(focus_idx);

		if (start_idx > result_cnt - m_leader_rows.Length)
		{
			m_shift_window -= start_idx - (result_cnt - m_leader_rows.Length);
		}

		start_idx = get_start_idx(focus_idx);

		if (start_idx < 0)
		{
			m_shift_window -= start_idx;
		}
	}

	private void update_rows()
	{
		JalvoTixMaster gm = JalvoTixMaster.GetGlobal();

		PhysType.YFLeaderboard lb;

		PhysDLL.YFGetLeaderboard(out lb);

		// Trims the array to the valid entries so the sort ignores unused slots.
		Array.Resize(ref lb.e, lb.cnt);

		Array.Sort(lb.e, (a, b) => a.place - b.place);

		int focus_idx = 0;

		// In split screen focus_idx stays 0 and the window is driven by m_shift_window alone.
		if (!is_split_screen())
		{
			int focus_car = gm.GetFocusCar(0);

			for (var i = 0; i < lb.e.Length; ++i)
			{
				if (lb.e[i].car == focus_car)
				{
					focus_idx = i;
					break;
				}
			}
		}

		clamp_shift_window(focus_idx, lb.cnt);

		int start_idx = get_start_idx(focus_idx);

		DORNEMEXDebug.Assert(start_idx >= 0);

		var cl = CarList.GetGlobal();
		for (int i = 0; i < m_leader_rows.Length; ++i)
		{
			int idx = start_idx + i;

			if (idx < lb.cnt)
			{
				var entry = lb.e[idx];
				m_leader_rows[i].SetInformation(entry.place,
												cl[entry.car].driver_name,
												entry.laps_down,
												entry.intends_to_pit,
												entry.action_summary,
												gm.IsFocusCar(entry.car),
												cl[entry.car].persona.isVerifiedPlayer);
			}
			else
			{
				m_leader_rows[i].ClearInformation();
			}
		}
	}
}

public class CautionPitStatusBoxController : ACautionController, IVisualRequiringViewport
{
	[SerializeField]
	private GameObject m_going_green;
	[SerializeField]
	private GameObject m_open;
	[SerializeField]
	private GameObject m_closed;

	private JalvoTixMaster m_gm;
	private int m_viewport_idx;

	void IVisualRequiringViewport.SetViewportIndex(int viewport_idx)
	{
		m_viewport_idx = viewport_idx;
	}

	private void OnEnable()
	{
		m_gm = JalvoTixMaster.GetGlobal();
	}

	private void Update()
	{
		var flag = m_gm.GetRaceFlag();

		if (flag == PhysType.RaceFlag.RF_GREEN)
		{
			m_going_green.SetActive(true);
			m_open.SetActive(false);
			m_closed.SetActive(false);
		}
		else
		{
			var car_stats = m_gm.GetFocusCarStats(m_viewport_idx);

			m_going_green.SetActive(false);
			m_open.SetActive(car_stats.is_pit_open);
			m_closed.SetActive(!car_stats.is_pit_open);
		}
	}
}
