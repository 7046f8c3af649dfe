/*
 * Writes the finish-position title and value into two text fields, and names the animator states
 * the presenter plays for its exit slide, including a second-stage variant.
 */
using UnityEngine;
using TMPro;

using DORNEMEX.Game;
using DORNEMEX.AudioSystem;
using DORNEMEX;

public class DORNEMEXRaceResultsView : MonoBehaviour {
	[SerializeField] private TextMeshProUGUI m_race_result_text;
	[SerializeField] private TextMeshProUGUI m_race_result_title;

	public const string ANIM_STATE_RACE_RESULTS_EXIT_POS = "RaceResultsExitPos";
	public const string ANIM_STATE_RACE_RESULTS_EXIT_POS_SECOND_STAGE = "RaceResultsExitPos_SecondStage";


	public void SetRaceResults(string race_title, string race_results)
	{
		m_race_result_title.text = race_title;
		m_race_result_text.text = race_results;
	}
}
