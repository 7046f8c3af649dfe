/*
 * Runs the driver selection screen for one player index. On transition on, it builds that player's
 * entries and sets the split-screen display. For any player other than 0, mach_update first
 * handles joining: it returns HA_EXIT early if the application should return to a screen, or shows
 * a controller assignment popup when the player has no primary device. It then loops on input. Up
 * and down move the selection. Accept either stores the choice in game state and returns FORWARD,
 * or returns STORE for a locked appearance on a marketplace platform. Cancel returns HA_BACK_ALT
 * and releases the extra player.
 */
using DORNEMEX;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Icons;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DORNEMEX.UI.Screens.Common_MachDriverSelection
{
	/// <summary>
	/// Holds paint scheme display data: whether to show it, the scheme name, and its index out of a
	/// total.
	/// </summary>
	public struct DLCPaintSchemeStruct
	{
		public bool display_paintjob;
		public string paintjob_name;
		public int paint_job_idx;
		public int paint_job_total;

		public DLCPaintSchemeStruct(bool display_paintjob, string cur_paintjob_name, int cur_paint_job_idx, int total_paint_jobs)
		{
			this.display_paintjob = display_paintjob;
			this.paintjob_name = cur_paintjob_name;
			this.paint_job_idx = cur_paint_job_idx;
			this.paint_job_total = total_paint_jobs;
		}
	}

	// Return structure for the screen
	public class Common_MachDriverSelectionReturn : HandlerReturn
	{
		/// <summary>
		/// Stays NONE unless accept sets it to FORWARD or STORE.
		/// </summary>
		public ReturnValue selection;

		public enum ReturnValue {
			NONE,
			BACK,
			FORWARD,
			STORE,
		}

		public Common_MachDriverSelectionReturn( HandlerAction action_to_exit )
			: base( action_to_exit ) { }
	} // Common_MachDriverSelectionReturn

	public class Common_MachDriverSelectionHandler : AMachScreenHandler<Common_MachDriverSelectionReturn>
	{
		/// <summary>
		/// Same as the three-argument form with split screen off.
		/// </summary>
		public Common_MachDriverSelectionHandler( int player_idx, HandlerAction handlerAction ) :
			base( typeof( Common_MachDriverSelection ).ToString(), handlerAction )
		{
			m_player_idx = player_idx;
			m_is_split_screen = false;
		}

		public Common_MachDriverSelectionHandler( int player_idx, bool is_split_screen, HandlerAction handlerAction ) :
			base( typeof( Common_MachDriverSelection ).ToString(), handlerAction )
		{
			m_player_idx = player_idx;
			m_is_split_screen = is_split_screen;
		}

		private bool m_is_split_screen;
		private int m_player_idx;

		protected override void mach_init()
		{
		}

		protected override IEnumerator mach_transition_on()
		{
			// CreateButtons must finish before ShowSplitScreen, because the screen stores the
			// player index in CreateButtons.
			yield return m_screen.DoAction( "CreateButtons", m_player_idx );
			m_screen.DoImmediateAction( "ShowSplitScreen", m_is_split_screen );
			yield return base.mach_transition_on();
		}

		protected override IEnumerator mach_update()
		{
			bool should_exit = false;

			// Other players besides the first one need
			// to hit start/accept to join
			if( m_player_idx != 0 )
			{
				if( ApplicationState.ShouldReturnToScreen() )
				{
					clear_out_extra_player();

					MachUIWindowManager.SetFocusPlayer( 0 );
					SetReturnValue( new Common_MachDriverSelectionReturn( HandlerAction.HA_EXIT ) );
					yield break;
				}

				DORNEMEX.Input.IPlayerControls pc = InputSys.Global().GetPlayerControls( m_player_idx );
				// A joining player without a primary device must get one from the popup before
				// selecting.
				if( !pc.HasPrimaryDevice() )
				{
					// Show Popup to assign a controller to this player
					MachPopup_ControllerAssignmentHandler popup = new MachPopup_ControllerAssignmentHandler( HandlerAction.HA_PRESENT, m_player_idx );
					yield return MachUIWindowManager.DoScreen( popup );
					MachUIWindowManager.SetFocusPlayer( m_player_idx );
					yield return null;

					// HA_CONFIRM is returned only when the popup is declined; on accept, the
					// selection loop below runs as usual.
					Common_MachDriverSelectionReturn return_value = new Common_MachDriverSelectionReturn( HandlerAction.HA_CONFIRM );


					if( !popup.GetReturnValue().accept )
					{
						should_exit = true;
						SetReturnValue( return_value );

						// Clear out the primary device in case it was
						// assigned before the popup was backed out of
						clear_out_extra_player();
					}
				}
				else
				{
					pc.ClearButtonHits();
					MachUIWindowManager.SetFocusPlayer( m_player_idx );
					var monitor = get_disconnect_controller();
					// Example: player index 1 sets the monitor to two players.
					monitor.SetNumberPlayers( m_player_idx + 1 );
				}
			}


			while( !should_exit )
			{
				CarAppearanceId app = m_screen.GetValue<CarAppearanceId>( "GetSelectedCarAppearance" );
				bool selected_appearance_is_locked = false;
				// A null appearance is treated as unlocked.
				if( app != null )
				{
					selected_appearance_is_locked = CarAppearanceManager.IsCarAppearanceLocked(app);
				}

				if( m_input_state.ACCEPT_BTN )
				{
					if(selected_appearance_is_locked)
					{
						// Without a marketplace, accepting a locked appearance does nothing and
						// the loop waits a frame.
						if(CommonPlatformUtils.PlatformHasMarketplace())
						{
							Common_MachDriverSelectionReturn return_value = new Common_MachDriverSelectionReturn( HandlerAction.HA_ACCEPT );
							return_value.selection = Common_MachDriverSelectionReturn.ReturnValue.STORE;
							SetReturnValue( return_value );
							should_exit = true;
						}
						else
						{
							// just wait since we cant buy content (Windows/PS4)
							yield return null;
						}
					}
					else
					{

						Common_MachDriverSelectionReturn return_value = new Common_MachDriverSelectionReturn( HandlerAction.HA_ACCEPT );
						return_value.selection = Common_MachDriverSelectionReturn.ReturnValue.FORWARD;
						SetReturnValue( return_value );

						// Game state is written only on this unlocked path; the STORE, back and
						// exit paths leave the selected drivers unchanged.
						DORNEMEX.GameState.GSProxy.gameState.GetSelectedDrivers().Set( m_player_idx, m_screen.GetValue<IPersona>( "GetSelectedPayload").id, m_screen.GetValue<CarAppearanceId>( "GetSelectedCarAppearance" ) );
						should_exit = true;
					}
				}
				else if( m_input_state.CANCEL_BTN )
				{
					// return to the original option
					SetReturnValue( new Common_MachDriverSelectionReturn( HandlerAction.HA_BACK_ALT ) );
					should_exit = true;

					clear_out_extra_player();
				}
				else if( m_input_state.UP )
				{
					yield return m_screen.DoAction( "SelectUp" );
				}
				else if( m_input_state.DOWN )
				{
					yield return m_screen.DoAction( "SelectDown" );
				}
				else if( m_input_state.ALT1_BTN )
				{
					// Button one does nothing
					yield return null;
				}
				else
				{
					yield return null;
				}
			}

			// Runs after every loop exit, including the declined-popup path; the early HA_EXIT
			// path sets focus itself before breaking.
			MachUIWindowManager.SetFocusPlayer( 0 );
		}

		public override Common_MachDriverSelectionReturn GetExitValue()
		{
			return new Common_MachDriverSelectionReturn( HandlerAction.HA_EXIT );
		}

		private void clear_out_extra_player()
		{
			var monitor = get_disconnect_controller();
			// Drops the player count to this player's index, never below 1. Example: player 2
			// leaving sets it to 2, and player 0 sets it to 1.
			monitor.SetNumberPlayers( Mathf.Max( 1, m_player_idx ) );

			bool is_pc = PlatformProxy.platformFeatures.GetPlatformType().isPC;
			bool should_clear = !is_pc;
			// Devices are released only on non-PC platforms, and never for player 0.
			if( m_player_idx != 0 && should_clear )
			{
				InputSys.Global().GetPlayerControls( m_player_idx ).ClearAssociatedDevices( true );
			}
		}

		private IDisconnectedControllerMonitor get_disconnect_controller()
		{
			var monitor = PlatformProxy.platformUserFeatures.GetDisconnectedControllerMonitor();
			return monitor;
		}
	} // Common_MachDriverSelectionHandler
} // DORNEMEX.UI.Screens.Common_MachDriverSelection
