/*
 * The league selection screen shared by both career league handlers. It registers "SetButtons" to
 * build the horizontal menu from ButtonInfo entries, "SelectLeft" and "SelectRight" to move
 * through it, and "GetReturnValuePayload" to read the selected league's return value. SetButtons
 * must run first, since it initializes the menu the others use.
 */
using DORNEMEX;
using DORNEMEX.UI;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.Icons;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using System.Collections.Generic;
using System.Security.AccessControl;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace DORNEMEX.UI.Screens.Common_MachLeagueSelection
{
	public class Common_MachLeagueSelection : AMachScreen
	{
		[SerializeField]
		private DORNEMEX.UI.ElementControllers.MachElementControllers.HorizontalMenuController m_league_selector;

		[SerializeField]
		private List<LeagueSponsorButton> m_league_buttons;

		protected override void mach_init()
		{
			m_msg_handler_registry.RegisterImmediateAction<List<ButtonInfo>>( "SetButtons", set_buttons );
			m_msg_handler_registry.RegisterAction( "SelectLeft", m_league_selector.SelectLeft );
			m_msg_handler_registry.RegisterAction( "SelectRight", m_league_selector.SelectRight );
			m_msg_handler_registry.RegisterRequest<Common_MachLeagueSelectionReturnValue>( "GetReturnValuePayload", get_return_value_payload );
		}

		/// <summary>
		/// One league button per entry, in list order; the starter is selected first (the first
		/// entry when none is marked).
		/// </summary>
		private void set_buttons( List<ButtonInfo> buttons )
		{
			List<BasicTitleImageDataElement> data_els = new List<BasicTitleImageDataElement>();
			string starting_id = null;
			for( int i = 0; i < buttons.Count; ++i )
			{
				BasicTitleImageDataElement element = new BasicTitleImageDataElement( buttons[i].title, buttons[i].logo );
				// The payload is the league's return value, which get_return_value_payload reads
				// back for the handler.
				element.SetPayload( buttons[i].returnValue );
				IMachMenuButtonDisplayable displayable = element;
				displayable.SetIsEnabled( buttons[i].isEnabled );
				displayable.SetIsSelectable( buttons[i].isSelectable );
				data_els.Add( element );

				// Later entries marked as starter are ignored.
				if( buttons[i].isStarter && starting_id == null )
				{
					starting_id = element.GetId();
				}
			}

			m_league_selector.Initialize( data_els, starting_id, m_anim_system );
		}

		private Common_MachLeagueSelectionReturnValue get_return_value_payload()
		{
			// Reads the payload set in set_buttons for the currently selected element.
			return m_league_selector.GetSelectedPayload<Common_MachLeagueSelectionReturnValue>();
		}
	} // class Common_MachLeagueSelection
} // namespace DORNEMEX.UI.Screens.Common_MachLeagueSelection
