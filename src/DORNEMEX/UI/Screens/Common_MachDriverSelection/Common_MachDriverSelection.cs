/*
 * Lets a player pick a driver and paint scheme. create_buttons builds one menu entry for each pair
 * of a selectable persona and one of its available car appearances, preselects the player's
 * current appearance, and hands the list to the vertical menu controller. Each entry carries a
 * PersonaAppearanceCombo payload, which the "GetSelectedPayload" and "GetSelectedCarAppearance"
 * requests read back. After the list is built and after each move up or down, update_buttons
 * refreshes the store and accept prompts. The handler drives all of this through the names
 * registered in mach_init.
 */
using DORNEMEX;
using DORNEMEX.UI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Icons;
using DORNEMEX.UI.MachUI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Common_MachDriverSelection
{
	public class Common_MachDriverSelection : AMachScreen
	{
		[SerializeField]
		private List<DriverSelectionMenuButton> m_visual_elements;

		[SerializeField]
		private DriverSelectionVerticalMenuController m_driver_menu;

		[SerializeField]
		private Animator m_animator;

		[SerializeField]
		private MUI_ButtonPrompt m_store_button;

		[SerializeField]
		private MUI_ButtonPrompt m_accept_button;


		private const string PRESENT_DISPLAY = "PresentPlayer";
		private const bool IS_NOT_LOOPING = false;

		/// <summary>
		/// Set by create_buttons and read by show_split_screen_displays, so CreateButtons must run
		/// before ShowSplitScreen.
		/// </summary>
		private int m_player_idx;
		private IPersonaList m_persona_list;

		/// <summary>
		/// Menu payload pairing a persona with one of its car appearances; one persona can appear
		/// in several entries.
		/// </summary>
		public class PersonaAppearanceCombo
		{
			public readonly IPersona persona;
			public readonly CarAppearanceId carAppearance;

			public PersonaAppearanceCombo( IPersona p, CarAppearanceId caid )
			{
				persona = p;
				carAppearance = caid;
			}
		}
		private IPersona get_selected_payload()
		{
			// Expects the selected payload to be a PersonaAppearanceCombo, which is the payload
			// create_buttons gives every entry.
			PersonaAppearanceCombo pac = m_driver_menu.GetSelectedPayload<PersonaAppearanceCombo>();
			return pac.persona;
		}

		private CarAppearanceId get_selected_car_appearance()
		{
			PersonaAppearanceCombo pac = m_driver_menu.GetSelectedPayload<PersonaAppearanceCombo>();
			return pac.carAppearance;
		}

		private AMachListDataElement make_data_element( PersonaAppearanceCombo pac, string id, string label1, string label2, bool is_locked )
		{
			DriverSelectDataElement element = new DriverSelectDataElement( id, label1, label2, is_locked );
			element.SetPayload( pac );

			return element;
		}

		/// <summary>
		/// Locked personas are filtered out and a custom-player persona is added, then the whole
		/// list is sorted by last name, so the custom entry is placed by the sort like any other.
		/// </summary>
		private static List<IPersona> get_ordered_persona_list()
		{
			IPersonaList persona_list = GameDataManager.GetLeagueData().personaList;

			var list = PersonaUtil.FilterLockedPersonas( persona_list );
			list.Add( new CustomPlayerPersona() );
			list.Sort( Persona.SortByLastName );

			return list;
		}

		private void update_buttons()
		{
			CarAppearanceId selected_car_appearance = get_selected_car_appearance();
			bool is_locked = CarAppearanceManager.IsCarAppearanceLocked(selected_car_appearance);
			// The store button needs both a locked appearance and a marketplace; accept is shown
			// exactly when the appearance is unlocked.
			bool show_store_button = is_locked && CommonPlatformUtils.PlatformHasMarketplace();

			m_store_button.gameObject.SetActive( show_store_button );
			m_accept_button.gameObject.SetActive( !is_locked );
		}

		private IEnumerator select_up()
		{
			// The buttons are refreshed only after the menu move finishes, so they match the new
			// selection.
			yield return m_driver_menu.DriverSelectUp();
			update_buttons();
		}

		private IEnumerator select_down()
		{
			yield return m_driver_menu.DriverSelectDown();
			update_buttons();
		}


		protected override void mach_init()
		{
			m_msg_handler_registry.RegisterAction( "OnInteract", m_driver_menu.Interact );
			m_msg_handler_registry.RegisterAction( "SelectDown", select_down );
			m_msg_handler_registry.RegisterAction( "SelectUp", select_up );
			m_msg_handler_registry.RegisterAction<int>( "CreateButtons", create_buttons );
			m_msg_handler_registry.RegisterImmediateAction<bool>( "ShowSplitScreen", show_split_screen_displays );
			m_msg_handler_registry.RegisterRequest<CarAppearanceId>( "GetSelectedCarAppearance", get_selected_car_appearance );
			m_msg_handler_registry.RegisterRequest<IPersona>( "GetSelectedPayload", get_selected_payload );

			// Default button state until create_buttons calls update_buttons.
			m_store_button.gameObject.SetActive( false );
			m_accept_button.gameObject.SetActive( true );
		}
		private IEnumerator create_buttons(int player_idx)
		{
			m_player_idx = player_idx;

			// The persona list is rebuilt every time the buttons are created.
			m_persona_list = new SimplePersonaList( get_ordered_persona_list() );

			// Start with selecting the current selected driver
			DORNEMEX.GameState.ISelectedDrivers selected_drivers = DORNEMEX.GameState.GSProxy.gameState.GetSelectedDrivers();
			CarAppearanceId prev_appearance = selected_drivers[player_idx].appearance_id;

			List<AMachListDataElement> menu_data_els = new List<AMachListDataElement>();
			bool found_appearance = false;
			for( int i = 0; i < m_persona_list.Count; ++i )
			{
				IPersona persona = m_persona_list[i];
				// Personas that are not player-selectable get no entries at all.
				if(!persona.playerSelectable)
					continue;

				// one character
				List<CarAppearanceId> available_appearances = CarAppearanceManager.GetCarAppearancesForPersona(persona.id, true);
				for( int j = 0; j < available_appearances.Count; ++j )
				{
					CarAppearanceId appearance = available_appearances[j];
					PersonaAppearanceCombo pac = new PersonaAppearanceCombo( persona, appearance );
					string label1 = persona.firstName.ToUpper();
					string label2 = persona.lastName.ToUpper();
					bool isCustomPlayer = PersonaId.IsCustomPersonaId(persona.id);

					// Custom-player entries show only the appearance name. Other drivers show
					// first and last name, but a non-default appearance replaces the last name
					// with the appearance name, so several entries for one driver can be told
					// apart.
					if( isCustomPlayer )
					{
						label1 = string.Empty;
						label2 = CarAppearanceManager.GetDisplayName(appearance);
					}
					else
					{
						// show #'s for dups
						CarAppearanceId default_appearance = CarAppearanceManager.GetDefaultCarAppearanceForPersona(persona.id);
						if( default_appearance != appearance )
						{
							label2 = CarAppearanceManager.GetDisplayName(appearance);
						}
					}

					if( prev_appearance == appearance )
					{
						found_appearance = true;
					}

					// The entry id is the appearance's string form, which selected_id is matched
					// against.
					menu_data_els.Add( make_data_element( pac, appearance.ToString(), label1, label2, CarAppearanceManager.IsCarAppearanceLocked(appearance) ) );
				}
			}

			string selected_id = prev_appearance.ToString();
			// If not available, select the first one
			if( !found_appearance )
			{
				// Precondition: at least one entry was built; with an empty list, indexing element
				// 0 throws.
				string firstOption = menu_data_els[0].GetId();
				selected_id = firstOption;
			}

			yield return m_driver_menu.Initialize( menu_data_els, m_visual_elements, selected_id, m_anim_system );
			update_buttons();
		}

		private void show_split_screen_displays(bool is_visible)
		{
			// Uses the player index stored by create_buttons.
			m_driver_menu.SetPlayerNum(m_player_idx, is_visible);
		}

	}
}
