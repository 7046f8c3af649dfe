/*
 * Drives the About Me tab. It reads totals, name, driver card and paint kit availability from
 * career progress and sends them to Career_AboutMe as named messages, then polls input once per
 * frame. Cancel ends the loop with a back result, the alt buttons report a character creator or
 * paint kit choice, and accept opens the stats screen as a popup. The displays are refreshed on
 * init and again whenever a child screen hands control back.
 */
using System.Collections;
using UnityEngine;
using DORNEMEX.UI.Screens.Career_TabRoot;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Career_Stats;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Career_AboutMe
{
	public class Career_AboutMeHandler : AMachScreenHandler<Career_TabRootReturn>
	{
		public Career_AboutMeHandler() : base( typeof( Career_AboutMe ).ToString(), HandlerAction.HA_PRESENT ) { }

		#region AMachScreenHandler interface
		/// <summary>
		/// The name is sent only here, while stats and league-dependent displays are sent again on
		/// each reactivation.
		/// </summary>
		protected override void mach_init()
		{
			set_character_name();
			refresh_display();

			base.mach_init();
		}

        protected override IEnumerator mach_update()
        {

            var should_exit = false;
            while (!should_exit)
            {
                // Cancel is the only branch that ends the loop. The option branches set a return
                // value and keep polling.
                if (m_input_state.CANCEL_BTN)
                {
                    ClearInput();
                    SetReturnValue(new Career_TabRootReturn(HandlerAction.HA_BACK));
                    should_exit = true;
                }
				else if( m_input_state.ALT1_BTN )
				{
					var return_val = new Career_TabRootReturn( HandlerAction.HA_OPTION );
					return_val.selection = Career_TabRootReturn.ReturnValue.CHARACTER_CREATOR;
					SetReturnValue( return_val );
				}
				else if( m_input_state.ALT2_BTN && ( m_has_custom_car || m_has_alternate_paints ))
				{
					var return_val = new Career_TabRootReturn( HandlerAction.HA_OPTION );
					return_val.selection = Career_TabRootReturn.ReturnValue.PAINTKIT;
					SetReturnValue( return_val );
				}
				else if (m_input_state.ACCEPT_BTN) {
					// The flag stays set for the whole popup, so subscreen_popup_is_up reports it
					// while the stats screen runs.
					m_popup_is_up = true;
					var statsHandler = new Career_StatsHandler();
					yield return MachUIWindowManager.DoScreen( statsHandler );
					m_popup_is_up = false;
				}

                yield return null;
            }
        }

		public override Career_TabRootReturn GetExitValue()
		{
			return new Career_TabRootReturn( HandlerAction.HA_EXIT );
		}

		protected override bool subscreen_popup_is_up()
		{
			return m_popup_is_up;
		}

		protected override string get_tab_name()
		{
			return "About Me";
		}

		protected override void child_screen_activated() 
		{ 
			refresh_display();
			base.child_screen_activated(); 
		}

		protected override void child_screen_deactivated() 
		{
			// Clears the pending return value when a child screen deactivates this one.
			SetReturnValue( null );
			base.child_screen_deactivated(); 
		}

		#endregion

		private bool m_has_custom_car;
		private bool m_has_alternate_paints;
		private bool m_popup_is_up;

		private void refresh_display()
		{
			ICareerProgress progress = get_career_progress();
			// Arguments follow the StatParams constructor order: races, seasons, poles, top 20s,
			// top 10s, top 5s, wins, championships.
			m_screen.DoImmediateAction( "SetStats", new StatParams( 
				progress.CalcTotalRaces(),
				progress.GetCurrentSeasonCount(),
				progress.CalcTotalPoleQualifies(),
				progress.CalcTotalTop20s(),
				progress.CalcTotalTop10s(),
				progress.CalcTotalTop5s(),
				progress.CalcTotalWins(),
				progress.CalcTotalChampionshipWins()
			));

			set_league_dependent_displays();

			// With the flag false, the screen is told to hide the reputation display and the block
			// below is skipped.
			bool show_reputation = false;
			m_screen.DoImmediateAction( "ShowReputation", show_reputation );
			if (show_reputation) {
				var rep = progress.GetReputationScore ();
				var rep_color = MachStyleSupplier.reputationStateColor (rep);
				m_screen.DoImmediateAction ("SetReputation", 
					new ReputationParams (
						rep, 
						rep_color,
						progress.GetFriendCountByFriendLevelInAnyLeague(CareerProgressUtil.maxRelationLevel),
						progress.GetRivalCountByAngerLevelInAnyLeague(CareerProgressUtil.maxRelationLevel)
					)
				);
			}
		}

		private void set_character_name()
		{
			ICareerProgress progress = get_career_progress();
			// The name getters are called on the concrete CareerProgress type, so a cast is
			// needed. The result is the first name, a space, then the last name.
			var name = ((CareerProgress)progress).GetCharacterFirstName() + " ";
			name += ((CareerProgress)progress).GetCharacterLastName();
			m_screen.DoImmediateAction( "SetName", name );
		}

		private void set_league_dependent_displays()
		{
			ICareerProgress progress = get_career_progress();
			LeagueType current_league = Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
			m_screen.DoImmediateAction( "SetDriverCard", Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetPersonaFromAnyLeagueByPersonaId(PersonaId.CAREER_PERSONA_ID));

			// A custom car means the current league's car appearance is the career id. Either a
			// custom car or more than one paint job enables both the prompt and the ALT2 option.
			m_has_custom_car = progress.GetPlayerCarAppearance( current_league ) == CarAppearanceId.CAREER_ID;
			m_has_alternate_paints = CareerProgressUtil.HasMultiplePaintjobs( current_league );
			m_screen.DoImmediateAction( "ShowPaintkitButton", m_has_custom_car || m_has_alternate_paints );
		}

		private bool is_hot_seat_season()
		{
			// True only while the player is in a hot seat league that is also the intro league.
			ICareerPlayerState career_player_state = get_career_progress().GetCareerPlayerState();
			LeagueType intro_league = ((ICareerPlayerStateController)career_player_state).GetIntroLeague();
			return career_player_state.PlayerIsInHotSeatLeague() && career_player_state.GetHotSeatLeague() == intro_league;
		}

		private ICareerProgress get_career_progress()
		{
			var pl = GameState.GSProxy.gameState.GetCareerProgress();
			return pl;
		}
	}
}
