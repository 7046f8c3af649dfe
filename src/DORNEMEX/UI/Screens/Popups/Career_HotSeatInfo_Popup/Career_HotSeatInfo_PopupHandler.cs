/*
 * Builds the text and buttons for a hot seat popup from one HotSeatOfferDisplay and turns player
 * input into a Career_HotSeatInfo_PopupReturn. mach_init picks one of two modes from offerType.
 * One mode is an offer to race, with Race Now and Race Later buttons and a visible cancel prompt.
 * The other is the result of a race already run, with a single Continue button. mach_update then
 * polls input once per frame until accept or cancel, reading the selected button's payload from
 * the screen. The is_last_popup flag decides whether leaving the popup blocks on its transition
 * off.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX;
using DORNEMEX.AudioSystem;
using DORNEMEX.GameState;
using DORNEMEX.UI;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Popups.Career_HotSeatInfo_Popup
{
	public class Career_HotSeatInfo_PopupReturn : HandlerReturn
	{
		/// <summary>
		/// True only when accept was pressed with the OPTION1 entry selected.
		/// </summary>
		public bool accept;

		public Career_HotSeatInfo_PopupReturn(HandlerAction action_to_exit) : base(action_to_exit)
		{

		}
	}

	public class Career_HotSeatInfo_PopupHandler : AMachScreenHandler<Career_HotSeatInfo_PopupReturn>
	{
		private HotSeatOfferDisplay m_hot_seat_display;
		/// <summary>
		/// Copied into m_should_block_on_transtion_off when the popup transitions off.
		/// </summary>
		private bool m_close_darkener = true;
		
		public Career_HotSeatInfo_PopupHandler(HandlerAction action_to_enter, HotSeatOfferDisplay displayParams, bool is_last_popup) : base(typeof(Career_HotSeatInfo_Popup).ToString(), action_to_enter)
		{
			m_hot_seat_display = displayParams;
			m_close_darkener = is_last_popup;
		}

		protected override void mach_init()
		{
			string race_car_number = m_hot_seat_display.carNumber;
			string race_track_name = m_hot_seat_display.trackName;
			string race_goal = StringUtil.MakeGoalDescription(m_hot_seat_display.finishPosGoal, true);

			string body_text = "";
			string payout_text = "";

			// HST_RESULT means the race has been run, so the popup reports an outcome. Any other
			// offer type is shown as an offer.
			bool was_accepted = m_hot_seat_display.offerType == HotSeatOfferType.HST_RESULT;
			if(!was_accepted)
			{
				string race_day = StringUtil.ConvertWeekdayToString(m_hot_seat_display.weekDay);
				// Any league type other than TRUCK is described as a car. The leading space
				// separates the word from the car number.
				string league_type = (m_hot_seat_display.leagueInfo.leagueType == LeagueType.TRUCK) ? " truck" : " car";
				body_text = "\"We could use your help driving the #" + race_car_number+ league_type + " at " + race_track_name + " this " + race_day + ". Get a " + race_goal + " and we might consider working with you in the future.\"";
				// The offered payout is quoted next to the goal it requires.
				payout_text = StringUtil.MakeCashString(m_hot_seat_display.payout) + " for a " + race_goal;				

				List<ButtonInfo> buttonInfos = new List<ButtonInfo>();
				// OPTION1 is the only choice mach_update reports as accept = true. Race Later
				// gives accept = false.
				buttonInfos.Add(new ButtonInfo("Race Now", ButtonOptions.OPTION1));
				buttonInfos.Add(new ButtonInfo("Race Later", ButtonOptions.OPTION2));

				this.m_screen.DoImmediateAction("InitMenu", buttonInfos);
				this.m_screen.DoImmediateAction("ShowCancelButton", true);
			}
			else
			{
				List<ButtonInfo> buttonInfos = new List<ButtonInfo>();
				// A missed goal shows a payout of 0 instead of the offered amount.
				payout_text = "Payout: ";
				
				if(m_hot_seat_display.success)
				{
					body_text = "\"Nice job with that " + race_goal + " today. We'll keep you in mind for a ride next season.\"";
					payout_text += StringUtil.MakeCashString(m_hot_seat_display.payout);
				}					
				else
				{
					body_text = "\"You missed out getting that " + race_goal + ", but don't feel bad, " + race_track_name + "'s a tough track. Keep working hard and you'll get there.\"";
					payout_text += StringUtil.MakeCashString(0);
				}

				buttonInfos.Add(new ButtonInfo("Continue", ButtonOptions.OPTION1));

				this.m_screen.DoImmediateAction("InitMenu", buttonInfos);
				this.m_screen.DoImmediateAction("ShowCancelButton", false);
			}
			// The menu and cancel prompt are already set for the chosen mode when the display data
			// is sent.
			m_screen.DoImmediateAction("SetDisplay", new CareerHotSeatDisplayParams(m_hot_seat_display, body_text, payout_text, was_accepted));

			base.mach_init();
		}

		protected override IEnumerator mach_update()
		{
			bool exit = false;
			while (exit == false)
			{
				// Accept is checked first, then cancel, UP and DOWN. In a frame with several
				// inputs, only the first one in that order is handled.
				if (m_input_state.ACCEPT_BTN)
				{
					Career_HotSeatInfo_PopupReturn rollup = new Career_HotSeatInfo_PopupReturn(HandlerAction.HA_ACCEPT);
					// In result mode the only entry is Continue with OPTION1, so accepting there
					// reports accept = true.
					rollup.accept = m_screen.GetValue<ButtonOptions>("GetSelectedPayload") == ButtonOptions.OPTION1 ? true : false;
					exit = true;
					SetReturnValue(rollup);
					// Accept skips the screen's transition-off animation, while cancel keeps it.
					this.m_screen.SetSkipTransitionOff(true);
				}
				else if (m_input_state.CANCEL_BTN)
				{
					Career_HotSeatInfo_PopupReturn rollup = new Career_HotSeatInfo_PopupReturn(HandlerAction.HA_BACK);
					rollup.accept = false;
					exit = true;
					SetReturnValue(rollup);
				}
				else if (m_input_state.UP)
				{
					m_screen.DoImmediateAction("SelectUp");
				}
				else if (m_input_state.DOWN)
				{
					m_screen.DoImmediateAction("SelectDown");
				}
				// Yields one frame per pass, so input is read once per frame.
				yield return null;
			}
		}

		protected override System.Collections.IEnumerator mach_transition_off()
		{
			// Set before base.mach_transition_off runs, from the is_last_popup value given to the
			// constructor.
			this.m_should_block_on_transtion_off = this.m_close_darkener;
			yield return base.mach_transition_off();
		}

		public override Career_HotSeatInfo_PopupReturn GetExitValue()
		{
			// Reports HA_EXIT when the handler is exited rather than answered. accept keeps its
			// default of false.
			return new Career_HotSeatInfo_PopupReturn(HandlerAction.HA_EXIT);
		}
	}
}
