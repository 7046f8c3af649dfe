/*
 * Shows a hot seat offer or result popup: a league logo, a team logo, a star rating, body and
 * payout text, and a vertical menu of choice buttons. A handler drives it only through named
 * messages registered in mach_init. It sends InitMenu, ShowCancelButton and SetDisplay to fill the
 * screen, and SelectUp and SelectDown to move the highlight. It reads the chosen ButtonOptions
 * back through the GetSelectedPayload request. The menu controller owns the selection; this screen
 * builds the buttons and data elements and forwards calls to it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using DORNEMEX;
using DORNEMEX.UI;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Utility;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Screens.Popups.Career_HotSeatInfo_Popup
{
	public class Career_HotSeatInfo_Popup : AMachScreen
	{
		#region UI Members
		// Main area
		[SerializeField]
		private Image				m_title_image				= null;
		[SerializeField]
		private TextMeshProUGUI 	m_body_text					= null;
		[SerializeField]
		private TextMeshProUGUI 	m_incentive_text			= null;
		[SerializeField]
		private Image				m_team_logo					= null;
		[SerializeField]
		private StarDisplay			m_stars						= null;

		// Vertical Menu elements
		[SerializeField]
		private PopupVerticalMenuController_N19	m_menu                      = null;
		[SerializeField]
		private Transform						m_button_attach_point       = null;
		[SerializeField]
		private PopupMenuButton					m_visual_prefab             = null;
		[SerializeField]
		private MUI_ButtonPrompt				m_cancel_button				= null;
		#endregion

		// Initialize Screen
		protected override void mach_init()
		{
			m_msg_handler_registry.RegisterImmediateAction<List<ButtonInfo>>("InitMenu", initalize_menu);
			m_msg_handler_registry.RegisterImmediateAction<CareerHotSeatDisplayParams>("SetDisplay", set_display);
			// ShowCancelButton binds straight to SetActive on the prompt's GameObject, so true
			// shows the prompt and false hides it.
			m_msg_handler_registry.RegisterImmediateAction <bool>("ShowCancelButton", m_cancel_button.gameObject.SetActive);

			m_msg_handler_registry.RegisterImmediateAction("SelectUp", m_menu.SelectUp);
			m_msg_handler_registry.RegisterImmediateAction("SelectDown", m_menu.SelectDown);
			// OnInteract uses RegisterAction rather than RegisterImmediateAction because
			// on_interact is a coroutine that yields until the menu's Interact finishes.
			m_msg_handler_registry.RegisterAction("OnInteract", on_interact);	
			// Registered as a request so the handler can pull the highlighted entry's
			// ButtonOptions payload with GetValue.
			m_msg_handler_registry.RegisterRequest<ButtonOptions>("GetSelectedPayload", m_menu.GetSelectedPayload<ButtonOptions>);
		}

		#region Callbacks
		private System.Collections.IEnumerator on_interact()
		{
			yield return m_menu.Interact();
		}
		#endregion

		#region Helper Methods
		private void set_display(CareerHotSeatDisplayParams display_params)
		{
			// The title image shows the league's logo, and the star count comes from the team
			// rating.
			m_title_image.sprite = display_params.hotSeatDisplay.leagueInfo.logo;
			m_team_logo.sprite = display_params.hotSeatDisplay.teamLogo;
			m_stars.SetStars(display_params.hotSeatDisplay.teamRating);
			m_body_text.text = display_params.bodyText;
			m_incentive_text.text = display_params.payoutText;
		}

		private void initalize_menu(List<ButtonInfo> buttonInfos)
		{
			// Builds two parallel lists, one pair per ButtonInfo in order, so button i is matched
			// with data element i.
			List<PopupMenuButton> menu_buttons = new List<PopupMenuButton>();
			List<PopupMenuDataElement_N19> menu_data_elements = new List<PopupMenuDataElement_N19>();
			for (int i = 0; i < buttonInfos.Count; ++i)
			{
				menu_buttons.Add(instantiate_vertical_button());
				menu_data_elements.Add(make_data_element(buttonInfos[i].designatedOption, buttonInfos[i].buttonTitle));
			}

			// The first entry starts selected, so the list needs at least one entry. With the
			// offer buttons, Race Now is highlighted first.
			string initial_selection_id = menu_data_elements[0].GetId();
			m_menu.Initialize(menu_data_elements, menu_buttons, initial_selection_id, m_anim_system);
		}

		private PopupMenuButton instantiate_vertical_button()
		{
			// The clone goes under m_button_attach_point. SetParent keeps the world transform by
			// default, so position and scale are reset afterwards to place it on the attach point
			// at unit scale.
			PopupMenuButton button = (PopupMenuButton)Object.Instantiate(m_visual_prefab);
			button.transform.SetParent(m_button_attach_point);
			button.transform.localPosition = Vector3.zero;
			button.transform.localScale = Vector3.one;
			return button;
		}

		private PopupMenuDataElement_N19 make_data_element(ButtonOptions option, string button_text)
		{
			// The button text becomes the element's label and the option becomes its payload,
			// which GetSelectedPayload later returns.
			PopupMenuDataElement_N19 data_element = new PopupMenuDataElement_N19(button_text);
			data_element.SetPayload(option);
			return data_element;
		}
		#endregion
	}
}
