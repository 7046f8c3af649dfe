/*
 * Builds the horizontal pack picker and exposes it to its handler through named messages.
 * mach_init registers SelectLeft, SelectRight, OnInteract and GetSelectedPayload, and then fills
 * the list. It adds one card per ScenarioWarehouse pack, plus a store card at the end when the
 * platform has a marketplace. The handler moves the selection with these messages and reads the
 * payload to decide what the accept means. The transitions nest the list's animation inside the
 * screen's own: on the way in the base runs first, and on the way out the list runs first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Screens.Challenge_MachSourceSelection
{
    /// <summary>
    /// Horizontal picker of the challenge packs, each card with its completed and total
    /// challenges, and a last card for the store where the platform has one. A pack card's payload
    /// is the pack's index in the ScenarioWarehouse; the store card's is STORE_PAYLOAD.
    /// </summary>
    [MachScreenInfo()]
    public class Challenge_MachSourceSelection : AMachScreen
    {
        /// <summary>
        /// Pack payloads are warehouse indices counted from 0, so -1 cannot match any pack card.
        /// </summary>
        public const int STORE_PAYLOAD = -1;

        /// <summary>
        /// All selection, interaction and transition calls go through this list.
        /// </summary>
        [SerializeField]
        private MachChallengeSourceSelectionHorizontalListController m_source_list;

        /// <summary>
        /// Handed to the list's Initialize together with the data.
        /// </summary>
        [SerializeField]
        private GameObject[] m_visual_els;

        private void select_left()
        {
            m_source_list.SelectLeft();
        }

        private void select_right()
        {
            m_source_list.SelectRight();
        }

        private IEnumerator on_interact()
        {
            yield return m_source_list.Interact();
        }

        private int get_selected_payload()
        {
            // For a pack card this is its warehouse index; for the store card it is STORE_PAYLOAD.
            return m_source_list.GetSelectedPayload<int>();
        }

        private ChallengeSourceDataElement make_pack_element(IScenarioPack pack, int pack_idx)
        {
            IScenarioManager sm = GSProxy.gameState.GetScenarioManager();
            // The flag is true for DLC packs. Completed counts come from the scenario manager by
            // pack id, and totals come from the pack itself.
            ChallengeSourceDataElement element = new ChallengeSourceDataElement(pack.packName, pack.packIcon,
                pack.scenarioSet == ScenarioSet.DLC, sm.GetCompletedScenarioCount(pack.id), pack.GetNumberOfScenarios());
            element.SetPayload(pack_idx);
            return element;
        }

        private ChallengeSourceDataElement make_store_element()
        {
            // The store card has no icon, passes true where a pack passes its DLC flag, and shows
            // 0 of 0.
            ChallengeSourceDataElement element = new ChallengeSourceDataElement("Get More Challenges", null, true, 0, 0);
            element.SetPayload(STORE_PAYLOAD);
            return element;
        }

        /// <summary>
        /// The pack the scenario manager has current (the one last played) is selected first, else
        /// the first pack.
        /// </summary>
        private void init_sources()
        {
            List<ChallengeSourceDataElement> data_list = new List<ChallengeSourceDataElement>();
            IScenarioPack current_pack = GSProxy.gameState.GetScenarioManager().GetCurrentPack();
            // If no pack matches the current one, this stays null when it is passed to Initialize.
            string starting_id = null;

            for (int i = 0; i < ScenarioWarehouse.GetNumScenarioPacks(); ++i)
            {
                IScenarioPack pack = ScenarioWarehouse.GetScenarioPack(i);
                ChallengeSourceDataElement element = make_pack_element(pack, i);
                // Both sides are IScenarioPack, so this compares references: it matches only the
                // same pack object the warehouse returns.
                if (pack == current_pack)
                {
                    // The starting card is identified by the element's id rather than by its
                    // index.
                    starting_id = element.GetId();
                }
                data_list.Add(element);
            }

            // This is appended after the loop, so when the store card is present it is always
            // last.
            if (CommonPlatformUtils.PlatformHasMarketplace())
            {
                data_list.Add(make_store_element());
            }

            m_source_list.Initialize(data_list, m_visual_els, starting_id, m_anim_system);
        }

        protected override void mach_init()
        {
            // The messages are registered before init_sources, so they exist before the handler's
            // loop can send them.
            m_msg_handler_registry.RegisterImmediateAction("SelectLeft", select_left);
            m_msg_handler_registry.RegisterImmediateAction("SelectRight", select_right);
            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);
            m_msg_handler_registry.RegisterRequest<int>("GetSelectedPayload", get_selected_payload);

            init_sources();
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();
            // The screen's own transition finishes before the list animates in.
            yield return m_source_list.TransitionOn();
        }

        protected override IEnumerator mach_transition_off()
        {
            // This mirrors the transition on: the list leaves first, then the screen.
            yield return m_source_list.TransitionOff();
            yield return base.mach_transition_off();
        }
    }
}
