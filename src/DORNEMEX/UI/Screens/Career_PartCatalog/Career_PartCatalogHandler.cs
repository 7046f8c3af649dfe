/*
 * Drives the part catalog for one department type. mach_init sends the wallet, the installed part
 * and the title, then builds the menu for the installed part's rank. mach_update polls input once
 * per frame. Direction keys move the selection and refresh the accept button. Bumpers cycle the
 * rank 1 to 3 with grid slide animations. Accept checks inventory space and affordability, then
 * confirms in a popup before buying and maybe installing. All screen work goes through the message
 * names registered by Career_PartCatalog.
 */
using System.Collections;
using System.Collections.Generic;

using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Popups.MachPopup;

namespace DORNEMEX.UI.Screens.Career_PartCatalog
{
	/// <summary>
	/// One catalog tile's data. A packet with no carPart and cost 0 marks an empty tile.
	/// </summary>
	public class CarPartCatalogPacket
	{
		public CarPartDisplay carPart;
		public int cost;
		public float partDiscount;
		public int savingsAmount;
	}

	public class Career_PartCatalogReturn : HandlerReturn
	{
		public Career_PartCatalogReturn(HandlerAction action_on_exit) : base(action_on_exit) {}
	}
	
    public class Career_PartCatalogHandler : AMachScreenHandler<Career_PartCatalogReturn>
    {
		TeamDepartmentType m_car_part_type;
		PurchasableCarPart[] m_purchasable_car_parts;
		/// <summary>
		/// The shown rank, kept in 1 to 3 by the bumper wrap in mach_update.
		/// </summary>
		int m_current_rank = 1;
		
        public Career_PartCatalogHandler(TeamDepartmentType car_part_type, HandlerAction action_to_enter)
            : base(typeof(Career_PartCatalog).ToString(), action_to_enter)
        {
			m_car_part_type = car_part_type;
        }

        protected override void mach_init()
        {
			var cp = get_career_progress();

			// Sent before update_menu, because the screen reads the wallet when it builds each
			// tile's affordable flag.
			m_screen.DoImmediateAction("SetWallet", cp.GetCareerPlayerState().GetMoney());
            
            LeagueType league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;            
            int player_bay_idx = cp.GetPlayerBayIndex(league);
            
            m_purchasable_car_parts = cp.GetCarPartsToPurchaseByType(league, player_bay_idx, m_car_part_type);

			var current_cars = cp.GetInstallableCarParts(league, player_bay_idx, m_car_part_type);

            // m_current_rank stays 1 when nothing is installed, so the first menu lists rank 1
            // parts.
            for (int i = 0; i < current_cars.Length; ++i)
            {
                if (current_cars[i].isInstalled)
                {
                    m_current_rank = current_cars[i].carPart.rank;
                    m_screen.DoImmediateAction("SetInstalledPart", current_cars[i].carPart);
                    break;
                }
            }

			m_screen.DoImmediateAction("SetCatalogTitle", cp.GetDepartment(league, player_bay_idx, m_car_part_type).name);

			update_menu(m_current_rank);

			base.mach_init();
        }

		protected override IEnumerator mach_update()
		{
			var cp = get_career_progress();

			bool should_exit = false;

			while (!should_exit)
			{
				bool did_yield = false;
				if (m_input_state.ACCEPT_BTN)
				{
					LeagueType league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
					int player_bay_idx = cp.GetPlayerBayIndex(league);

					// Inventory space is checked before affordability, so a full inventory shows
					// the error popup even for a part the player can afford.
					if (!can_buy_parts())
					{
						yield return m_screen.DoAction("AnimateOff");

						// The screen is animated off around the popup and back on afterwards.
						var department = cp.GetDepartment(league, player_bay_idx, m_car_part_type);
						string msg = string.Format("Your {0} inventory is full. You must sell some before you can purchase a new one", department.name);
						var parts_popup = new MachPopupHandler(HandlerAction.HA_ERROR, "Too Many Parts", msg, "Okay");
						yield return MachUIWindowManager.DoScreen(parts_popup);

						yield return m_screen.DoAction("AnimateOn");
						continue;
					}

					if (can_afford_selected_part())
					{
						CarPartCatalogPacket car_part_catalog_packet = m_screen.GetValue<CarPartCatalogPacket>("GetSelectedPayload");

						yield return m_screen.DoAction("AnimateOff");

						string message = string.Format("Are you sure you want to purchase <style=\"Accent\">{0}</style> for {1}?",
														car_part_catalog_packet.carPart.name, DORNEMEX.Utility.StringUtil.MakeCashString(car_part_catalog_packet.cost));

						var confirm_popup = new MachPopupHandler(HandlerAction.HA_ACCEPT, "Ready to Purchase?", message, "Purchase and Equip", "Purchase", "Cancel");
						yield return MachUIWindowManager.DoScreen(confirm_popup);

						if (!confirm_popup.GetReturnValue().Canceled())
						{                                
							cp.PurchaseCarPart(league, player_bay_idx, car_part_catalog_packet.carPart.id);

							// Only Purchase and Equip (the first option) also installs the part;
							// plain purchase leaves it uninstalled.
							if (confirm_popup.retval.option == OptionChosen.OPTION1)
							{ 
								cp.InstallCarPart(league, player_bay_idx, m_car_part_type, car_part_catalog_packet.carPart.id);
							}

							// The screen already played AnimateOff before the popup, so its exit
							// transition is skipped.
							m_screen.SetSkipTransitionOff(true);
							SetReturnValue(new Career_PartCatalogReturn(HandlerAction.HA_ACCEPT));
							should_exit = true;
						}
						else
						{
							yield return m_screen.DoAction("AnimateOn");
						}
					}
					else
					{
						// An unaffordable part, or an empty tile with cost 0, only plays a bonk
						// sound.
						AudioSystem.DORNEMEXAudio.PlayUISound(AudioSystem.UISound.Bonk);
					}
				}
				else if (m_input_state.CANCEL_BTN)
				{
					SetReturnValue(new Career_PartCatalogReturn(HandlerAction.HA_BACK));
					should_exit = true;
				}
				else if (m_input_state.UP)
				{
					m_screen.DoImmediateAction("SelectUp");
					// Accept is re-evaluated after every move, because the new tile may cost more
					// or be empty.
					m_screen.DoImmediateAction("AllowAcceptButton", can_afford_selected_part());
				}
				else if (m_input_state.DOWN)
				{
					m_screen.DoImmediateAction("SelectDown");
					m_screen.DoImmediateAction("AllowAcceptButton", can_afford_selected_part());
				}
				else if (m_input_state.LEFT)
				{
					m_screen.DoImmediateAction("SelectLeft");
					m_screen.DoImmediateAction("AllowAcceptButton", can_afford_selected_part());
				}
				else if (m_input_state.RIGHT)
				{
					m_screen.DoImmediateAction("SelectRight");
					m_screen.DoImmediateAction("AllowAcceptButton", can_afford_selected_part());
				}
				else if (m_input_state.RIGHT_BUMPER)
				{
					// Moving to the next rank slides the old grid out left and the new one in from
					// the right. Rank 3 wraps to 1.
					yield return m_screen.DoAction("UnpresentGridLeft");

					m_current_rank++;
					if (m_current_rank > 3)
					{
						m_current_rank = 1;
					}
					update_menu(m_current_rank);

					yield return m_screen.DoAction("PresentGridRight");
				}
				else if (m_input_state.LEFT_BUMPER)
				{
					// Moving to the previous rank slides the other way. Rank 1 wraps to 3.
					yield return m_screen.DoAction("UnpresentGridRight");

					m_current_rank--;
					if (m_current_rank < 1)
					{
						m_current_rank = 3;
					}
					update_menu(m_current_rank);

					yield return m_screen.DoAction("PresentGridLeft");
				}

				if (!did_yield)
				{
					// Each pass ends on a one-frame yield, so input is read again next frame.
					yield return null;
				}
			}
		}

		public override Career_PartCatalogReturn GetExitValue()
		{
			return new Career_PartCatalogReturn(HandlerAction.HA_EXIT);
		}

		protected override string get_tab_name()
		{
			return "Garage";
		}
        
		void update_menu(int rank)
		{
			var car_part_packets = new List<CarPartCatalogPacket>();

			for (int i=0; i<m_purchasable_car_parts.Length; ++i)
			{
				// Only parts of the requested rank go into this page.
				if (m_purchasable_car_parts[i].carPart.rank == rank)
				{
					CarPartCatalogPacket packet = new CarPartCatalogPacket();
					packet.carPart = m_purchasable_car_parts[i].carPart;
					packet.cost = m_purchasable_car_parts[i].purchaseCost;
					packet.partDiscount = m_purchasable_car_parts[i].discountPercentage;
					packet.savingsAmount = m_purchasable_car_parts[i].savingsAmount;
					car_part_packets.Add(packet);
				}
			}

			// Ordered by highest performance first, and ties by name in reverse order. For
			// example, 80 comes before 60, and at equal performance "Bravo" comes before "Alpha".
			car_part_packets.Sort(sort_by_performance_descending);

			// Each of the rank's catalogue parts has a tile; the tiles of parts owned are left
			// empty (a packet without a part).
			int tile_count = System.Array.FindAll(DORNEMEX.Game.TeamDataLibrary.GetCarPartInfos(), p => p.partType == m_car_part_type && p.rank == rank).Length;
			// For example, 4 catalogue parts with 3 still purchasable add one empty packet. More
			// purchasable parts than tiles add none.
			while (car_part_packets.Count < tile_count)
			{
				car_part_packets.Add(new CarPartCatalogPacket());
			}

			m_screen.DoImmediateAction("InitializeCatalog", car_part_packets);
			m_screen.DoImmediateAction("SetTitleRank", rank);
		}
        
		bool can_buy_parts()
		{
			ICareerProgress cp = get_career_progress();
			LeagueType league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
			int player_bay_idx = cp.GetPlayerBayIndex(league);
			var car_parts = cp.GetCarPartsByType(league, player_bay_idx, m_car_part_type);

			// With a maximum of 5 and 5 owned parts of this type, buying is refused.
			return car_parts.Length < cp.GetMaxPartCount();
		}

		bool can_afford_selected_part()
		{
			var cp = get_career_progress();

			int player_money = cp.GetCareerPlayerState().GetMoney();

			CarPartCatalogPacket car_part_packet = m_screen.GetValue<CarPartCatalogPacket>("GetSelectedPayload");

			// A cost of 0 never counts as affordable, which rules out empty tiles. For example,
			// 300 money buys a 300 part but not a 301 one.
			return player_money >= car_part_packet.cost && car_part_packet.cost > 0;
		}

		ICareerProgress get_career_progress()
		{
			var game_state = GSProxy.gameState.GetCareerProgress();
			return game_state;
		}

		int sort_by_performance_descending(CarPartCatalogPacket a, CarPartCatalogPacket b)
		{
			if (a.carPart.performanceSkillMax != b.carPart.performanceSkillMax)
			{
				return sort_by_performance(a, b);
			}

			return sort_by_name(a, b);
		}
		
		int sort_by_performance(CarPartCatalogPacket a, CarPartCatalogPacket b)
		{
			// Positive when b performs better, which puts b first. For example, a=60 and b=80
			// gives 20, so the order is descending.
			return b.carPart.performanceSkillMax - a.carPart.performanceSkillMax;
		}

		int sort_by_name(CarPartCatalogPacket a, CarPartCatalogPacket b)
		{
			// Comparing b to a reverses the string order, giving descending names.
			return b.carPart.name.CompareTo(a.carPart.name);
		}
    }
}
