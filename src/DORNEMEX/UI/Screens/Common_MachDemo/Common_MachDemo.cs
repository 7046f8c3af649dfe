/*
 * Registers two names in the message registry for the handler to call. "SetTracks" labels up to
 * three track buttons from the serialized demo options, and "GetDemoInfo" returns the option at a
 * button index. The transitions play the on and off animator states through the shared animation
 * system.
 */
using DORNEMEX;
using DORNEMEX.UI;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Icons;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Screens.Common_MachDemo
{
	public class Common_MachDemo : AMachScreen
	{
		[SerializeField]
		private DemoInfo[] m_demo_info_options;

		[SerializeField]
		private MUI_ButtonPrompt[] m_track_buttons;

		[SerializeField]
		private Animator m_anim;


		private const string ANIM_TRANSITION_ON = "TransitionOn";
		private const string ANIM_TRANSITION_OFF = "TransitionOff";

		private void set_track_buttons()
		{
			// Lengths are matched to options by index, so only the first three options can get a
			// label; from index 3 on the length is empty and the button is skipped.
			string[] arr_track_legks = new string[] { "90", "95", "100"};

			int num_info_options = m_demo_info_options.Length;

			for( int i = 0; i < num_info_options; i++ )
			{
				DemoInfo demo_info = i < m_demo_info_options.Length ? m_demo_info_options[i] : null;

				string track_leng = i < arr_track_legks.Length ? arr_track_legks[i] : string.Empty;

				// A button is labelled only when its option, its length and the button itself all
				// exist.
				if( demo_info != null && track_leng != string.Empty &&
				    i < m_track_buttons.Length && m_track_buttons[i] != null )
				{
					// Example: the option at index 1 gives "<trackName> (95)".
					m_track_buttons[i].SetButtonPromptText( string.Format( "{0} ({1})", demo_info.eventInfo.track.trackName, track_leng ) );
				}
			}
		}

		private DemoInfo get_demo_info( int button_idx )
		{
			// There is no bounds check, so callers must pass an index below the option count.
			return m_demo_info_options[button_idx];
		}


		protected override void mach_init()
		{
			m_msg_handler_registry.RegisterImmediateAction( "SetTracks", set_track_buttons );
			m_msg_handler_registry.RegisterRequest<int, DemoInfo>( "GetDemoInfo", get_demo_info );
		}


		protected override IEnumerator mach_transition_on()
		{

			DORNEMEXAnimator transition_on = new DORNEMEXAnimator( m_anim, ANIM_TRANSITION_ON, false );
			yield return m_anim_system.PlayTransition( transition_on, false );
		}

		protected override IEnumerator mach_transition_off()
		{
			DORNEMEXAnimator transition_off = new DORNEMEXAnimator( m_anim, ANIM_TRANSITION_OFF, false );

			yield return m_anim_system.PlayTransition( transition_off, false );
		}
	}
}
