/*
 * The screen side of the part catalog. mach_init registers named messages that the handler sends.
 * Immediate ones update titles, wallet, rank tabs, the installed part, the grid and its selection.
 * Timed ones animate the screen and slide the grid. The wallet amount and the installed part are
 * kept as fields and read when grid elements are built. So SetWallet and SetInstalledPart must
 * come before InitializeCatalog for affordability and comparison figures to be right. The first
 * InitializeCatalog builds the grid. Later calls update the existing elements by id.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

using DORNEMEX.GameState;

using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.ElementControllers.MachElementControllers;

namespace DORNEMEX.UI.Screens.Career_PartCatalog
{
	public class Career_PartCatalog : AMachScreen
	{
		[SerializeField] TextMeshProUGUI m_title;
		[SerializeField] TabButtonFalse[] m_tabs;
		[SerializeField] Image m_part_icon;
		[SerializeField] CarPartGridMenuController m_car_part_grid_controller;
		[SerializeField] TextMeshProUGUI m_wallet_text;
		[SerializeField] CarPartGridTileVisualElement m_installed_part_display;
		[SerializeField] MUI_ButtonPrompt m_accept_button;
		[SerializeField] Animator m_screen_animator;

		/// <summary>
		/// Starts as an empty display, so initialize_catalog can read its id and stats before
		/// SetInstalledPart has run.
		/// </summary>
		CarPartDisplay m_installed_part = new CarPartDisplay();
		int m_wallet_amount;
		/// <summary>
		/// Set after the transition on and toggled by animate_on and animate_off, so repeating
		/// either one does nothing.
		/// </summary>
		bool m_is_displayed;
		/// <summary>
		/// Makes only the first InitializeCatalog call build the grid. Later calls go through
		/// update_grid.
		/// </summary>
		bool m_already_initialized;

		const string ANIM_TRANSITION_ON = "ScreenTransitionOn";
		const string ANIM_TRANSITION_OFF = "ScreenTransitionOff";

        protected override void mach_init()
        {
            // Define messages that can operate immediately.
			m_msg_handler_registry.RegisterImmediateAction<CarPartDisplay>("SetInstalledPart", set_installed_part_display);
			m_msg_handler_registry.RegisterImmediateAction<List<CarPartCatalogPacket>>("InitializeCatalog", initialize_catalog);

			m_msg_handler_registry.RegisterRequest<CarPartCatalogPacket>("GetSelectedPayload", get_selected_payload);

			// Navigation messages call straight into the grid controller, with no state kept here.
			m_msg_handler_registry.RegisterImmediateAction("SelectDown", m_car_part_grid_controller.SelectDown);
			m_msg_handler_registry.RegisterImmediateAction("SelectUp", m_car_part_grid_controller.SelectUp);
			m_msg_handler_registry.RegisterImmediateAction("SelectLeft", m_car_part_grid_controller.SelectLeft);
			m_msg_handler_registry.RegisterImmediateAction("SelectRight", m_car_part_grid_controller.SelectRight);

			m_msg_handler_registry.RegisterImmediateAction<string>("SetCatalogTitle", set_catalog_title);
			m_msg_handler_registry.RegisterImmediateAction<int>("SetWallet", set_wallet_text);
			m_msg_handler_registry.RegisterImmediateAction<int>("SetTitleRank", set_catalog_rank);

			m_msg_handler_registry.RegisterImmediateAction<bool>("AllowAcceptButton", allow_accept_button);

			// Define messages that will take some time to complete.
			m_msg_handler_registry.RegisterAction("AnimateOff", animate_off);

			m_msg_handler_registry.RegisterAction("AnimateOn", animate_on);

			m_msg_handler_registry.RegisterAction("PresentGridLeft", m_car_part_grid_controller.present_grid_left);
			m_msg_handler_registry.RegisterAction("UnpresentGridLeft", m_car_part_grid_controller.unpresent_grid_left);
			m_msg_handler_registry.RegisterAction("PresentGridRight", m_car_part_grid_controller.present_grid_right);
			m_msg_handler_registry.RegisterAction("UnpresentGridRight", m_car_part_grid_controller.unpresent_grid_right);
        }

		protected override IEnumerator mach_transition_on()
		{
			yield return base.mach_transition_on();
			m_is_displayed = true;
		}
        
		IEnumerator animate_off()
		{
			if (m_is_displayed)
			{
				yield return AnimationHelper.MaybePlayAnimation(m_anim_system, m_screen_animator, ANIM_TRANSITION_OFF);
				m_is_displayed = false;
			}
		}

		IEnumerator animate_on()
		{
			if (!m_is_displayed)
			{
				yield return AnimationHelper.MaybePlayAnimation(m_anim_system, m_screen_animator, ANIM_TRANSITION_ON);
				m_is_displayed = true;
			}
		}

		void allow_accept_button(bool allow)
		{
			// A disallowed accept button is greyed out, not hidden.
			m_accept_button.setGrayscale(!allow);
		}

		CarPartCatalogPacket get_selected_payload()
		{
			return m_car_part_grid_controller.GetSelectedPayload<CarPartCatalogPacket>();
		}

		void set_catalog_title(string part_type)
		{
			// Every tab shows the same department title. Only the stars and highlight differ
			// between tabs, through set_catalog_rank.
			Array.ForEach(m_tabs, t => t.setTitle(part_type.ToString()));
			m_title.text = string.Format("{0} Catalog", part_type);
		}

		void set_catalog_rank(int rank)
		{
			// Ranks are 1-based, so tab i stands for rank i+1. Rank 2 selects m_tabs[1] and
			// deselects the rest. A rank outside 1 to the tab count deselects all.
			for (int i=0; i<m_tabs.Length; ++i)
			{
				if (i + 1 == rank)
				{
					m_tabs[i].setSelected();
				}
				else
				{
					m_tabs[i].setDeselected();
				}
			}
		}

		void set_wallet_text(int amount)
		{
			// Stored for create_car_catalog_data's affordability check, so it must be set before
			// InitializeCatalog.
			m_wallet_amount = amount;
			m_wallet_text.text = DORNEMEX.Utility.StringUtil.MakeCountString(amount);
		}

		void set_installed_part_display(CarPartDisplay part)
		{
			m_installed_part = part;
			// The installed tile uses -1 for its id and cost. Its comparison figures are its own
			// performance and durability.
			var data = new CarPartCatalogDataElement(-1, part, -1, true, 
													 m_installed_part.performanceSkillMax, 
													 m_installed_part.durability,
													 0.0f, 0,
													 true, true, true);

			m_installed_part_display.SetData(data);
			m_part_icon.sprite = part.icon;
		}

		void update_grid(List<CarPartCatalogDataElement> car_part_data_packets)
		{
			for (int i=0; i<car_part_data_packets.Count; ++i)
			{
				// Each element is matched by the id it had when the grid was first built, then
				// neighbours are recomputed for navigation.
				m_car_part_grid_controller.UpdateDataElement(car_part_data_packets[i].GetId(), car_part_data_packets[i]);
			}

			m_car_part_grid_controller.FindYourNeighbors();
		}

		void initialize_catalog(List<CarPartCatalogPacket> car_part_catalog_packets)
		{
			var car_part_data = new List<CarPartCatalogDataElement>();

			// Stays empty when no listed part matches the installed part.
			string installed_part_id = string.Empty;

			for (int i=0; i<car_part_catalog_packets.Count; ++i)
			{
				var current_packet = car_part_catalog_packets[i];
				CarPartCatalogDataElement element = null;

				// A packet with no part is an empty tile placeholder.
				if (car_part_catalog_packets[i].carPart != null)
				{
					element = create_car_catalog_data(i, current_packet);

					if (current_packet.carPart.id == m_installed_part.id)
					{
						installed_part_id = element.GetId();
					}
				}
				else
				{
					var empty_part = new CarPartDisplay();
					// The placeholder's part type is taken from its slot index.
					empty_part.partType = (TeamDepartmentType)i;
					element = new CarPartCatalogDataElement(i, empty_part, 0, true, 
															m_installed_part.performanceSkillMax,
															m_installed_part.durabilityMax,
															0.0f, 0,
															false, false, true);
				}

				// Placeholders carry their packet too, so GetSelectedPayload on an empty tile
				// returns a packet with no part and cost 0.
				element.SetPayload(current_packet);

				car_part_data.Add(element);
			}

			if (m_already_initialized)
			{
				update_grid(car_part_data);
			}
			else
			{
				// Starts at the installed part's element if it is listed, otherwise at the first
				// element. So the first call needs at least one packet.
				string header_id = string.IsNullOrEmpty(installed_part_id) ? car_part_data[0].GetId() : installed_part_id;
				m_car_part_grid_controller.Initialize(car_part_data, header_id, m_anim_system);
				m_already_initialized = true;
			}
		}

		CarPartCatalogDataElement create_car_catalog_data(int id, CarPartCatalogPacket car_part_packet)
		{
			// Affordable when cost does not exceed the stored wallet: a wallet of 500 makes a 500
			// part affordable and a 501 part not. The figures compare against the installed part.
			return new CarPartCatalogDataElement(id, car_part_packet.carPart, car_part_packet.cost,
												 (car_part_packet.cost <= m_wallet_amount),
												 m_installed_part.performanceSkillMax, m_installed_part.durability,
												 car_part_packet.partDiscount, car_part_packet.savingsAmount,
												 true, true, true);
		}
	}
}
