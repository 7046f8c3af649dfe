using System.Collections;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Championship_SeriesSelectionPopup;
using DORNEMEX.UI.Screens.Championship_TypePopup;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.Utility.MemCard;

namespace DORNEMEX.UI.Screens.Championship_MachChampionshipSelection
{
    /// <summary>
    /// The slot picked and what to do with it: CONTINUE the championship in the slot, CREATE a new
    /// one there for selectedSeasonId, or EXIT championship mode (then selection and
    /// selectedSeasonId are unset).
    /// </summary>
    public class Championship_MachChampionshipSelectionReturn : HandlerReturn
    {
        public enum NEXT_SCREEN
        {
            EXIT,
            CONTINUE,
            CREATE
        }

        public NEXT_SCREEN nextScreen;
        public int selection = -1;
        public SeasonId selectedSeasonId;

        public Championship_MachChampionshipSelectionReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }

    /// <summary>
    /// Championship selection over the current league's slots. Left and right pick a slot. Accept
    /// continues a championship in progress; on an empty slot or a finished season it opens the
    /// season picker (the type popup) and creates the picked season there. Alt 1 opens the series
    /// popup and shows the slots of the league picked; alt 2 deletes the selected slot's
    /// championship once confirmed. Cancel leaves championship mode.
    /// </summary>
    [MachHandlerInfo]
    public class Championship_MachChampionshipSelectionHandler : AMachScreenHandler<Championship_MachChampionshipSelectionReturn>
    {
        /// <summary>
        /// The season picked last in this visit (null at first): the season picker starts on it.
        /// </summary>
        private SeasonId m_selected_season_id;

        public Championship_MachChampionshipSelectionHandler(SeasonId selected_season_id) :
            base(typeof(Championship_MachChampionshipSelection).ToString(), HandlerAction.HA_PRESENT)
        {
            m_selected_season_id = selected_season_id;
        }

        protected override void mach_init()
        {
            m_screen.DoImmediateAction<int>("SetChampionshipCards", 0);
        }

        private static LeagueType get_current_league()
        {
            return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
        }

        protected override IEnumerator mach_update()
        {
            bool should_exit = false;

            while (!should_exit)
            {
                if (m_input_state.LEFT)
                {
                    m_screen.DoImmediateAction("SelectLeft");
                }
                else if (m_input_state.RIGHT)
                {
                    m_screen.DoImmediateAction("SelectRight");
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    ClearInput();
                    Championship_MachChampionshipSelectionReturn result = new Championship_MachChampionshipSelectionReturn(HandlerAction.HA_BACK);
                    result.nextScreen = Championship_MachChampionshipSelectionReturn.NEXT_SCREEN.EXIT;
                    SetReturnValue(result);
                    should_exit = true;
                }
                else if (m_input_state.ALT1_BTN)
                {
                    ClearInput();
                    yield return pick_series();
                }
                else if (m_input_state.ALT2_BTN)
                {
                    ClearInput();
                    yield return delete_selected_slot();
                }
                else if (m_input_state.ACCEPT_BTN)
                {
                    ClearInput();
                    yield return m_screen.DoAction("OnInteract");

                    SlotPick pick = new SlotPick();
                    yield return pick_slot(pick);
                    if (pick.result != null)
                    {
                        SetReturnValue(pick.result);
                        should_exit = true;
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// What accepting a slot decided; result stays null when the season picker was backed out
        /// of.
        /// </summary>
        private class SlotPick
        {
            public Championship_MachChampionshipSelectionReturn result;
        }

        private IEnumerator pick_slot(SlotPick pick)
        {
            int slot_idx = m_screen.GetValue<int>("GetSelectedPayload");
            IChampionship champ = GSProxy.gameState.GetChampionship();
            ChampionshipPeekStats stats = champ.PeekAtChampionshipStats(slot_idx);

            if (champ.SaveContainsDataForChampionship(slot_idx) && !stats.isSeasonFinished)
            {
                pick.result = new Championship_MachChampionshipSelectionReturn(HandlerAction.HA_ACCEPT);
                pick.result.nextScreen = Championship_MachChampionshipSelectionReturn.NEXT_SCREEN.CONTINUE;
                pick.result.selection = slot_idx;
                pick.result.selectedSeasonId = stats.seasonInfo.id;
                yield break;
            }

            SeasonId starting_season = m_selected_season_id != null ? m_selected_season_id : stats.seasonInfo.id;
            Championship_TypePopupHandler popup = new Championship_TypePopupHandler(get_current_league(), starting_season);
            yield return MachUIWindowManager.DoScreen(popup);

            Championship_TypePopupReturn popup_ret = popup.GetReturnValue();
            if (popup_ret.selection == Championship_TypePopupReturn.ReturnValue.SEASON_SELECTED)
            {
                m_selected_season_id = popup_ret.season_selection;
                pick.result = new Championship_MachChampionshipSelectionReturn(HandlerAction.HA_ACCEPT);
                pick.result.nextScreen = Championship_MachChampionshipSelectionReturn.NEXT_SCREEN.CREATE;
                pick.result.selection = slot_idx;
                pick.result.selectedSeasonId = popup_ret.season_selection;
            }
        }

        /// <summary>
        /// A league other than the current one becomes current and its slots are shown.
        /// </summary>
        private IEnumerator pick_series()
        {
            Championship_SeriesSelectionPopupHandler popup = new Championship_SeriesSelectionPopupHandler(get_current_league());
            yield return MachUIWindowManager.DoScreen(popup);

            Championship_SeriesSelectionPopupReturn popup_ret = popup.GetReturnValue();
            if (popup_ret.selection == Championship_SeriesSelectionPopupReturn.ReturnValue.SEASON_SELECTED &&
                popup_ret.league_selection != get_current_league())
            {
                yield return UIUtility.UI_SetCurrentLeague(popup_ret.league_selection);
                m_selected_season_id = null;
                m_screen.DoImmediateAction<int>("SetChampionshipCards", 0);
            }
        }

        /// <summary>
        /// Only a slot holding a championship can be deleted; the save follows at once.
        /// </summary>
        private IEnumerator delete_selected_slot()
        {
            int slot_idx = m_screen.GetValue<int>("GetSelectedPayload");
            IChampionship champ = GSProxy.gameState.GetChampionship();
            if (!champ.SaveContainsDataForChampionship(slot_idx))
            {
                yield break;
            }

            MachPopupHandler popup = new MachPopupHandler(HandlerAction.HA_PRESENT, "Delete Championship",
                "Delete this championship? Its progress will be lost.", "Delete", "Cancel");
            yield return MachUIWindowManager.DoScreen(popup);

            if (popup.GetReturnValue().Accepted())
            {
                champ.DeleteChampionship(slot_idx);
                yield return MemCardSystem.Save();
                m_screen.DoImmediateAction<int>("SetChampionshipCards", slot_idx);
            }
        }

        public override Championship_MachChampionshipSelectionReturn GetExitValue()
        {
            return new Championship_MachChampionshipSelectionReturn(HandlerAction.HA_EXIT);
        }
    }
}
