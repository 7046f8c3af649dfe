/*
 * Runs the incentive-selection popup from the career flow and returns the player's choice. In
 * mach_init, it reads the incentive offer from career progress. It then sends the screen the
 * upcoming track names, sized by the easy contract's race count, and the offer itself. After the
 * screen transitions on, an incentives tutorial may be shown once and recorded as shown. The
 * update coroutine polls input each frame: left and right move the list, and accept reads the
 * selected IncentiveId and ends the loop with an HA_ACCEPT return.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Utility;
using DORNEMEX.UI;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.Screens.Popups;
using DORNEMEX.UI.Screens.Popups.TutorialScreens;

namespace DORNEMEX.UI.Screens.Popups.Career_IncentiveSelection_Popup
{
	public class Career_IncentiveSelection_PopupReturn : HandlerReturn
    {
		/// <summary>
		/// This field is set only on the accept path. The exit return from GetExitValue leaves it
		/// at its default.
		/// </summary>
		public IncentiveId selectedIncentive;
			
		public Career_IncentiveSelection_PopupReturn(HandlerAction action_to_exit) : base(action_to_exit)
		{
		}
	}

	public struct IncentiveSelectionDisplayParams
	{
		public IncentiveSelectionDisplayParams(IncentiveDisplay incentive_display, bool success)
		{
			this.incentiveDisplay = incentive_display;
			this.wasSuccessful = success;
		}

		public IncentiveDisplay incentiveDisplay;
		public bool wasSuccessful;
	}

	public class Career_IncentiveSelection_PopupHandler : AMachScreenHandler<Career_IncentiveSelection_PopupReturn>
	{
		/// <summary>
		/// When false, the transition off does not block, because the field is copied into
		/// m_should_block_on_transtion_off.
		/// </summary>
		bool m_close_darkener = true;

		public Career_IncentiveSelection_PopupHandler(HandlerAction action_to_enter, bool is_last_popup = true) : base(typeof(Career_IncentiveSelection_Popup).ToString(), action_to_enter)
		{
			m_close_darkener = is_last_popup;
		}
		
		protected override void mach_init()
		{
			var cp = get_career_progress();
			var ofd = cp.GetIncentiveOffer();
			m_screen.DoImmediateAction("SetSubtitle", create_track_subtitle(ofd.easyIncentive.numberOfRaces));
			m_screen.DoImmediateAction("InitializeDisplay", ofd);
        }
        
        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();

			ICareerProgress cp = get_career_progress();
			// NotifyTutorialShown is called only after the tutorial screen's coroutine has
			// finished.
			if (cp.ShouldShowTutorial(TutorialType.INCENTIVES))
			{
				var incentiveExplanationPopup = new BaseTutorialScreenHandler("Incentives", HandlerAction.HA_PRESENT);
				yield return MachUIWindowManager.DoScreen(incentiveExplanationPopup);
				cp.NotifyTutorialShown(TutorialType.INCENTIVES);
			}
        }

		protected override IEnumerator mach_update()
		{
			var exit = false;
			while(!exit)
			{
				// Accept is checked before the directions, so a frame with both accept and a
				// direction ends the popup without moving the list. Each pass yields one frame, so
				// at most one selection step happens per frame.
				if(m_input_state.ACCEPT_BTN)
				{
					var result = new Career_IncentiveSelection_PopupReturn(HandlerAction.HA_ACCEPT);
					result.selectedIncentive = m_screen.GetValue<IncentiveId>("GetSelectedPayload");
					SetReturnValue(result);

					exit = true;
				}
                else if(m_input_state.LEFT)
                {
					m_screen.DoImmediateAction("SelectLeft");
                }
                else if(m_input_state.RIGHT)
                {
					m_screen.DoImmediateAction("SelectRight");
                }
				yield return null;
			}
			yield break;
		}

        protected override IEnumerator mach_transition_off()
        {
            // This is set just before the base transition-off runs. Passing is_last_popup as false
            // makes it false.
            m_should_block_on_transtion_off = m_close_darkener;
            yield return base.mach_transition_off();
        }

		public override Career_IncentiveSelection_PopupReturn GetExitValue()
		{
			var exit_report = new Career_IncentiveSelection_PopupReturn(HandlerAction.HA_EXIT);
			return exit_report;
		}

        /// <summary>
        /// Collects names from the current event onward, one per race, up to the end of the
        /// season's event list (an offer made before the last events were run can be longer than
        /// the season left).
        /// </summary>
        List<string> create_track_subtitle(int contract_length)
        {
            ISeasonProgress progress = GSProxy.gameState.GetCareerProgress().GetSeasonProgressByLeague(InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType);
            // The loop below stops either at contract_length names or at the end of event_list,
            // whichever comes first. The result can therefore hold fewer names than the contract
            // has races.
            int index = SeasonProgressUtil.GetValidCurrentEventIndex(progress);
            var event_list = progress.GetSeasonInfo().seasonEventList;
            List<string> track_names = new List<string>();
            for(int i = 0; i < contract_length && index + i < event_list.Count; ++i)
            {
                track_names.Add(event_list[index + i].eventInfo.track.trackName);
            }
            return track_names;
        }

        ICareerProgress get_career_progress()
        {
			var cp = GSProxy.gameState.GetCareerProgress();
			return cp;
        }
    }
}
