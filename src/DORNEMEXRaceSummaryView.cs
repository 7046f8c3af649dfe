/*
 * Fills a post-race summary of finish positions when enabled. In split screen, both players are
 * listed with their driver names and ordered by place. Otherwise only the default focus car is
 * shown, under a fixed label. Objects listed for split screen are switched on or off to match the
 * mode.
 */
using DORNEMEX.Utility;
using UnityEngine;
using TMPro;
using Overlay;

using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.AudioSystem;

public class DORNEMEXRaceSummaryView : MonoBehaviour {

	[SerializeField] private GameObject[] m_objects_to_turn_on_for_splitscreen;
	[SerializeField] private TextMeshProUGUI m_player1_name;
	[SerializeField] private TextMeshProUGUI m_player1_pos;
	[SerializeField] private TextMeshProUGUI m_player2_name;
	[SerializeField] private TextMeshProUGUI m_player2_pos;

	private static IPersona get_persona_for_car(int car) {
		var carlist = CarList.GetGlobal();
		return carlist[car].persona;
	}

	private void Awake() {
	}

	/// <summary>
	/// The place is looked up in the race results handler through the car's participant id, and the
	/// zero-based position gets +1 before ordinal formatting.
	/// </summary>
	private void set_result_line(TextMeshProUGUI name, TextMeshProUGUI pos, int car, bool use_persona_name)
	{
		var handler = DORNEMEXOptionsHub.GetGlobal().GetRaceResultsHandler();

		var participant_id = CarList.GetGlobal()[car].passport.participant_id;
		int pos_idx = handler.GetResultByParticipantId(participant_id).pos;
		pos.text = VSUtil.FormatOrdinal( pos_idx + 1);

		if (use_persona_name) {
			name.text = get_persona_for_car(car).driverName;
		} else {
			name.text = "My Finish Position";
		}
	}

	private void OnEnable() {
		var gm = JalvoTixMaster.GetGlobal();
		bool is_splitscreen = OverlayHelper.IsSplitscreen();
		if(is_splitscreen) {
			var rr = DORNEMEXProviderManager.GetGlobal().GetRecordProvider();
			int place1 = rr.GetPlaceByCar(gm.GetPlayerCar(0));
			int place2 = rr.GetPlaceByCar(gm.GetPlayerCar(1));
			// The better-placed player goes on the first line; on a tie, player 0 stays first.
			if(place1<=place2) {
				set_result_line(m_player1_name, m_player1_pos, gm.GetPlayerCar(0),  true);
				set_result_line(m_player2_name, m_player2_pos, gm.GetPlayerCar(1),  true);
			} else {
				set_result_line(m_player1_name, m_player1_pos, gm.GetPlayerCar(1),  true);
				set_result_line(m_player2_name, m_player2_pos, gm.GetPlayerCar(0),  true);
			}
		} else {
			set_result_line(m_player1_name, m_player1_pos, gm.GetDefaultFocusCar(0), false);
		}

		// Null entries are skipped, so empty inspector slots do not break the loop.
		for(int i=0;i<m_objects_to_turn_on_for_splitscreen.Length; i++) {
			if(m_objects_to_turn_on_for_splitscreen[i]!=null)
				m_objects_to_turn_on_for_splitscreen[i].SetActive(is_splitscreen);
		}
	}
}
