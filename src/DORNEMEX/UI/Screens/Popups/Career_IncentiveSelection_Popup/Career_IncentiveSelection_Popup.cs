/*
 * Shows the incentive-selection popup. Its handler drives it only through the named messages
 * registered in mach_init. SetSubtitle writes the track-count subtitle and hands the track names
 * to the horizontal list controller. InitializeDisplay fills the team logo and standings texts and
 * builds exactly three cards from the offer's easy, medium and hard incentives. SelectLeft and
 * SelectRight move the list, OnInteract runs the list's interaction, and GetSelectedPayload
 * returns the IncentiveId attached to the current card. On transition on, the base screen animates
 * first and the list controller animates after it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DORNEMEX.UI;
using DORNEMEX.UI.Screens;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Elements;
using DORNEMEX.Utility;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using TMPro;
using System.Collections;

namespace DORNEMEX.UI.Screens.Popups.Career_IncentiveSelection_Popup
{
    public class Career_IncentiveSelection_Popup : AMachScreen
    {
        [SerializeField]
		Image m_team_logo = null;
        [SerializeField]
        TextMeshProUGUI m_subtitle = null;
        [SerializeField]
        IncentiveContractSelectionHorizontalListController m_list_controller = null;
        [SerializeField]
        GameObject[] m_visual_elements = null;
        [SerializeField]
        TextMeshProUGUI m_current_place = null;
        [SerializeField]
        TextMeshProUGUI m_higher_place_requirement = null;
        [SerializeField]
        GameObject m_better_display = null;

        void select_left()
        {
            m_list_controller.SelectLeft();
        }

        void select_right()
        {
            m_list_controller.SelectRight();
        }


        IEnumerator on_interact()
        {
            yield return m_list_controller.Interact();
		}
        
        void set_subtitle(List<string> tracks)
        {
            // The subtitle starts with MachStyleSupplier.titlebarAltTextColor and embeds a
            // TextMeshPro style tag. For three tracks it reads "...for the next 3 race" plus the
            // suffix for 3. The same list then goes to the list controller.
            m_subtitle.text = MachStyleSupplier.titlebarAltTextColor + "Select which <style=\"Accent\">Sponsor Goal</style> contract you'd like for the next " + tracks.Count + " race" + StringUtil.PluralSuffix(tracks.Count) + ":";
            m_list_controller.SetTracks(tracks);
        }

        IncentiveId get_selected_payload()
        {
            return m_list_controller.GetSelectedPayload<IncentiveId>();
        }
        
        void init_display(IncentiveOfferDisplay incentive_offer)
        {
            m_team_logo.sprite = incentive_offer.teamLogo;
            // Standings positions are zero-based, so position 0 is shown as the ordinal of 1.
            m_current_place.text = StringUtil.MakeOrdinalString(incentive_offer.currentStandingsPos + 1);
            // When no payout upgrade is possible, the whole "better" display is hidden and the
            // requirement text is left unchanged.
            if (incentive_offer.canUpgradePayout)
            {
                m_higher_place_requirement.text = StringUtil.MakeOrdinalString(incentive_offer.nextUpgradeStandingsPos + 1);
            }
            else
            {
                m_better_display.SetActive(false);
            }
            init_buttons(incentive_offer);
        }

        protected override void mach_init()
        {
            // Immediate actions run synchronously. OnInteract is registered as a coroutine action,
            // and GetSelectedPayload as a request that returns a value.
            m_msg_handler_registry.RegisterImmediateAction("SelectLeft", select_left);
            m_msg_handler_registry.RegisterImmediateAction("SelectRight", select_right);
            m_msg_handler_registry.RegisterImmediateAction<IncentiveOfferDisplay>("InitializeDisplay", init_display);
            m_msg_handler_registry.RegisterImmediateAction<List<string>>("SetSubtitle", set_subtitle);
            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);
            m_msg_handler_registry.RegisterRequest<IncentiveId>("GetSelectedPayload", get_selected_payload);
        }
        
        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();

            yield return m_list_controller.TransitionOn();
        }
        
        void init_buttons(IncentiveOfferDisplay incentive_offer)
        {
            List<MachIncentiveListDataElement> tiles = new List<MachIncentiveListDataElement>();

            // The index goes 0, 1 and 2. The final call does not increment it.
            // make_incentive_card_data maps these positions to the EASY, NORMAL and CHALLENGING
            // labels.
            int index = 0;
            tiles.Add(make_incentive_card_data(incentive_offer.easyIncentive, index++));
            tiles.Add(make_incentive_card_data(incentive_offer.mediumIncentive, index++));
            tiles.Add(make_incentive_card_data(incentive_offer.hardIncentive, index));
            
            // The list controller gets the three tiles, the shared visual elements, the id of the
            // first (easy) tile and this screen's animation system.
            m_list_controller.Initialize(tiles, m_visual_elements, tiles[0].GetId(), m_anim_system);
        }
        
        MachIncentiveListDataElement make_incentive_card_data(IncentiveDisplay ind, int pos)
        {
            string top_text = null;
            // A position outside 0 to 2 leaves top_text null.
            if(pos == 0){
                top_text = "EASY";
            }
            else if(pos == 1){
                top_text = "NORMAL";
            }
            else if (pos == 2){
                top_text = "CHALLENGING";
            }
            // Only the first goal is shown, so goals must hold at least one entry or the [0] index
            // throws. The title and race text both repeat numberOfRaces: with 5 races they read "5
            // Race Incentive Contract" and "5 Races".
            return make_incentive_card_data_helper(
                title:ind.numberOfRaces + " Race Incentive Contract",
                top_title: top_text,
                payout_text: StringUtil.MakeCashString(ind.payout),
                race_text: ind.numberOfRaces + " Races",
                goal_1_text: ind.goals[0].goalDescription,
                race_task: ind.numberOfRaces,
                race_completed: ind.numberOfRacesCompleted,
                goal_1_tasks: ind.goals[0].numberOfRaces,
                goal_1_completed: ind.goals[0].successes,
                payload: ind.id);
        }

        MachIncentiveListDataElement make_incentive_card_data_helper(string title,
                                                                     string top_title,
                                                                     string payout_text,
                                                                     string race_text,
																     string goal_1_text,
                                                                     int race_task,
                                                                     int race_completed,
                                                                     int goal_1_tasks,
                                                                     int goal_1_completed,
                                                                     IncentiveId payload)
        {
			MachIncentiveListDataElement element = new MachIncentiveListDataElement(title,
                                                                                    top_title,
                                                                                    payout_text,
                                                                                    race_text,
                                                                                    goal_1_text,
                                                                                    race_task,
                                                                                    race_completed,
                                                                                    goal_1_tasks,
                                                                                    goal_1_completed);
			// The IncentiveId rides along as the element's payload. This is what
			// get_selected_payload later reads back through GetSelectedPayload<IncentiveId>.
			element.SetPayload(payload);

			return element;
        }
    }
};
