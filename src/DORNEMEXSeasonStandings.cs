using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DORNEMEX.AudioSystem;
using TMPro;

/// <summary>
/// Points based season standings list with 10 rows; animation fields are declared but rows appear
/// at once.
/// </summary>
public class DORNEMEXSeasonStandingsPresenter : MonoBehaviour, ISeasonStandingsVisualElement {
	[SerializeField] private GameObject m_attach_point;
	private DORNEMEXStandingsHelper m_standings_helper;
	private const bool IS_CHASE = false;

	private float m_d_total;             // This is the old "end" position.
	private float m_d;                   // this is the "start" position.

	private float m_pos_slide_time;      // how long to stay in the old position.      Units are in seconds
	private float m_pos_slide_total_time;  // how long to animate from pos to new_pos Units are in seconds
	private float m_pos_slide_start_time;  // what time did the "steady" position begin?  Units are in seconds
	private int m_last_update_position;

	private SeasonStandingsHelper.DriverStandingsInfo[] m_standings;
	private bool m_is_player_sorted_into_standings = false;

	private QuicklyFinishAnimation m_quick_finish = new QuicklyFinishAnimation();

	private void OnEnable() {
		// Starts in skip mode, so PleaseSkipAnimation has no effect after enable.
		m_quick_finish.shouldQuicklyFinishAnimation = true;
		m_standings_helper = GetComponent<DORNEMEXStandingsHelper>();
        m_standings = SeasonStandingsHelper.MakeSeasonStandings();
		m_is_player_sorted_into_standings = true;
		m_standings_helper.GetStandingsRows(m_standings,m_attach_point,10,IS_CHASE);
    }

	void ISeasonStandingsVisualElement.PleaseSkipAnimation() {
		if(!m_quick_finish.shouldQuicklyFinishAnimation) {
			m_quick_finish.shouldQuicklyFinishAnimation=true;
		}
	}

	bool ISeasonStandingsVisualElement.IsPlayerSortedIntoStandings() {
		return m_is_player_sorted_into_standings;
	}

	/// <summary>
	/// Clears the sorted flag; OnEnable sets it again once rows are rebuilt.
	/// </summary>
	public void Activate() {
		m_is_player_sorted_into_standings = false;
	}
}

public class QuicklyFinishAnimation {
	public bool shouldQuicklyFinishAnimation { get; set; }
}
