/*
 * Builds a horizontal list of championship series cards, one per valid league, and lets its
 * handler drive the list through named messages registered in mach_init. "SetSeasonCards" fills
 * and initializes the list. "SelectLeft" and "SelectRight" move the selection, "OnInteract" runs
 * the list's interaction, and "GetSelectedPayload" returns the highlighted card's LeagueType. Each
 * card carries its LeagueType as payload and is built from the league's enum name, the same string
 * init_seasons uses to pick the starting card. "SetSeasonCards" has to run first, because the
 * other messages act on the list it initializes.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Screens.Championship_SeriesSelectionPopup
{
    [MachScreenInfo()]
    public class Championship_SeriesSelectionPopup : AMachScreen
    {
		[SerializeField][Mach(name = "SeasonList_AMachHorzListController.amachcontroller_properties.json")]
		private MachChampionshipHorizontalListController m_season_list;

        [SerializeField]
        private GameObject[] m_visual_els;

		#region private methods
		private void select_left()
		{
			m_season_list.SelectLeft();
		}

		private void select_right()
		{
			m_season_list.SelectRight();
		}

        private IEnumerator on_interact()
        {
            yield return m_season_list.Interact();
        }

        /// <summary>
        /// The fourth constructor argument is always true here, and the league's enum name is
        /// passed as the element's string. The payload is then set separately so that
        /// GetSelectedPayload&lt;LeagueType&gt; can read it back.
        /// </summary>
        private MachChampionshipListDataElement make_data_element(string title, string series_name, int place, int race_count, int race_total,
           Sprite logo, LeagueType payload)
        {
            MachChampionshipListDataElement data_element = new MachChampionshipListDataElement(title, series_name, true, place, race_count, race_total, logo, payload.ToString());

            data_element.SetPayload(payload);

            return data_element;
        }

        private MachChampionshipListDataElement make_season_data_element(LeagueType league)
        {
            ILeagueInfo league_info = Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(league);
            // Series cards show only the league's short name and logo, so the title is empty and
            // place and race counts are zero.
            return make_data_element(string.Empty, league_info.shortName, 0, 0, 0, league_info.logo,league);
        }

		private IEnumerator init_seasons(LeagueType selected_league)
		{
            List<MachChampionshipListDataElement> data_list = new List<MachChampionshipListDataElement>();
            ISeasonList season_list = GSProxy.gameState.GetGameDataProvider().championshipSeasonList;

            LeagueManager.ForAllValidLeagues((LeagueType league) =>
            {
                data_list.Add(make_season_data_element(league));
            });

            // LeagueType.MAX means nothing is preselected, so the first card is used. This needs
            // at least one valid league; otherwise there is no first card.
            string data_id = selected_league == LeagueType.MAX ? data_list[0].GetId() : selected_league.ToString();

            m_season_list.Initialize(data_list, m_visual_els, data_id, m_anim_system);
		    // The work is synchronous; the coroutine form is only there to fit RegisterAction.
		    yield break;
        }

        private LeagueType get_selected_payload()
        {
            return m_season_list.GetSelectedPayload<LeagueType>();
        }

		#endregion

		protected override void mach_init()
		{
			// Names registered here must match the strings the handler sends through DoAction,
			// DoImmediateAction and GetValue.
			m_msg_handler_registry.RegisterAction<LeagueType>("SetSeasonCards", init_seasons);
			m_msg_handler_registry.RegisterImmediateAction("SelectLeft", select_left);
			m_msg_handler_registry.RegisterImmediateAction("SelectRight", select_right);
            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);
            m_msg_handler_registry.RegisterRequest<LeagueType>("GetSelectedPayload", get_selected_payload);
		}
    }
}
