/*
 * Lets a career player choose a league by the teams interested in them, using the shared league
 * selection screen. mach_init gives each valid league that has available teams an enabled button
 * titled with the count. It then appends the rest as disabled "(NOT AVAILABLE)" buttons, and the
 * first button added is the starter. The update loop clears input before acting on each press.
 * Accept returns HA_ACCEPT with the selected league payload, cancel returns HA_BACK, and left and
 * right move the selection.
 */
using DORNEMEX;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using System.Collections.Generic;

namespace DORNEMEX.UI.Screens.Common_MachLeagueSelection
{
	public class Career_TeamLeagueSelectionHandler :
		AMachScreenHandler<Common_MachLeagueSelectionReturn>
	{
		public Career_TeamLeagueSelectionHandler() :
			base( typeof( Common_MachLeagueSelection ).ToString(), HandlerAction.HA_PRESENT ){}

		protected override void mach_init()
		{
			// Build league list
			List<ButtonInfo> button_list = new List<ButtonInfo>();
			List<LeagueType> skipped_list = new List<LeagueType>();
			bool is_starter = true;
			bool is_enabled = true;

			// Walk leagues, show the enabled ones, then the disabled ones.
			LeagueManager.ForAllValidLeagues(
				( lt )=>
				{
					ILeagueInfo leagueInfo = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(lt);
					var logo = leagueInfo.logo;
					string title;

					var available_teams = get_career_progress().GetAvailableTeams(lt);
					int league_teams_available = available_teams.Count;
					if( league_teams_available > 0 )
					{
						// Example: 4 available teams give "4 TEAMS INTERESTED".
						title = league_teams_available.ToString() + " TEAMS INTERESTED";

						button_list.Add( new ButtonInfo( logo, title, true, convert_league_to_return_value( lt ),
							is_starter, is_enabled ) );

						// Only the first button added keeps is_starter true, so the first enabled
						// league is preselected.
						is_starter = false;
					}
					else
					{
						skipped_list.Add( lt );
					}
			} );

			// Second pass - put in the disabled ones
			is_enabled = false;

			// With no enabled leagues, the first disabled league becomes the starter, because
			// is_starter is still true.
			for( int i = 0; i < skipped_list.Count; ++i )
			{
				ILeagueInfo leagueInfo = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(skipped_list[i]);
				var logo = leagueInfo.logo;
				var title = "(NOT AVAILABLE)";

				button_list.Add( new ButtonInfo( logo, title, false, convert_league_to_return_value( skipped_list[i] ),
					is_starter, is_enabled ) );

				is_starter = false;
			}

			m_screen.DoImmediateAction<List<ButtonInfo>>( "SetButtons", button_list );
		}//mach_init

		protected override IEnumerator mach_update()
		{
			bool should_exit = false;

			while( !should_exit )
			{
				if( m_input_state.ACCEPT_BTN )
				{
					// Input is cleared before acting, so the same press is not read again on the
					// next pass of the loop.
					ClearInput();

					Common_MachLeagueSelectionReturn return_value =
						new Common_MachLeagueSelectionReturn( HandlerAction.HA_ACCEPT );

					// set the return value payload to be whatever the currently selected league is
					return_value.selection =
						m_screen.GetValue<Common_MachLeagueSelectionReturnValue>( "GetReturnValuePayload" );

					SetReturnValue( return_value );
					should_exit = true;
				}
				else if( m_input_state.CANCEL_BTN )
				{
					ClearInput();
					SetReturnValue(new Common_MachLeagueSelectionReturn( HandlerAction.HA_BACK ));
					should_exit = true;
				}
				else if( m_input_state.LEFT )
				{
					ClearInput();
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
			} // while should exit
		} // mach_update

		public override Common_MachLeagueSelectionReturn GetExitValue()
		{
			return new Common_MachLeagueSelectionReturn( HandlerAction.HA_EXIT );
		}

		/// <summary>
		/// Any league type without a case maps to NONE.
		/// </summary>
		private Common_MachLeagueSelectionReturnValue convert_league_to_return_value( LeagueType type )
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

			return Common_MachLeagueSelectionReturnValue.NONE;
		} // convert_league_to_return_value

		private GameState.ICareerProgress get_career_progress()
		{
			var career_progress = DORNEMEX.GameState.GSProxy.gameState.GetCareerProgress();
			return career_progress;
		}
	} // Career_TeamLeagueSelectionHandler
} // DORNEMEX.UI.Screens.Common_MachLeagueSelection
