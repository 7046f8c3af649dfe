/*
 * Drives the finish-position banner shown after a race. Activate arms a flag, blanks the text and
 * resets the viewport. The next OnEnable plays the present sound, starts the slide sequence once
 * and picks the title from the heat stage. After that, Update rewrites the title and the focus
 * car's ordinal place every frame, and IsSlideComplete reports when the sequence has finished.
 */
using DORNEMEX;
using Overlay;
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.AudioSystem;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class DORNEMEXRaceResultsPresenter : MachVisualComponent 
{
	private DORNEMEXRaceResultsView m_view;
	private	Animator m_animator;
	private bool m_slide_complete;

	private bool m_should_activate;
	private string m_title_of_finish_position;
	private int m_viewport_idx;

	/// <summary>
	/// True only when season standings exist and the player is in the chase; the chase header view
	/// reads this to decide whether to show.
	/// </summary>
	public static bool IsResultsChaseHeaderActive() 
	{
		ISeasonStandingState standings = JalvoTixMaster.GetGlobal().GetSeasonStandingState();
		return (standings.HasSeasonStandings() && standings.IsPlayerInChase());
	}


	private void Awake () {
		m_view = GetComponent<DORNEMEXRaceResultsView>();
		m_animator = GetComponent<Animator>();

		m_title_of_finish_position = "Finish Position";
	}

	protected override void OnEnable() {
		// The flag makes the presentation run once per Activate rather than on every enable.
		if(m_should_activate) {
			OverlayHelper.PlaySound(UISound.Present);
			StartCoroutine(crt_present_screen());
			m_should_activate = false;

			if(PhysDLL.HMHeatsAreActive() == true)
			{								
				int cur_stage_idx = PhysDLL.HMGetCurrentStageIdx();
				m_title_of_finish_position = HeatHelper.GetStageName(cur_stage_idx) + " Finish Position";
			}
			else
			{
				m_title_of_finish_position = "Finish Position";
			}
		}

		base.OnEnable();
	} // OnEnable



	private IEnumerator crt_present_screen() {
		m_slide_complete = false;
		// The order matters: the exit animation starts first, the camera switches only after the
		// 0.75 s wait, and the closing sound plays after one more second.
		var present_results_list = new List<IAnimatableSequenceBlock> {
			new DORNEMEXAnimSequenceAnimator(new DORNEMEXAnimator(m_animator, DORNEMEXRaceResultsView.ANIM_STATE_RACE_RESULTS_EXIT_POS,/*name_is_full_path*/ false),true),
			new DORNEMEXAnimSequenceWait(0.75f),	// wait while previous one slides out to make things smoother
			new DORNEMEXAnimSequenceAction(notify_race_results_camera_change),		// change the camera to race view camera so it can transition
			new DORNEMEXAnimSequenceWait(1f),						// wait a bit for camera to stablize but should also pause long enough for people to read results
			new DORNEMEXAnimSequenceAction(signal_slide),
		}; //present_results_list
		var present_results_seq = new DORNEMEXAnimSequence(present_results_list, false);
		OverlayHelper.PlaySound(UISound.PresentBig);
		yield return m_anim_system.PlayTransition(present_results_seq,/*forwards*/true);
		// Set only after PlayTransition's enumerator completes, so callers polling IsSlideComplete
		// wait for the whole sequence.
		m_slide_complete = true;
	} // crt_present_screen

	private void notify_race_results_camera_change() {
		JalvoTixMaster.GetGlobal().ForceCamera(m_viewport_idx, PhysType.CameraTypeEnum.CAMERA_TV);
		PhysDLL.CameraConfigureTV(PhysType.TVCamFlags.ClassicOnly);  // and disable drift cams
	}

	public void Activate() {
		m_should_activate = true;
		m_slide_complete = false;

		if (m_view == null) {
			// Awake is called by hand so that Activate works even before Unity has run Awake on
			// this component.
			Awake();
		}

		m_view.SetRaceResults(string.Empty, string.Empty);

		m_viewport_idx = 0;
	}

	public void ActivateSecondStage() {
		m_animator.Play(DORNEMEXRaceResultsView.ANIM_STATE_RACE_RESULTS_EXIT_POS_SECOND_STAGE);
	}

	public bool IsSlideComplete() {
		return m_slide_complete;
	}

	private void signal_slide() {
		OverlayHelper.PlaySound(UISound.Unpresent);
	}

	private void Update() {
		int playerCarIdx = JalvoTixMaster.GetGlobal().GetDefaultFocusCar(0);
		// The +1 turns the provider's place into the ordinal shown, so a place of 0 is formatted
		// as first.
		int placeOfCar = DORNEMEXProviderManager.GetGlobal().GetRecordProvider().GetPlaceByCar(playerCarIdx) + 1;
		m_view.SetRaceResults(m_title_of_finish_position, VSUtil.FormatOrdinal(placeOfCar));
	}

} // DORNEMEXRaceResultsPresenter
