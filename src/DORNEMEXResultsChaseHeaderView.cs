/*
 * Shows the chase header only when the player is in the chase with season standings, setting the
 * logo to the previous event's chase graphic before switching the root on.
 */
using UnityEngine;
using UnityEngine.UI;
using Overlay;


public class DORNEMEXResultsChaseHeaderView : MonoBehaviour {
	public const float RESULTS_CHASE_VERTICAL_OFFSET = -87.0f;	// determined by measuring from Zeplin, slight offset in y position of logo
	[SerializeField] private GameObject m_root;
	[SerializeField] private Image m_chase_logo;

	public void OnEnable() {
		bool active = DORNEMEXRaceResultsPresenter.IsResultsChaseHeaderActive();

		ISeasonStandingState standings =JalvoTixMaster.GetGlobal().GetSeasonStandingState();

		if (active) {
			m_chase_logo.sprite = standings.GetChaseGraphic(standings.GetPreviousEventIdx());
		}

		m_root.SetActive(active);
	}
}
