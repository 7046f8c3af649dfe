using System;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.Utility;
using DORNEMEX.Utility.MemCard;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// Game state of championship mode. The player's driver is chosen for the championship alone:
    /// the choice starts from the saved drivers and does not change them.
    ///
    /// Championships are kept in save slots, numbered per league as the league's default season
    /// slots are; slot calls act on the current league. A slot read from the save holds its
    /// championship as saved data until ActivateChampionship makes it live; its header says where
    /// it stands without that. The current championship is the one the season, standings and
    /// field of this state come from.
    /// </summary>
    public class ChampionshipStateProvider : BaseGameState, IChampionship, IMemCardSavable
    {
        /// <summary>
        /// NOTE: raise by one whenever a saveable class below changes.
        /// </summary>
        private const int MEMCARD_VERSION = 0;

        [Serializable]
        private class SlotHeader
        {
            public SeasonId seasonId;
            public int currentEvent;
            public int eventCount;
            public int currentPlace;
            public bool isSeasonFinished;
        }

        private class Slot
        {
            public LeagueType league;
            public int slotIdx;
            public SlotHeader header;

            /// <summary>
            /// The championship as read from the save; null once it is live.
            /// </summary>
            public object savedChampionship;
            public ChampionshipState live;
        }

        [Serializable]
        private class SlotSaveable
        {
            public LeagueType league;
            public int slotIdx;
            public SlotHeader header;
            public object championship;
        }

        [Serializable]
        private class ChampionshipSaveable
        {
            public List<SlotSaveable> slots;
        }

        [Serializable]
        private class ChampionshipSettingsSaveable
        {
            public object trackSettings;
        }

        private DriverSelectionInitializedFromSaveData m_selected_drivers;
        private List<Slot> m_slots = new List<Slot>();
        private Slot m_current;
        private TrackSettings m_track_settings = new TrackSettings();
        private IStageResultHandler m_stage_result_handler = new SimpleStageResultHandler();
        private BasicSpeedRatingRetriever m_speed_rating_retriever = new BasicSpeedRatingRetriever();

        public ChampionshipStateProvider()
        {
            m_selected_drivers = new DriverSelectionInitializedFromSaveData();

            MemCardSystem.RegisterSavable("ChampionshipState", MEMCARD_VERSION, 0, this);
        }

        /// <summary>
        /// The sessions before each race follow the player's championship setting.
        /// </summary>
        public override GameStatePolicy GetGameStatePolicy()
        {
            GameStatePolicy policy = base.GetGameStatePolicy();
            policy.pqrSetting = GSProxy.playerState.GetSettingsData().championshipPracticeQualify;
            return policy;
        }

        public override ISelectedDrivers GetSelectedDrivers()
        {
            return m_selected_drivers;
        }

        public override TrackSettings.Data GetTrackSettingsData()
        {
            return m_track_settings.Get();
        }

        public override IStageResultHandler GetStageResultHandler()
        {
            return m_stage_result_handler;
        }

        public override ISpeedRatingRetriever GetSpeedRatingRetriever()
        {
            return m_speed_rating_retriever;
        }

        public override IChampionship GetChampionship()
        {
            return this;
        }

        /// <summary>
        /// The current championship's season; null when there is none.
        /// </summary>
        public override ISeasonProgress GetSeasonProgress()
        {
            return m_current != null ? m_current.live.GetSeasonProgress() : null;
        }

        public override ISeasonProgressViewModel GetSeasonProgressViewModel()
        {
            return m_current != null ? m_current.live.GetSeasonProgressViewModel() : null;
        }

        public override ISeasonProgressPlayerViewModel GetSeasonProgressPlayerViewModel()
        {
            return m_current != null ? m_current.live.GetSeasonProgressPlayerViewModel() : null;
        }

        /// <summary>
        /// Race results go straight into the current championship's season.
        /// </summary>
        public override IStandingsResultsHandler GetStandingsResultsHandler()
        {
            return m_current != null ? m_current.live.GetSeasonProgress() : null;
        }

        /// <summary>
        /// The field is the championship season's entrants.
        /// </summary>
        public override List<CarEntry> MakeCarList()
        {
            return GetSeasonProgress().MakeParticipantList();
        }

        public override string GetAnalyticsName()
        {
            return "championship";
        }

        public override void OnLeagueChanged()
        {
            m_selected_drivers.OnLeagueChanged();
        }

        private static LeagueType get_current_league()
        {
            return LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
        }

        private Slot find_slot(int season_slot_idx)
        {
            LeagueType league = get_current_league();
            return m_slots.Find((Slot s) => { return s.league == league && s.slotIdx == season_slot_idx; });
        }

        private static SlotHeader make_header(ChampionshipState state)
        {
            ChampionshipPeekStats stats = state.MakePeekStats();
            return new SlotHeader
            {
                seasonId = stats.seasonInfo.id,
                currentEvent = stats.currentEvent,
                eventCount = stats.eventCount,
                currentPlace = stats.currentPlace,
                isSeasonFinished = stats.isSeasonFinished
            };
        }

        /// <summary>
        /// Makes the slot's saved championship live; false when the saved data cannot be used.
        /// </summary>
        private bool activate(Slot slot)
        {
            ChampionshipState state = ChampionshipState.FromSaveData(slot.savedChampionship);
            if (state == null)
            {
                return false;
            }

            slot.live = state;
            slot.savedChampionship = null;
            return true;
        }

        #region IChampionship
        /// <summary>
        /// Back at championship selection: no championship is current, and the live slots'
        /// headers are brought up to date.
        /// </summary>
        public void NotifyEnteringChampionshipMode()
        {
            ClearCurrentChampionship();
            for (int i = 0; i < m_slots.Count; ++i)
            {
                if (m_slots[i].live != null)
                {
                    m_slots[i].header = make_header(m_slots[i].live);
                }
            }
        }

        public bool SaveContainsDataForChampionship(int season_slot_idx)
        {
            return find_slot(season_slot_idx) != null;
        }

        public bool ChampionshipNeedsActivation(int season_slot_idx)
        {
            Slot slot = find_slot(season_slot_idx);
            return slot != null && slot.live == null;
        }

        /// <summary>
        /// Its last value is whether the championship could be made live.
        /// </summary>
        public IEnumerator ActivateChampionship(int season_slot_idx)
        {
            Slot slot = find_slot(season_slot_idx);
            bool ok = slot != null && (slot.live != null || activate(slot));
            yield return ok;
        }

        /// <summary>
        /// From the slot's header, so the championship need not be live. An empty slot shows its
        /// default season not yet started, with currentPlace -1.
        /// </summary>
        public ChampionshipPeekStats PeekAtChampionshipStats(int season_slot_idx)
        {
            Slot slot = find_slot(season_slot_idx);
            ChampionshipPeekStats stats = new ChampionshipPeekStats();
            if (slot == null)
            {
                List<ISeasonInfo> defaults = GetGameDataProvider().championshipDefaultSeasonSlotList;
                stats.seasonInfo = season_slot_idx >= 0 && season_slot_idx < defaults.Count ? defaults[season_slot_idx] : null;
                stats.eventCount = stats.seasonInfo != null ? stats.seasonInfo.seasonEventList.Count : 0;
                stats.currentPlace = -1;
                return stats;
            }

            if (slot.live != null)
            {
                return slot.live.MakePeekStats();
            }

            stats.seasonInfo = SeasonProgressUtil.GetSeasonInfoBeforeSeasonProgressCreation(slot.header.seasonId);
            stats.currentEvent = slot.header.currentEvent;
            stats.eventCount = slot.header.eventCount;
            stats.currentPlace = slot.header.currentPlace;
            stats.isSeasonFinished = slot.header.isSeasonFinished;
            return stats;
        }

        /// <summary>
        /// Starts the season afresh in the slot, replacing what the slot held. The season's league
        /// must be the current one.
        /// </summary>
        public IEnumerator BeginChampionship(int season_slot_idx, SeasonId season_id, PersonaId player, CarAppearanceId appearance_id)
        {
            ISeasonInfo season_info = SeasonProgressUtil.GetSeasonInfoBeforeSeasonProgressCreation(season_id);

            Slot slot = find_slot(season_slot_idx);
            if (slot == null)
            {
                slot = new Slot { league = get_current_league(), slotIdx = season_slot_idx };
                m_slots.Add(slot);
            }

            slot.live = new ChampionshipState(season_info, player, appearance_id);
            slot.savedChampionship = null;
            slot.header = make_header(slot.live);
            yield break;
        }

        /// <summary>
        /// Makes the slot's championship current, making it live first when needed. A slot that
        /// cannot be made live leaves no championship current.
        /// </summary>
        public IEnumerator SetCurrentChampionship(int season_slot_idx)
        {
            Slot slot = find_slot(season_slot_idx);
            m_current = (slot != null && (slot.live != null || activate(slot))) ? slot : null;
            yield break;
        }

        public void UpdateHeader()
        {
            if (m_current != null)
            {
                m_current.header = make_header(m_current.live);
            }
        }

        public ChampionshipState GetCurrentChampionshipState()
        {
            return m_current != null ? m_current.live : null;
        }

        public void ClearCurrentChampionship()
        {
            m_current = null;
        }

        public void DeleteChampionship(int season_slot_idx)
        {
            Slot slot = find_slot(season_slot_idx);
            if (slot == null)
            {
                return;
            }

            if (slot == m_current)
            {
                m_current = null;
            }

            m_slots.Remove(slot);
        }
        #endregion

        #region IMemCardSavable
        void IMemCardSavable.ResetSaveDataGameYearAgnostic()
        {
            TrackSettingsDefaults.SetDefaultsForExperience(m_track_settings.Get(), GSProxy.playerState.GetSettingsData().experience);
        }

        void IMemCardSavable.ResetSaveDataGameYearDependent()
        {
            m_slots = new List<Slot>();
            m_current = null;
        }

        object IMemCardSavable.GetSaveDataGameYearAgnostic()
        {
            return new ChampionshipSettingsSaveable { trackSettings = m_track_settings.GetTrackSettingsSaveData() };
        }

        object IMemCardSavable.GetSaveDataGameYearDependent()
        {
            ChampionshipSaveable save = new ChampionshipSaveable { slots = new List<SlotSaveable>() };
            for (int i = 0; i < m_slots.Count; ++i)
            {
                Slot slot = m_slots[i];
                save.slots.Add(new SlotSaveable
                {
                    league = slot.league,
                    slotIdx = slot.slotIdx,
                    header = slot.live != null ? make_header(slot.live) : slot.header,
                    championship = slot.live != null ? slot.live.GetSaveData() : slot.savedChampionship
                });
            }

            return save;
        }

        bool IMemCardSavable.NotifyLoadGameYearAgnostic(object data)
        {
            ChampionshipSettingsSaveable save = data as ChampionshipSettingsSaveable;
            return save != null && m_track_settings.NotifyTrackSettingsLoad(save.trackSettings);
        }

        /// <summary>
        /// The slots come back as saved data; each is made live when it is first used.
        /// </summary>
        bool IMemCardSavable.NotifyLoadGameYearDependent(object data)
        {
            ChampionshipSaveable save = data as ChampionshipSaveable;
            if (save == null || save.slots == null)
            {
                return false;
            }

            m_slots = new List<Slot>();
            m_current = null;
            for (int i = 0; i < save.slots.Count; ++i)
            {
                SlotSaveable s = save.slots[i];
                m_slots.Add(new Slot { league = s.league, slotIdx = s.slotIdx, header = s.header, savedChampionship = s.championship });
            }

            return true;
        }
        #endregion
    }
}
