/*
 * Builds the playoff-bracket standings table on enable by passing
 * SeasonStandingsHelper.MakeChaseStandings rows to a sibling DORNEMEXStandingsHelper, with 14 as
 * the row count. Activate clears the sorted flag, and the next OnEnable sets it again.
 */
using UnityEngine;

public class DORNEMEXChaseStandingsPresenter : MonoBehaviour, ISeasonStandingsVisualElement {
	private DORNEMEXStandingsHelper m_standings_helper;
	[SerializeField] private GameObject m_attach_point;
	private const bool IS_CHASE = true;

	private SeasonStandingsHelper.DriverStandingsInfo[] m_standings;
	private bool m_is_player_sorted_into_standings = false;

	private void OnEnable(){
		m_standings_helper = GetComponent<DORNEMEXStandingsHelper>();
		m_standings = SeasonStandingsHelper.MakeChaseStandings();
		m_standings_helper.GetStandingsRows(m_standings,m_attach_point,14,IS_CHASE);
		m_is_player_sorted_into_standings = true;
	}

	private bool in_promotion_zone (int idx) {
		return idx<4;
	}

	/// <summary>
	/// Indices past GetChaseCutoffIdx are in danger; outside the chase the cutoff is -1, so every
	/// index counts.
	/// </summary>
	private bool in_elimination_danger (int idx) {
		return idx > SeasonStandingsHelper.GetChaseCutoffIdx();
	}

	void ISeasonStandingsVisualElement.PleaseSkipAnimation () {}

	bool ISeasonStandingsVisualElement.IsPlayerSortedIntoStandings () {
		return m_is_player_sorted_into_standings;
	}

	public void Activate () {
		m_is_player_sorted_into_standings = false;
	}
}
