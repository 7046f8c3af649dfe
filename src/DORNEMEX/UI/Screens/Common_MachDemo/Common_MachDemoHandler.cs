/*
 * Drives the demo screen. On transition on, it asks the screen to label its track buttons, then
 * polls input once per frame. Accept, Alt1 and Alt2 pick options 0, 1 and 2, fetch that DemoInfo
 * through "GetDemoInfo", and return HA_ACCEPT with the screen's exit transition skipped. Cancel
 * returns HA_BACK with please_quit set.
 */
using DORNEMEX;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Icons;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DORNEMEX.UI.Screens.Common_MachDemo
{
	// Return struct for this screen..
	public class Common_MachDemoReturn : HandlerReturn
	{
		public bool please_quit;
		public DemoInfo demo_info;

		public Common_MachDemoReturn(HandlerAction action_to_exit) : base(action_to_exit) {}
	};

	public class Common_MachDemoHandler : AMachScreenHandler<Common_MachDemoReturn>
	{
		public Common_MachDemoHandler() :
			base(typeof(Common_MachDemo).ToString(),	HandlerAction.HA_PRESENT) {}

		private bool m_should_exit = false;

		protected override IEnumerator mach_transition_on()
		{
			// Labels are set first, so they are in place before the base transition runs.
			m_screen.DoImmediateAction( "SetTracks" );

			yield return base.mach_transition_on();
		}

		protected override IEnumerator mach_update()
		{
			while( !m_should_exit )
			{
				if( m_input_state.ACCEPT_BTN || m_input_state.ALT1_BTN || m_input_state.ALT2_BTN )
				{
					int track_id = 0;

					// If several buttons are down at once, Alt1 beats Alt2 and both beat Accept.
					if( m_input_state.ALT1_BTN )
					{
						track_id = 1;
					}
					else if( m_input_state.ALT2_BTN )
					{
						track_id = 2;
					}

					ClearInput();
					Common_MachDemoReturn return_value = new Common_MachDemoReturn( HandlerAction.HA_ACCEPT );
					return_value.please_quit = false;
					return_value.demo_info = m_screen.GetValue<int, DemoInfo>( "GetDemoInfo", track_id );

					SetReturnValue( return_value );

					// Once a choice is made the loop ends without yielding again, so the coroutine
					// finishes in the same frame.
					m_should_exit = true;

					m_screen.SetSkipTransitionOff( true );
				}
				else if( m_input_state.CANCEL_BTN )
				{
					ClearInput();
					Common_MachDemoReturn return_value = new Common_MachDemoReturn( HandlerAction.HA_BACK );
					return_value.please_quit = true;

					SetReturnValue( return_value );

					m_should_exit = true;
				}
				else
				{
					yield return null;
				}
			}
		}

		public override Common_MachDemoReturn GetExitValue()
		{
			// The exit value leaves please_quit false and demo_info null.
			return new Common_MachDemoReturn( HandlerAction.HA_EXIT );
		}
	}
}
