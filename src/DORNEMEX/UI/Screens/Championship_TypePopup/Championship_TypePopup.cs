/*
 * Shows the seasons of one league as a vertical popup menu, next to a track list for the
 * highlighted season. init_seasons runs on "SetSeasonCards". It walks the championship season list
 * and keeps only seasons of the requested league, creating no more button instances than the list
 * can show at once. It makes one data element per kept season, carrying its SeasonId. It sets the
 * series logo from the first match and preselects the requested season, or the first one if that
 * season is absent. Moving up or down refreshes the track list from the newly selected season's
 * events. "GetSelectedPayload" returns the highlighted SeasonId, so every selection message needs
 * init_seasons to have run first.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;

using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Screens.Championship_TypePopup
{
    [MachScreenInfo()]
    public class Championship_TypePopup : AMachScreen
    {
        [SerializeField]
        [Mach(name = "Racing_SeriesVertList_AMachVertListController_N19.amachcontroller_properties.json")]
        private PopupVerticalMenuController_N19 m_season_list;

        [SerializeField]
        [Mach(name = "Racing_SeriesVertList_PopupMenuButton.amachscreenelement_properties.json")]
        private PopupMenuButton m_button_prefab;

        [SerializeField]
        [Mach(name = "Racing_BackgroundElements/Overlay/mpo_vertical_selector_list_button_attach_points/button_attach_point_0")]
        private Transform m_button_attach_point;

        [SerializeField]
        private Image m_series_logo;

        #region private methods
        private void select_up()
        {
            m_season_list.SelectUp();
            update_tracks_included();
        }

        private void select_down()
        {
            m_season_list.SelectDown();
            update_tracks_included();
        }

        private IEnumerator on_interact()
        {
            yield return m_season_list.Interact();
        }
        #endregion

        #region Logo setup

        /// <summary>
        /// Parents a new button to the first attach point, then resets its local position to zero
        /// and its local scale to one, so it sits exactly on that point.
        /// </summary>
        private PopupMenuButton instantiate_vertical_button()
        {
            PopupMenuButton button = Object.Instantiate<PopupMenuButton>(m_button_prefab);
            button.transform.SetParent(m_button_attach_point);
            button.transform.localPosition = Vector3.zero;
            button.transform.localScale = Vector3.one;

            return button;
        }

        private PopupMenuDataElement_N19 make_data_element(ISeasonInfo si)
        {
            // The season name is the label, and the SeasonId payload is what get_selected_payload
            // later reads back.
            PopupMenuDataElement_N19 data_element = new PopupMenuDataElement_N19(si.seasonName);

            data_element.SetPayload(si.id);

            return data_element;
        }

        private IEnumerator init_seasons(Championship_TypeInit season_series_selected)
        {
            List<PopupMenuDataElement_N19> data_list = new List<PopupMenuDataElement_N19>();
            ISeasonList season_list = GSProxy.gameState.GetGameDataProvider().championshipSeasonList;
            List<PopupMenuButton> instantiated_buttons = new List<PopupMenuButton>();
            bool set_series_logo = false;
            // Stays -1 when the starting season does not belong to the selected league.
            int selected_series_index = -1;
            // Counts only matching seasons, so it lines up with positions in data_list.
            int index = 0;
            foreach (ISeasonInfo season_info in season_list)
            {
                if (season_info.leagueType == season_series_selected.league_selection)
                {
                    // Buttons are reused as the list scrolls. For example, with a visible size of
                    // 5 and 8 matching seasons, this creates 5 buttons and 8 data elements.
                    if (instantiated_buttons.Count < m_season_list.GetVisibleListSize())
                    {
                        instantiated_buttons.Add(instantiate_vertical_button());
                    }
                    data_list.Add(make_data_element(season_info));
                    if(season_info.id == season_series_selected.season_selection)
                    {
                        selected_series_index = index;
                    }

                    // Every kept season shares the same league, so the logo only needs setting
                    // once, from the first match.
                    if(set_series_logo == false)
                    {
                        set_series_logo = true;
                        ILeagueInfo league_info = Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(season_info.leagueType);
                        m_series_logo.sprite = league_info.logo;
                    }

                    index++;
                }
            }
            // Falls back to the first entry. This requires the league to have at least one season
            // in the list.
            string data_id = selected_series_index == - 1 ? data_list[0].GetId() : data_list[selected_series_index].GetId();

            m_season_list.Initialize(data_list, instantiated_buttons, data_id, m_anim_system);
            // Must come after Initialize, because the track list reads the list's current
            // selection.
            update_tracks_included();

            yield break;
        }

        private SeasonId get_selected_payload()
        {
            return m_season_list.GetSelectedPayload<SeasonId>();
        }
        #endregion

        #region Track Display

        [SerializeField]
        [Mach(name = "Racing_TrackDisplay_TrackPlaceListItem.amachscreenelement_properties.json")]
        private TrackPlaceListItem[] m_track_list_items;

        /// <summary>
        /// Fills the track rows in order, each with a 1-based place number and the track name of
        /// that event. Rows past the event count get empty text. For example, 6 rows and 4 events
        /// fill rows 1 to 4 and blank rows 5 and 6.
        /// </summary>
        private void update_tracks_included()
        {
            SeasonId id = get_selected_payload();
            ISeasonInfo season_info = global::DORNEMEX.Utility.SeasonProgressUtil.GetSeasonInfoBeforeSeasonProgressCreation(id);

            for (int i=0; i < m_track_list_items.Length; ++i)
            {
                if(i < season_info.seasonEventList.Count)
                {
                    m_track_list_items[i].place_text.text = (i + 1).ToString();
                    m_track_list_items[i].place_text.color = MachStyleSupplier.trackListNumberColor;
                    m_track_list_items[i].track_text.text = season_info.seasonEventList[i].eventInfo.track.trackName;
                    m_track_list_items[i].track_text.color = MachStyleSupplier.trackListTrackColor;
                }
				else
				{
                    m_track_list_items[i].place_text.text = string.Empty;
                    m_track_list_items[i].place_text.color = MachStyleSupplier.trackListNumberColor;
                    m_track_list_items[i].track_text.text = string.Empty;
				}
            }
        }

        #endregion

        protected override void mach_init()
        {
            // These message names must match the strings used by Championship_TypePopupHandler.
            m_msg_handler_registry.RegisterAction<Championship_TypeInit>("SetSeasonCards", init_seasons);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);
            m_msg_handler_registry.RegisterRequest<SeasonId>("GetSelectedPayload", get_selected_payload);
        }
    }
}
