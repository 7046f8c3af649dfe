/*
 * Shows a scrollable race results table sorted by place, with a fixed window of rows. On enable it
 * builds the result array and sets the headers. The final-results variant also fills in the
 * winner, the player's place and the season standing. The first window is then opened from the
 * ListScroller. Up and down inputs move the scroller, refill the rows from the new window and
 * redraw the scrollbar, so m_results, m_rows and m_list_scroller must be set before ButtonPress
 * runs.
 */
using DORNEMEX;
using DORNEMEX.Game;
using DORNEMEX.AudioSystem;
using System;
using DORNEMEX.GameState;
using UnityEngine;
using Overlay;
using TMPro;

using DORNEMEX.ResultsDisplay;
using Row = DORNEMEX.ResultsDisplay.VSResultsPagingHelper.Row;

public class DORNEMEXRaceResultsDetailsPresenter : MonoBehaviour {

	private Row[] m_rows;
	private VSListScrollBar m_scrollbar;

	private ContestResult[] m_results;
	private VSResultsPagingHelper.ListScroller m_list_scroller;

	/// <summary>
	/// Sets both the number of row objects fetched in Awake and the size of each results window, so
	/// changing it in the inspector changes both together.
	/// </summary>
	[SerializeField] private int m_window_size = 10;

	private TextMeshProUGUI m_race_results_title;
	private TextMeshProUGUI m_points_header;
	private TextMeshProUGUI m_winners_name;

	private GameObject m_your_position_group;
	private TextMeshProUGUI m_your_finish_pos_text;
	private TextMeshProUGUI m_race_summary_season_standing_text;
	private GameObject m_race_summary_season_standing_group;

	private GameObject m_root;

	[SerializeField] private bool m_is_final_results = false;

	private ContestResult[] make_results()
	{
		// In final heat mode, each car's place comes from the heat final results and its label
		// from the last stage it took part in; otherwise the rows come from the race results
		// handler.
		if(m_is_final_results && PhysDLL.HMHeatsAreActive()) //currently being used for display of final results in Heat Mode
		{			
			var num_racers = CarList.GetGlobal().GetRacingCarCount();
			var results = new ContestResult[num_racers];
			for(int i=0;i<results.Length;i++) 
			{
				int stage_participated = 0;
				// Scans stages from last to first, so the first match is the latest stage the car
				// reached; a car found in no stage keeps stage 0's name.
				for(int stage=PhysDLL.HMGetStageCount()-1;stage>=0;stage--)
				{				
					if ( PhysDLL.HMIsCarParticipatingInStage(stage, i) )
					{
						stage_participated = stage;
						break;
					}
				}	
				// The +1 turns the heat final place into a display place, so that place 1 is the
				// winner once sorted below.
				results[i] = new ContestResult(i, PhysDLL.HMGetFinalResultsPlaceByCar(i)+1, HeatHelper.GetStageName(stage_participated) );
			}
			Array.Sort(results, delegate(ContestResult a, ContestResult b) { return a.place-b.place; });
			return results;
		}
		
	 	RaceResultsHandler handler = DORNEMEXOptionsHub.GetGlobal().GetRaceResultsHandler();
		var len = handler.GetResultCount();
		// While heats are running, only the active racing cars are listed, so their count replaces
		// the handler's total.
		if(PhysDLL.HMHeatsAreActive() == true)
		{
			len = OverlayHelper.GetActiveRacingCarCount();
		}		
		var arr = new ContestResult[len];
		IStageResultHandler sResultHandler = GSProxy.gameState.GetStageResultHandler();
		for(int i=0;i<arr.Length;i++) 
		{
			var r = handler.GetResult(i);
			arr[i] = new ContestResult(r.car, r.pos+1, r.race_time, r.laps_down);

			// Stage wins are marked only when the game state has a stage result handler; otherwise
			// wonAStage keeps its default.
			if(sResultHandler != null)
				arr[i].wonAStage = sResultHandler.DidCarWinAnyStages(r.car);
		}
		// Sorting ascending by place puts the leader at index 0, which OnEnable reads for the
		// winner's name.
		Array.Sort(arr, delegate(ContestResult a, ContestResult b) { return a.place-b.place; });
		return arr;
	}

	private void update_rows(ContestResult[] r) {
		var carlist = CarList.GetGlobal();

		// Rows past the end of the window's data are blanked with UpdateNull, so a short window
		// clears stale rows.
		for(int i=0;i<m_rows.Length;i++) {
			ContestResult cr = (i<r.Length ? r[i] : null);
			Row row = m_rows[i];
			if(cr==null) {
				row.UpdateNull();
			} else {
				bool is_player = JalvoTixMaster.GetGlobal().IsPlayerCar(cr.car);
				row.Update(cr, carlist[cr.car], is_player, "DNF", "---");
			}
		}
		// The scrollbar spans top/count to (top+window)/count; with 40 results, top index 10 and a
		// window of 10, it covers 0.25 to 0.5.
		m_scrollbar.setSliderPos( ((float)m_list_scroller.GetTopIdx() / m_results.Length), ((float)(m_list_scroller.GetTopIdx() + m_window_size) / m_results.Length));
	}

	/// <summary>
	/// Children are found by name, and the children used only by final results are fetched only
	/// when that flag is set, so the other layout need not contain them.
	/// </summary>
	private void Awake() {
		m_rows = VSResultsPagingHelper.GetRows(gameObject, m_window_size);
		m_scrollbar = VSUtil.FindChildComponent<VSListScrollBar>(gameObject, "ScrollBar");
		m_root = VSUtil.FindChildComponent<Transform>(gameObject,"Root").gameObject;
		m_race_results_title = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject,"RaceResultsTitle");
		m_points_header = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "PointsHeader");
		if (m_is_final_results) {
			m_winners_name = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject,"WinnerName");
			m_your_position_group = VSUtil.FindChildComponent<RectTransform>(gameObject, "DriverGroup").gameObject;
			m_your_finish_pos_text = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "YourPlaceText");
			m_race_summary_season_standing_text = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "SeasonsPlaceText");
			m_race_summary_season_standing_group = VSUtil.FindChildComponent<RectTransform>(gameObject, "ChaseGroup").gameObject;
		}
	}

	private void OnEnable() {
		m_root.SetActive(true);
		m_results = make_results();
		var carlist = CarList.GetGlobal();
		if (m_is_final_results)
		{
			m_points_header.text = "Last Race";
			m_race_results_title.text = "Final Results";
		}
		else if(PhysDLL.HMHeatsAreActive() == true)
		{
			m_points_header.text = "Time";
			int cur_stage_idx = PhysDLL.HMGetCurrentStageIdx();
			m_race_results_title.text = HeatHelper.GetStageName(cur_stage_idx) + " Results";
		}		
		else
		{
			m_points_header.text = "Time";
			m_race_results_title.text = "Race Results";
		}
		
		if (m_is_final_results) {

			if (m_winners_name != null) {	
				m_winners_name.text = carlist[m_results[0].car].driver_name;
			}

			if(PhysDLL.HMHeatsAreActive() == true)
			{
				int player_car = 0;//assume index 0 is player
				ParticipantId playerId = CarList.GetGlobal().GetPlayerCar(player_car).passport.participant_id;
				var handlerHeats = DORNEMEXOptionsHub.GetGlobal().GetRaceResultsHandler();
				var player_pos = handlerHeats.GetResultByParticipantId(playerId).pos;
				
				// A negative pos means the player has no result, which hides the group.
				if(player_pos >= 0)
				{					
					m_your_position_group.SetActive(true);
					m_your_finish_pos_text.text = VSUtil.FormatOrdinal(player_pos + 1); //adding 1 for display purpose as the returned pos is zero based - sorted standing vector index
				}
				else
				{
					m_your_position_group.SetActive(false);
				}
			}
			else
			{
				m_your_position_group.SetActive(false);
			}

			JalvoTixMaster dornemexGM = JalvoTixMaster.GetGlobal();
			ISeasonStandingState standings = dornemexGM.GetSeasonStandingState();
			// The season standing group shows only when season standings exist; GetPlayerPos is
			// zero-based here, hence the +1.
			bool showSeason = standings.HasSeasonStandings();
			m_race_summary_season_standing_group.SetActive(showSeason);

			if (showSeason) {
				m_race_summary_season_standing_text.text = VSUtil.FormatOrdinal(SeasonStandingsHelper.GetPlayerPos() + 1);
			}
		} // if is final results
		
		m_list_scroller = new VSResultsPagingHelper.ListScroller(m_results,m_window_size,VSUtil.GetLeadmostPlayerCar(m_results));
		update_rows(VSResultsPagingHelper.GetResultWindowByTopIdx<ContestResult>(m_results,m_window_size,m_list_scroller.GetTopIdx()));
		
		// The announcer talks about results only on the per-race screen, and not when running as a
		// track project.
		if(!m_is_final_results && !OverlayHelper.IsTrackProject()) {
			DORNEMEXAudio.spotterPlayer.AnnouncerTalkAboutRaceResults();
		} 
	}

	public void ButtonPress(OverlayMessage b) {
		switch (b.msg) {
		case Message.Up:
		case Message.AnalogUp:
			var previous_sound_index = m_list_scroller.GetTopIdx ();
			m_list_scroller.ScrollUp();
			update_rows(VSResultsPagingHelper.GetResultWindowByTopIdx<ContestResult>(m_results,m_window_size,m_list_scroller.GetTopIdx()));
			// Comparing the top index before and after the scroll plays Select when the list
			// moved, and Bonk when it was already at its limit.
			OverlayHelper.PlaySound(previous_sound_index != m_list_scroller.GetTopIdx()?UISound.Select:UISound.Bonk); 
			break;
		case Message.Down:
		case Message.AnalogDown:
			var previous_sound_index1 = m_list_scroller.GetTopIdx ();
			m_list_scroller.ScrollDown();
			update_rows(VSResultsPagingHelper.GetResultWindowByTopIdx<ContestResult>(m_results,m_window_size,m_list_scroller.GetTopIdx()));
			OverlayHelper.PlaySound(previous_sound_index1 != m_list_scroller.GetTopIdx()?UISound.Select:UISound.Bonk);
			break;
		} // switch
	} // ButtonPress
}
