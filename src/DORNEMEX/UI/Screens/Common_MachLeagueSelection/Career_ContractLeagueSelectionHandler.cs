/*
 * Lets a career player choose the league whose contracts to view, using the shared league
 * selection screen. mach_init labels each valid league. Leagues the player has signed in show the
 * team name, and leagues with offers show the offer count; both come first as enabled buttons, and
 * the leagues with neither follow as disabled ones. On accept, if the player has already joined a
 * team in the chosen league, a confirmation popup runs, and going ahead returns HA_CONFIRM instead
 * of HA_ACCEPT.
 */
using DORNEMEX;
using DORNEMEX.Types;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using System.Collections.Generic;

namespace DORNEMEX.UI.Screens.Common_MachLeagueSelection
{
	public class Career_ContractLeagueSelectionHandler :
		AMachScreenHandler<Common_MachLeagueSelectionReturn>
	{
		public Career_ContractLeagueSelectionHandler() :
			base( typeof( Common_MachLeagueSelection ).ToString(), HandlerAction.HA_PRESENT ){}

		protected override void mach_init()
		{
			// Build league list
			List<ButtonInfo> button_list = new List<ButtonInfo>();
			List<LeagueType> skipped_list = new List<LeagueType>();
			// is_starter is true only for the first button added, so the first enabled league is
			// preselected, or the first disabled one if none is enabled.
			bool is_starter = true;
			bool is_enabled = true;

			// Walk leagues, show the enabled ones, then the disabled ones.
			LeagueManager.ForAllValidLeagues(
				( lt )=>
				{
					ILeagueInfo leagueInfo = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(lt);
					var logo = leagueInfo.logo;
					string title;

					int league_contracts_available = get_career_progress().GetTeamContracts(lt).Count;
					var signed_under_league = get_career_progress().GetCareerPlayerState().GetJoinedTeamByLeague(lt);
					// A signed league is labelled by its team even if it also has contracts
					// available.
					if( signed_under_league != null )
					{
						title = "SIGNED WITH " + signed_under_league.teamName;
						button_list.Add( new ButtonInfo( logo, title, true, convert_league_to_return_value( lt ),
							is_starter, is_enabled ) );

						is_starter = false;
					}
					else if( league_contracts_available > 0 )
					{
						// Example: 1 gives "1 TEAM AVAILABLE", and 3 gives "3 TEAMS AVAILABLE".
						title = league_contracts_available.ToString() +
							(league_contracts_available == 1 ? " TEAM AVAILABLE" : " TEAMS AVAILABLE");

						button_list.Add( new ButtonInfo( logo, title, true, convert_league_to_return_value( lt ),
							is_starter, is_enabled ) );

						is_starter = false;
					}
					else
					{
						// Leagues with no signing and no contracts are held back and appended
						// after all enabled ones, in walk order.
						skipped_list.Add( lt );
					}
			});

			// Second pass - put in the disabled ones
			is_enabled = false;

			for( int i = 0; i < skipped_list.Count; ++i )
			{
				ILeagueInfo leagueInfo = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(skipped_list[i]);
				var logo = leagueInfo.logo;
				var title = "(NO CONTRACTS AVAILABLE)";

				button_list.Add( new ButtonInfo( logo, title, false, convert_league_to_return_value( skipped_list[i] ),
					is_starter, is_enabled ) );

				is_starter = false;
			}

			// The screen's "SetButtons" turns this list into the menu, so the order here is the
			// on-screen order.
			m_screen.DoImmediateAction<List<ButtonInfo>>( "SetButtons", button_list );
		}//mach_init

		protected override IEnumerator mach_update()
		{
			bool should_exit = false;

			while( !should_exit )
			{
				if( m_input_state.ACCEPT_BTN )
				{
					// If the player already has a contract, we want to warn
					// them if they're about to sign another one
					bool continue_to_contracts = true;
					Common_MachLeagueSelectionReturn return_value =  new Common_MachLeagueSelectionReturn( HandlerAction.HA_ACCEPT );
					// The payload is read once to find the league for the joined-team check, then
					// read again below for the returned value.
					return_value.selection = m_screen.GetValue<Common_MachLeagueSelectionReturnValue>( "GetReturnValuePayload" );

					var joined_team = get_career_progress().GetCareerPlayerState().GetJoinedTeamByLeague(return_value.GetLeague());
					if( joined_team != null )
					{
						MachPopupHandler sign_again_popup = new MachPopupHandler(
							HandlerAction.HA_ACCEPT,
							"Sign Different Contract",
							"Are you sure you want to sign with a different team?",
							"View Contracts",
							"Cancel" );

						yield return MachUIWindowManager.DoScreen( sign_again_popup );

						// Declining the popup leaves should_exit false, so the loop keeps polling
						// on this screen.
						continue_to_contracts = sign_again_popup.GetReturnValue().Accepted();
					}

					if( continue_to_contracts )
					{
						// HA_CONFIRM tells the caller the player confirmed replacing an existing
						// contract; a first signing returns HA_ACCEPT.
						return_value = new Common_MachLeagueSelectionReturn( joined_team != null ?
							HandlerAction.HA_CONFIRM : HandlerAction.HA_ACCEPT );

						// set the return value payload to be whatever the currently selected league is
						return_value.selection = m_screen.GetValue<Common_MachLeagueSelectionReturnValue>( "GetReturnValuePayload" );

						SetReturnValue( return_value );

						should_exit = true;
					}
				}
				else if( m_input_state.CANCEL_BTN )
				{
					SetReturnValue( new Common_MachLeagueSelectionReturn( HandlerAction.HA_BACK ) );
					should_exit = true;
				}
				else if( m_input_state.LEFT )
				{
					yield return m_screen.DoAction( "SelectLeft" );
				}
				else if( m_input_state.RIGHT )
				{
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

			// Any league type without a case maps to NONE.
			return Common_MachLeagueSelectionReturnValue.NONE;
		} // convert_league_to_return_value

		private GameState.ICareerProgress get_career_progress()
		{
			var career_progress = DORNEMEX.GameState.GSProxy.gameState.GetCareerProgress();
			return career_progress;
		}
	} // Career_ContractLeagueSelectionHandler
} // DORNEMEX.UI.Screens.Common_MachLeagueSelection
