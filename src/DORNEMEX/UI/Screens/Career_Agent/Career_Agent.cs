/*
 * Shows a character portrait, a message body and a vertical popup menu of choices, all driven by
 * named messages registered in mach_init. Text can be set at once, or typed out over an animation
 * sequence with a typing sound loop. The portrait and title change only when the depiction
 * changes. The menu is rebuilt from ButtonDisplayParams, where only entries marked shown get a
 * button, and the chosen entry's ReturnValue payload is read back through the GetSelected request.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.MachUI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using DORNEMEX.UI.Elements;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.UI.Screens.Career_Agent
{
	public class Career_Agent : AMachScreen
    {
		#region fields

		[SerializeField] private Image							m_text_background_blur;
		[SerializeField] private TextMeshProUGUI				m_text_body_text;
		[SerializeField] PopupVerticalMenuController_N19		m_menu;

		// Vertical Button Stuffs
		[SerializeField] Transform								m_attach_point;
		[SerializeField] PopupMenuButton						m_visual_prefab;

		[SerializeField] Image									m_agent_photo;
		[SerializeField] TextMeshProUGUI						m_agent_title;
		[SerializeField] Animator								m_agent_animator;
		[SerializeField] Animator								m_agent_text_animator;

		private Animator						m_animator;
		private AgentDepiction					m_agent_expression;

		const string ANIM_TEXT_FADE_OFF			= "TextFadeOff";
		const string ANIM_TEXT_FADE_ON			= "TextFadeOn";
		const string ANIM_AGENT_FADE_OFF		= "AgentFadeOff";
		const string ANIM_AGENT_FADE_ON			= "AgentFadeOn";
		const string ANIM_BUTTONS_FADE_ON 		= "ButtonsTransitionOn";
        const string ANIM_BUTTONS_FADE_OFF 		= "ButtonsTransitionOff";

		const string AGENT_NAME					= "Warren Vigus";
		const string FRIEND_NAME				= "Chris Havershire";
		#endregion


		#region AMachScreen interface

		/// <summary>
		/// Handlers that return IEnumerator are registered with RegisterAction and the rest with
		/// RegisterImmediateAction. GetSelected is a request that returns a value. The Animator on
		/// this GameObject runs the button fades and is separate from the text animator.
		/// </summary>
		protected override void mach_init()
		{
			base.mach_init();

			m_msg_handler_registry.RegisterImmediateAction<string>( "SetTextMessage", ( string text_message ) => set_text_body( text_message ) );
			m_msg_handler_registry.RegisterAction<string>( "UpdateTextMessage", ( string text_message ) => present_text_body( text_message ) );
			m_msg_handler_registry.RegisterImmediateAction<AgentDepiction>( "SetAgentExpression", ( AgentDepiction agent_expression ) => set_agent_expression( agent_expression ) );
			m_msg_handler_registry.RegisterImmediateAction<List<ButtonDisplayParams>>( "SetButtons", ( List<ButtonDisplayParams> displayParam ) => set_buttons( displayParam ) );
			m_msg_handler_registry.RegisterImmediateAction( "SelectDown", () => select_down() );
			m_msg_handler_registry.RegisterImmediateAction( "SelectUp", () => select_up() );
			m_msg_handler_registry.RegisterAction( "OnInteract", () => on_interact() );
			m_msg_handler_registry.RegisterImmediateAction<bool>("SetScreenDisplay",  (bool is_full_screen) => set_screen_display(is_full_screen));
			m_msg_handler_registry.RegisterAction<bool>( "ShowButtons", (show) => show_buttons(show) );

			m_msg_handler_registry.RegisterRequest<Career_AgentReturn.ReturnValue>("GetSelected", () => get_selected_payload());

			m_animator = GetComponent<Animator>();
		}
		#endregion


		/// <summary>
		/// Fade off, text swap and fade on run as one sequence, so the new text is set only after
		/// the old one has faded out.
		/// </summary>
		private IEnumerator update_text_body( string text_message )
		{
			var update_text_seq = new List<IAnimatableSequenceBlock>();
			var text_fade_off = new DORNEMEXAnimator( m_agent_text_animator, Career_Agent.ANIM_TEXT_FADE_OFF );
			update_text_seq.Add( new DORNEMEXAnimSequenceAnimator( text_fade_off ) );
			update_text_seq.Add( new DORNEMEXAnimSequenceAction( () =>
			{
				this.set_text_body( text_message );
			}));
			var text_fade_on = new DORNEMEXAnimator( m_agent_text_animator, Career_Agent.ANIM_TEXT_FADE_ON );
			update_text_seq.Add( new DORNEMEXAnimSequenceAnimator( text_fade_on ) );
			var update_text = new DORNEMEXAnimSequence( update_text_seq );
			yield return m_anim_system.PlayTransition( update_text );
		}

		private void set_text_body( string text_message )
		{
			m_text_body_text.text = text_message;
		}

		private IEnumerator present_text_body( string text_message )
		{
			// Reveals the text two characters per step over about text_speed seconds. For 7
			// characters, num_intervals is 3.5 and interval is 2, so the loop runs for i = 0 to 3.
			// It shows 0, 2, 4 and 6 characters with waits of 0.75 / 3.5 ≈ 0.214 s each, then sets
			// the full text. An empty string runs no steps.
			var text_speed = 0.75f;
			var num_intervals = text_message.Length / 2f;
			var interval = ( text_message.Length / ( float )num_intervals );
			var anim_seq_list = new List<IAnimatableSequenceBlock>();
			anim_seq_list.Add( new DORNEMEXAnimSequenceAction( () => { DORNEMEXAudio.PlayUILoop( UILoop.Typing ); } ) );
			for( var i = 0; i < num_intervals; ++i )
			{
				// The index is copied into a local inside the loop so each queued action keeps its
				// own value instead of sharing the loop variable.
				var str_idx = Mathf.CeilToInt( i * interval );
				anim_seq_list.Add( new DORNEMEXAnimSequenceAction( () =>
				{
					m_text_body_text.text = text_message.Substring( 0, str_idx );
				} ) );
				anim_seq_list.Add( new DORNEMEXAnimSequenceWait( text_speed / ( float )num_intervals ) );
			}
			// The loop never shows the whole message, so the last action writes it in full and
			// covers any characters the steps skipped.
			anim_seq_list.Add( new DORNEMEXAnimSequenceAction( () => { DORNEMEXAudio.StopUILoop( UILoop.Typing ); } ) );
			anim_seq_list.Add( new DORNEMEXAnimSequenceAction( () =>
			{
				m_text_body_text.text = text_message;
			}));
			var anim_seq = new DORNEMEXAnimSequence( anim_seq_list );
			yield return m_anim_system.PlayTransition( anim_seq );
		}

		private void set_agent_expression( AgentDepiction agent_expression )
		{
			// A call with the stored depiction does nothing. A value other than AGENT or FRIEND is
			// still stored but leaves the photo and title as they were.
			if( agent_expression != m_agent_expression )
			{
				switch( agent_expression )
				{
					case AgentDepiction.AGENT:
						m_agent_photo.sprite = MachStyleSupplier.agentPic;
						// The title is the name followed by a smaller, semi-transparent role line
						// built with TextMeshPro rich text tags.
						var agent_name = Career_Agent.AGENT_NAME + "\n<alpha=#88><size=24>";
						agent_name += "YOUR AGENT";
						agent_name += "</size>";
						m_agent_title.text = agent_name;
					break;
					case AgentDepiction.FRIEND:
						m_agent_photo.sprite = MachStyleSupplier.friendPic;
						var friend_name = Career_Agent.FRIEND_NAME + "\n<alpha=#88><size=24>";
						friend_name += "YOUR FRIEND";
						friend_name += "</size>";
						m_agent_title.text = friend_name;
					break;
					default:
					break;
				}
				m_agent_expression = agent_expression;
			}
		}
			
		private void set_screen_display( bool is_full_screen )
		{
			m_text_background_blur.enabled = is_full_screen;
		}

		private IEnumerator show_buttons( bool show )
		{
			// The screen's own Animator plays the on or off state chosen by the flag.
			var button_fade_on = new DORNEMEXAnimator( m_animator, show ? Career_Agent.ANIM_BUTTONS_FADE_ON : Career_Agent.ANIM_BUTTONS_FADE_OFF );
			yield return m_anim_system.PlayTransition( button_fade_on );
		}

		private void select_up()
		{
			m_menu.SelectUp();
		}

		private void select_down()
		{
			m_menu.SelectDown();
		}

		private IEnumerator on_interact()
		{
			yield return m_menu.Interact();
		}

		private Career_AgentReturn.ReturnValue get_selected_payload()
		{
			return m_menu.GetSelectedPayload<Career_AgentReturn.ReturnValue>();
		}

		private void set_buttons( List<ButtonDisplayParams> displayParam )
		{
			// An empty list hides the whole menu instead of building it.
			if( displayParam.Count <= 0 )
			{
				m_menu.gameObject.SetActive( false );
				return;
			}

			var buttons = new List<PopupMenuButton>();
			var menu_elements = new List<PopupMenuDataElement_N19>();

			// Buttons and data elements are added in pairs and only for shown entries, so both
			// lists keep the same length and order.
			for( int i = 0; i < displayParam.Count; ++i )
			{
				if( displayParam[i].show )
				{
					buttons.Add( instantiate_vertical_button() );
					menu_elements.Add( make_data_element( displayParam[i].returnValue, displayParam[i].buttonTitle ) );
				}
			}
			// A list with no shown entries is handled like an empty one.
			if( menu_elements.Count <= 0 )
			{
				m_menu.gameObject.SetActive( false );
				return;
			}
			// The first shown entry starts selected.
			var initial_id = menu_elements[0].GetId();
			m_menu.Initialize( menu_elements, buttons, initial_id, m_anim_system );
		}

		private PopupMenuButton instantiate_vertical_button()
		{
			// Each call makes a new button from the prefab and parents it under the attach point.
			// Its local position and scale are then reset so it sits on that point.
			var obj = Instantiate<PopupMenuButton>( m_visual_prefab );
			obj.transform.SetParent( m_attach_point );
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			return obj;
		}

		private PopupMenuDataElement_N19 make_data_element( Career_AgentReturn.ReturnValue payload, string button_text )
		{
			// Wraps the button text and stores the return value as the payload, which
			// get_selected_payload reads back.
			var ret_val = new PopupMenuDataElement_N19( button_text );
			ret_val.SetPayload( payload );
			return ret_val;
		}
	}
		

	/// <summary>
	/// One menu entry. The parameterless constructor makes a hidden entry that set_buttons skips,
	/// while the two-argument constructor makes a shown entry.
	/// </summary>
	public class ButtonDisplayParams
	{
		public string buttonTitle;
		public bool show;
		public Career_AgentReturn.ReturnValue returnValue;

		public ButtonDisplayParams()
		{
			buttonTitle = string.Empty;
			show = false;
			returnValue = Career_AgentReturn.ReturnValue.FORWARD;
		}

		public ButtonDisplayParams( string button_title, Career_AgentReturn.ReturnValue return_value )
		{
			buttonTitle = button_title;
			show = true;
			returnValue = return_value;
		}
	}

	/// <summary>
	/// Handler result that carries the exit action and a ReturnValue, the same type the menu
	/// entries store as payload.
	/// </summary>
	public class Career_AgentReturn : MachUI.HandlerReturn
    {
        public Career_AgentReturn( MachUI.HandlerAction action_to_exit ) : base( action_to_exit ) { }

        public enum ReturnValue
        {
            BACK,
            FORWARD,
            UNAFFORDABLE,
			TEAM_PICKS,
        }
        public ReturnValue returnValue;
	}

	public class Career_AgentParams
    {
        public AgentDisplayInfo             tweet;
        public Career_AgentHandler.AgentState   agentState;
		public LeagueType league;
		public string team_name;
    }
}
