using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.GameState;
using DORNEMEX.Types;

namespace DORNEMEX.UI.Screens.Championship_MachChampionshipSelection
{
    /// <summary>
    /// The championship save slots of the current league, one card each: the season it holds (a
    /// new slot shows its default season), where the player stands and how many races are run.
    /// A card's payload is its slot index. The league's name and logo head the list.
    /// </summary>
    [MachScreenInfo()]
    public class Championship_MachChampionshipSelection : AMachScreen
    {
        [SerializeField]
        private MachChampionshipHorizontalListController m_championship_list;

        [SerializeField]
        private GameObject[] m_visual_els;

        [SerializeField]
        private Image m_series_logo;

        [SerializeField]
        private TextMeshProUGUI m_series_name;

        private void select_left()
        {
            m_championship_list.SelectLeft();
        }

        private void select_right()
        {
            m_championship_list.SelectRight();
        }

        private IEnumerator on_interact()
        {
            yield return m_championship_list.Interact();
        }

        private int get_selected_payload()
        {
            return m_championship_list.GetSelectedPayload<int>();
        }

        private static string make_slot_id(int slot_idx)
        {
            return "ChampionshipSlot" + slot_idx;
        }

        /// <summary>
        /// A slot with a championship shows its place (1 for the leader) and the races run; an
        /// empty slot shows neither.
        /// </summary>
        private MachChampionshipListDataElement make_slot_element(int slot_idx, Sprite logo)
        {
            IChampionship champ = GSProxy.gameState.GetChampionship();
            ChampionshipPeekStats stats = champ.PeekAtChampionshipStats(slot_idx);
            bool has_data = champ.SaveContainsDataForChampionship(slot_idx);

            string title = !has_data ? "New Championship" : (stats.isSeasonFinished ? "Season Complete" : "In Progress");
            MachChampionshipListDataElement element = new MachChampionshipListDataElement(title, stats.seasonInfo.seasonName, has_data,
                has_data ? stats.currentPlace + 1 : 0, has_data ? stats.currentEvent : 0, stats.eventCount, logo, make_slot_id(slot_idx));
            element.SetPayload(slot_idx);
            return element;
        }

        /// <summary>
        /// Builds the cards anew (after a league change or a deleted slot) and selects the given
        /// slot, or the first when it is not there.
        /// </summary>
        private void set_championship_cards(int selected_slot_idx)
        {
            ILeagueInfo league_info = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo();
            m_series_logo.sprite = league_info.logo;
            m_series_name.text = league_info.fullName;

            List<MachChampionshipListDataElement> data_list = new List<MachChampionshipListDataElement>();
            int slot_count = GSProxy.gameState.GetGameDataProvider().championshipDefaultSeasonSlotList.Count;
            for (int i = 0; i < slot_count; ++i)
            {
                data_list.Add(make_slot_element(i, league_info.logo));
            }

            m_championship_list.Initialize(data_list, m_visual_els, make_slot_id(selected_slot_idx), m_anim_system);
        }

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<int>("SetChampionshipCards", set_championship_cards);
            m_msg_handler_registry.RegisterImmediateAction("SelectLeft", select_left);
            m_msg_handler_registry.RegisterImmediateAction("SelectRight", select_right);
            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);
            m_msg_handler_registry.RegisterRequest<int>("GetSelectedPayload", get_selected_payload);
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();
            yield return m_championship_list.TransitionOn();
        }

        protected override IEnumerator mach_transition_off()
        {
            yield return m_championship_list.TransitionOff();
            yield return base.mach_transition_off();
        }
    }
}
