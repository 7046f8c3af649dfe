/*
 * Builds the league buttons once and then polls input once per frame until the user accepts or
 * cancels. mach_init adds one ButtonInfo per valid league, in the order ForAllValidLeagues
 * supplies them, marks the current league as the starter and hands the list to the screen. On
 * accept, the screen returns the payload of the selected button, which is the value that
 * convert_league_to_return_value produced for it.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Common_MachLeagueSelection
{
	/// <summary>
	/// Series picker for quick race and multiplayer: every valid series, starting on the current
	/// one. Left and right move, accept picks the series, cancel backs out with no series (NONE).
	/// </summary>
	public class Common_MachLeagueSelectionHandler : AMachScreenHandler<Common_MachLeagueSelectionReturn>
	{
		public Common_MachLeagueSelectionHandler( HandlerAction action_to_enter ) :
			base( typeof( Common_MachLeagueSelection ).ToString(), action_to_enter ) { }

		protected override void mach_init()
		{
			List<ButtonInfo> button_list = new List<ButtonInfo>();
			// The current league is read once and then compared against every league the callback
			// visits.
			LeagueType current_league = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;

			LeagueManager.ForAllValidLeagues(
				( lt ) =>
				{
					ILeagueInfo league_info = LeagueManager.Instance.GetLeagueInfo( lt );
					// Every button is both selectable and enabled; only the current league's
					// button is the starter.
					button_list.Add( new ButtonInfo( league_info.logo, league_info.fullName, true, convert_league_to_return_value( lt ),
						lt == current_league, true ) );
				} );

			m_screen.DoImmediateAction<List<ButtonInfo>>( "SetButtons", button_list );
		}

		protected override IEnumerator mach_update()
		{
			bool should_exit = false;

			while( !should_exit )
			{
				if( m_input_state.ACCEPT_BTN )
				{
					ClearInput();
					Common_MachLeagueSelectionReturn return_value = new Common_MachLeagueSelectionReturn( HandlerAction.HA_ACCEPT );
					return_value.selection = m_screen.GetValue<Common_MachLeagueSelectionReturnValue>( "GetReturnValuePayload" );
					SetReturnValue( return_value );
					should_exit = true;
				}
				else if( m_input_state.CANCEL_BTN )
				{
					// Backing out chooses no series: the selection stays NONE.
					ClearInput();
					SetReturnValue( new Common_MachLeagueSelectionReturn( HandlerAction.HA_BACK ) );
					should_exit = true;
				}
				else if( m_input_state.LEFT )
				{
					ClearInput();
					// Input is cleared and the loop waits for the screen's move to finish, so each
					// press moves one step.
					yield return m_screen.DoAction( "SelectLeft" );
				}
				else if( m_input_state.RIGHT )
				{
					ClearInput();
					yield return m_screen.DoAction( "SelectRight" );
				}
				else
				{
					yield return null;
				}
			}
		}

		public override Common_MachLeagueSelectionReturn GetExitValue()
		{
			return new Common_MachLeagueSelectionReturn( HandlerAction.HA_EXIT );
		}

		private static Common_MachLeagueSelectionReturnValue convert_league_to_return_value( LeagueType type )
		{
			switch( type )
			{
				case LeagueType.CUP:
					return Common_MachLeagueSelectionReturnValue.CUP;
				case LeagueType.XFINITY:
					return Common_MachLeagueSelectionReturnValue.XFINITY;
				case LeagueType.TRUCK:
					return Common_MachLeagueSelectionReturnValue.TRUCK;
				case LeagueType.DIRT:
					return Common_MachLeagueSelectionReturnValue.DIRT;
			}

			// A league outside the four cases maps to NONE, the same value as backing out, and
			// GetLeague then turns it into LeagueType.MAX.
			return Common_MachLeagueSelectionReturnValue.NONE;
		}
	}
}
