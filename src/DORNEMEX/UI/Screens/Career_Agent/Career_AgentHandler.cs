using System.Collections;
using System.Collections.Generic;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Career_Agent
{
	/// <summary>
	/// Runs the agent screen: the agent types out one message, then the player picks one of its
	/// buttons. What is said depends on the state the screen is opened in.
	/// </summary>
	public class Career_AgentHandler : AMachScreenHandler<Career_AgentReturn>
	{
		/// <summary>
		/// TWEET reads out an agent message from the career's messages; LEAGUE_CALL_TO_ACTION
		/// sends the player towards a series.
		/// </summary>
		public enum AgentState
		{
			TWEET,
			LEAGUE_CALL_TO_ACTION
		}

		private Career_AgentParams m_params;
		private bool m_is_full_screen;
		private string m_message;

		public Career_AgentHandler(HandlerAction action_to_enter, Career_AgentParams agent_params, bool is_full_screen)
			: base(typeof(Career_Agent).ToString(), action_to_enter)
		{
			m_params = agent_params;
			m_is_full_screen = is_full_screen;
		}

		protected override void mach_init()
		{
			var buttons = new List<ButtonDisplayParams>();

			switch (m_params.agentState)
			{
				case AgentState.TWEET:
					m_message = m_params.tweet.message;
					buttons.Add(new ButtonDisplayParams("Continue", Career_AgentReturn.ReturnValue.FORWARD));
					break;
				case AgentState.LEAGUE_CALL_TO_ACTION:
				{
					string series = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(m_params.league).fullName;
					m_message = "\"Teams in the " + series + " have their eye on you. Keep getting results and you'll have a ride there before long.\"";
					buttons.Add(new ButtonDisplayParams("Let's Go", Career_AgentReturn.ReturnValue.FORWARD));
					break;
				}
			}

			m_screen.DoImmediateAction("SetScreenDisplay", m_is_full_screen);
			m_screen.DoImmediateAction("SetAgentExpression", AgentDepiction.AGENT);
			m_screen.DoImmediateAction("SetTextMessage", string.Empty);
			m_screen.DoImmediateAction("SetButtons", buttons);
		}

		/// <summary>
		/// The message is typed out and the buttons come up only once the screen is on.
		/// </summary>
		protected override IEnumerator mach_transition_on()
		{
			yield return base.mach_transition_on();
			yield return m_screen.DoAction("UpdateTextMessage", m_message);
			yield return m_screen.DoAction("ShowButtons", true);
		}

		protected override IEnumerator mach_update()
		{
			bool should_exit = false;
			while (!should_exit)
			{
				if (m_input_state.ACCEPT_BTN)
				{
					ClearInput();
					play_sound(HandlerAction.HA_ACCEPT);
					yield return m_screen.DoAction("OnInteract");

					var ret = new Career_AgentReturn(HandlerAction.HA_ACCEPT);
					ret.returnValue = m_screen.GetValue<Career_AgentReturn.ReturnValue>("GetSelected");
					SetReturnValue(ret);
					should_exit = true;
				}
				else if (m_input_state.CANCEL_BTN)
				{
					ClearInput();
					var ret = new Career_AgentReturn(HandlerAction.HA_BACK);
					ret.returnValue = Career_AgentReturn.ReturnValue.BACK;
					SetReturnValue(ret);
					should_exit = true;
				}
				else if (m_input_state.UP)
				{
					m_screen.DoImmediateAction("SelectUp");
				}
				else if (m_input_state.DOWN)
				{
					m_screen.DoImmediateAction("SelectDown");
				}

				if (!should_exit)
				{
					yield return null;
				}
			}
		}

		public override Career_AgentReturn GetExitValue()
		{
			return new Career_AgentReturn(HandlerAction.HA_EXIT);
		}
	}
}
