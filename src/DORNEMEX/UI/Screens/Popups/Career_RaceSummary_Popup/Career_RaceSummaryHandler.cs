/*
 * Drives the career post-race summary popup. It reads a race result and the career incentive
 * result, and pushes them to the Career_RaceSummary_Popup screen through named immediate actions.
 * It then plays the reveal steps in a fixed order: finish position, incentive, money and fans
 * counted together, then damage and chassis wear for owner races. Screen calls are addressed by
 * string, so each name here must match one the screen registers. After the reveals it shows the
 * buttons, stores an HA_UNPRESENT return value and polls input each frame until accept or cancel
 * ends the update.
 */
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Utility;
using DORNEMEX.Utility.Coroutines;
using System.Collections;
using System.Collections.Generic; 
using UnityEngine;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Screens.Popups.Career_RaceSummary_Popup
{
	/// <summary>
	/// Return value handed back when the popup closes; it only carries the HandlerAction passed to
	/// the base.
	/// </summary>
	public class Career_RaceSummary_PopupReturn : HandlerReturn
	{
		public Career_RaceSummary_PopupReturn(HandlerAction action_to_exit) : base(action_to_exit) { }
	}

	/// <summary>
	/// Start value and amount added for money or fans. The screen first shows start, then counts up
	/// to start plus earned.
	/// </summary>
	public struct UpdateBasicsParams
	{
		public int start;
		public int earned;

		public UpdateBasicsParams(int _start, int _earned)
		{
			start = _start;
			earned = _earned;
		}
	}

	/// <summary>
	/// raceCount is the number of races completed, which the screen turns into a zero-based slot by
	/// subtracting one. success marks that slot as a met goal.
	/// </summary>
	public struct UpdateIncentiveParams
	{
		public int raceCount;
		public bool success;

		public UpdateIncentiveParams(int race_count, bool _success)
		{
			raceCount = race_count;
			success = _success;
		}
	}

	public struct UpdateChassisParams
	{
		public ChassisDisplay chassis;
		public int aeroMaxReturn;
		public int engineMaxReturn;
		public int suspensionMaxReturn;

		public UpdateChassisParams(ChassisDisplay _chassis, int aero_max_return, int engine_max_return, int susp_max_return)
		{
			chassis = _chassis;
			aeroMaxReturn = aero_max_return;
			engineMaxReturn = engine_max_return;
			suspensionMaxReturn = susp_max_return;
		}
	}

	public class Career_RaceSummary_PopupHandler : AMachScreenHandler<Career_RaceSummary_PopupReturn>
	{
		//Constants
		private const float TRANSITION_DONE_WAIT_TIME = .9f;
		private const float RESPONSE_DELAY = .9f;
		private const float PRESENTATION_DELAY = 0.1f;

		private GameState.RaceResultDisplay m_race_result;
		/// <summary>
		/// Fetched in mach_init and read again in mach_update to build the incentive update.
		/// </summary>
		private GameState.IncentiveResultDisplay m_incentive_result;

		/// <summary>
		/// When true, the damage state and chassis wear panels are filled and animated; otherwise
		/// the panel is hidden and those steps are skipped.
		/// </summary>
		private bool m_is_owner_race;

		#region CONSTRUCTORS
		/// <summary>
		/// The screen is identified by the full, namespace-qualified type name of
		/// Career_RaceSummary_Popup.
		/// </summary>
		public Career_RaceSummary_PopupHandler(GameState.RaceResultDisplay race_result,
												bool is_owner_race,
												HandlerAction action_to_enter) : base(typeof(Career_RaceSummary_Popup).ToString(), action_to_enter)
		{
			m_race_result = race_result;
			m_is_owner_race = is_owner_race;
		}
		#endregion

		protected override void mach_init()
		{
			var track_name = m_race_result.eventInfo.track.trackName;
			m_screen.DoImmediateAction<string>("SetTitle", track_name);

			m_screen.DoImmediateAction<int>("SetFinish", m_race_result.finishPos);

			// The screen uses only the first goal of this result.
			m_incentive_result = get_career_progress().GetIncentiveResult();
			m_screen.DoImmediateAction<IncentiveResultDisplay>("SetIncentive", m_incentive_result);

			m_screen.DoImmediateAction<UpdateBasicsParams>("SetMoney", new UpdateBasicsParams(m_race_result.moneyStart, m_race_result.moneyGained()));
			m_screen.DoImmediateAction<UpdateBasicsParams>("SetFans", new UpdateBasicsParams(m_race_result.fanStart, m_race_result.fansGained()));
			// Visibility is set in both cases. The damage state and before-race chassis are filled
			// only for owner races, so UpdateChassis later animates from these values to the
			// after-race ones.
			m_screen.DoImmediateAction<bool>("DisplayDamageReturnState", m_is_owner_race);
			if (m_is_owner_race)
			{
				m_screen.DoImmediateAction<ReturnDamageState>("SetDamageReturnState", m_race_result.returnDamageState);
				m_screen.DoImmediateAction<ChassisDisplay>("SetChassis", m_race_result.chassisBeforeRace);
			}
			base.mach_init();
		}

		protected override IEnumerator mach_transition_on()
		{
			// Buttons stay hidden through the whole reveal and only appear after RESPONSE_DELAY at
			// the end of mach_update.
			m_screen.DoImmediateAction<bool>("DisplayButtons", false);
			yield return base.mach_transition_on();
		}

		#region MAIN_ACTION
		protected override IEnumerator mach_update()
		{
			yield return new WaitForSecondsRealtime(TRANSITION_DONE_WAIT_TIME);
			yield return m_screen.DoAction("PresentPosition");
			yield return new WaitForSecondsRealtime(PRESENTATION_DELAY);
			yield return m_screen.DoAction("PresentIncentive");
			yield return new WaitForSecondsRealtime(PRESENTATION_DELAY);
			// success is true when the first goal's success count grew during this race. For
			// example, 2 at the start and 3 now gives true.
			yield return m_screen.DoAction<UpdateIncentiveParams>("UpdateIncentive", new UpdateIncentiveParams(m_incentive_result.currentNumberOfRacesCompleted,(m_incentive_result.goals[0].currentGoal.successes > m_incentive_result.goals[0].initialGoal.successes)));
			yield return new WaitForSecondsRealtime(PRESENTATION_DELAY);
			yield return m_screen.DoAction("PresentMoneyAndFans");
			yield return new WaitForSecondsRealtime(PRESENTATION_DELAY);

			var update_list = new List<IEnumerator>();
			update_list.Add(m_screen.DoAction<UpdateBasicsParams>("CountMoney", new UpdateBasicsParams(m_race_result.moneyStart,m_race_result.moneyGained())));
			update_list.Add(m_screen.DoAction<UpdateBasicsParams>("CountFans", new UpdateBasicsParams(m_race_result.fanStart, m_race_result.fansGained())));
			// Money and fans count up at the same time, and the next step waits until both
			// sequences finish.
			yield return ParallelCoroutine.StartCoroutine(update_list);
			yield return new WaitForSecondsRealtime(PRESENTATION_DELAY);

			if (m_is_owner_race)
			{
				yield return m_screen.DoAction("PresentDamageDisplay");
				yield return new WaitForSecondsRealtime(PRESENTATION_DELAY);
				yield return m_screen.DoAction<ChassisDisplay>("UpdateChassis", m_race_result.chassisAfterRace);
				yield return new WaitForSecondsRealtime(PRESENTATION_DELAY);
			}

			yield return new WaitForSecondsRealtime(RESPONSE_DELAY);
			m_screen.DoImmediateAction<bool>("DisplayButtons", true);

			// Set before waiting for input, so accept or cancel closes the popup with
			// HA_UNPRESENT.
			SetReturnValue(new Career_RaceSummary_PopupReturn(HandlerAction.HA_UNPRESENT));

			var should_exit = false;
			// Checked once per frame; accept and cancel lead to the same exit.
			while(!should_exit)
			{
				if (m_input_state.ACCEPT_BTN || m_input_state.CANCEL_BTN)
				{
					should_exit = true;
				}
				yield return null;
			}
		}
		#endregion

		protected override IEnumerator mach_transition_off()
		{
			yield return base.mach_transition_off();
		}

		/// <summary>
		/// Gives HA_EXIT, distinct from the HA_UNPRESENT set at the end of mach_update.
		/// </summary>
		public override Career_RaceSummary_PopupReturn GetExitValue()
		{
			return new Career_RaceSummary_PopupReturn(HandlerAction.HA_EXIT);
		}
		#region AUX_FUNCTIONS
		private ICareerProgress get_career_progress()
		{
			var progress = GSProxy.gameState.GetCareerProgress();
			return progress;
		}
		#endregion
	}
}
