/*
 * Holds every data asset for one league and exposes it through ILeagueDataProvider. The assets are
 * assigned in the inspector of the scene that holds this component. Awake wraps each resource
 * asset in its runtime list type. Start then initializes the multiplayer event sets against the
 * master event list. Unity runs Start after Awake, so that list already exists. The track list is
 * the one piece not built here: it stays null until an outside caller hands one in through
 * SetTrackList. LeagueManager does this once every league's store has loaded.
 */
using DORNEMEX;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DORNEMEX
{
    public class LeagueDataStore : MonoBehaviour, ILeagueDataProvider
    {
        /// <summary>
        /// Inspector-assigned source assets; each one ending in res_list is wrapped exactly once in
        /// Awake.
        /// </summary>
        [SerializeField] private PersonaResourceList m_persona_res_list;
        [SerializeField] private PersonaResourceList m_career_persona_res_list;
        /// <summary>
        /// Awake builds one PersonaList per element, in array order, so the index of a fake list
        /// matches its source asset.
        /// </summary>
        [SerializeField] private PersonaResourceList[] m_fake_career_persona_res_list;
        [SerializeField] private EventResourceList m_event_res_list;
        [SerializeField] private SeasonResourceList m_season_res_list;
        /// <summary>
        /// Used only to fill m_default_season_slot_list; it is never wrapped in a SeasonList.
        /// </summary>
        [SerializeField] private SeasonResourceList m_default_season_slot_res_list;
        /// <summary>
        /// Handed out as the raw asset, with no runtime wrapper.
        /// </summary>
        [SerializeField] private CareerSeasonDefinition m_career_season_definition;
        [SerializeField] private TeamResourceList m_team_res_list;
        [SerializeField] private HotSeatResourceList m_hot_seat_res_list;
        [SerializeField] private IncentiveOfferResourceList m_incentive_offer_res_list;
        /// <summary>
        /// Exposed directly as IIncentivePayoutSchedule; its lookup table is built in the asset's
        /// own OnEnable, not here.
        /// </summary>
        [SerializeField] private IncentivePayoutSchedule m_incentive_payout_schedule;
        [SerializeField] private IncentiveResourceList m_incentive_res_list;
        [SerializeField] private EventResourceList m_hot_seat_schedule_res_list;
        [SerializeField] private UpgradeResourceList m_upgrade_res_list;
        [SerializeField] private CustomTeamLogoResourceList m_custom_team_logo_res_list;
        [SerializeField] private SponsorInfoResourceList m_sponsor_info_res_list;
        [SerializeField] private ShowcaseInfoResourceList m_showcase_info_res_list;
        [SerializeField] private PayoutSchedule m_payout_schedule;
        [SerializeField] private EventResourceList m_team_pick_schedule_res_list;
        /// <summary>
        /// Each set is initialized in Start from m_event_list, and the same array instance is
        /// returned by multiplayerEventSets.
        /// </summary>
        [SerializeField] private EventSet[] m_multiplayer_event_sets;

        private PersonaList m_persona_list;
        private PersonaList m_career_persona_list;
        /// <summary>
        /// Created at declaration so that Awake can Add to it straight away.
        /// </summary>
        private List<PersonaList> m_fake_career_persona_list = new List<PersonaList>();
        /// <summary>
        /// Null until SetTrackList is called, and trackList returns that null until then.
        /// </summary>
        private ITrackList m_track_list;

        private EventList m_event_list;
        private SeasonList m_season_list;
        private List<ISeasonInfo> m_default_season_slot_list;
        private UpgradeList m_upgrade_list;
        private TeamList m_team_list;

        // Events - use the EventList class for these
        private EventList m_hot_seat_schedule;
        private HotSeatList m_hot_seat_list;
        private IncentiveOfferList m_incentive_offer_list;
        private IncentiveList m_incentive_list;
        private CustomTeamLogoList m_custom_team_logo_list;
        private SponsorInfoList m_sponsor_info_list;
        private ShowcaseInfoList m_showcase_info_list;
        private EventList m_team_pick_schedule;
        // End events

        private void Awake()
        {
            // The wrappers are rebuilt on each Awake, and each one keeps its own source asset.
            m_persona_list = new PersonaList(m_persona_res_list);
            m_career_persona_list = new PersonaList(m_career_persona_res_list);
            for (int i = 0; i < m_fake_career_persona_res_list.Length; ++i)
            {
                m_fake_career_persona_list.Add(new PersonaList(m_fake_career_persona_res_list[i]));
            }
            m_event_list = new EventList(m_event_res_list);
            m_season_list = new SeasonList(m_season_res_list);
            m_upgrade_list = new UpgradeList(m_upgrade_res_list);
            m_team_list = new TeamList(m_team_res_list);
            m_hot_seat_schedule = new EventList(m_hot_seat_schedule_res_list);
            m_hot_seat_list = new HotSeatList(m_hot_seat_res_list);
            m_incentive_offer_list = new IncentiveOfferList(m_incentive_offer_res_list);
            m_incentive_list = new IncentiveList(m_incentive_res_list);
            m_custom_team_logo_list = new CustomTeamLogoList(m_custom_team_logo_res_list);
            m_sponsor_info_list = new SponsorInfoList(m_sponsor_info_res_list);
            m_showcase_info_list = new ShowcaseInfoList(m_showcase_info_res_list);
            m_team_pick_schedule = new EventList(m_team_pick_schedule_res_list);

            // Capacity is preset to the asset count, and the loop copies entries one by one in the
            // same order into a list typed as ISeasonInfo.
            m_default_season_slot_list = new List<ISeasonInfo>(m_default_season_slot_res_list.Count);
            for (int i = 0; i < m_default_season_slot_res_list.Count; ++i)
            {
                m_default_season_slot_list.Add(m_default_season_slot_res_list[i]);
            }
        }
        /// <summary>
        /// Has to run after Awake, because InitFromMasterEventList reads m_event_list, which Awake
        /// creates.
        /// </summary>
        private void Start()
        {
            for (int i = 0; i < m_multiplayer_event_sets.Length; ++i)
            {
                EventSet set = m_multiplayer_event_sets[i];
                set.InitFromMasterEventList(m_event_list);
            }
        }

        /// <summary>
        /// Replaces the track list outright. LeagueManager passes the same SimpleTrackList instance
        /// to every league's store.
        /// </summary>
        public void SetTrackList(ITrackList l)
        {
            m_track_list = l;
        }

        // Implementation of ILeagueDataProvider
        PersonaList ILeagueDataProvider.personaList
        {
            // Every getter returns the field itself rather than a copy, so changes made through a
            // returned List or array alter this store's data.
            get { return m_persona_list; }
        }
        PersonaList ILeagueDataProvider.careerPersonaList
        {
            get { return m_career_persona_list; }
        }
        List<PersonaList> ILeagueDataProvider.fakeCareerPersonaLists
        {
            get { return m_fake_career_persona_list; }
        }
        ITrackList ILeagueDataProvider.trackList
        {
            // Null until SetTrackList has run.
            get { return m_track_list; }
        }
        EventList ILeagueDataProvider.eventList
        {
            get { return m_event_list; }
        }
        SeasonList ILeagueDataProvider.seasonList
        {
            get { return m_season_list; }
        }
        List<ISeasonInfo> ILeagueDataProvider.defaultSeasonSlotList
        {
            // The live list built in Awake; callers that add or remove entries change it for
            // everyone.
            get { return m_default_season_slot_list; }
        }
        UpgradeList ILeagueDataProvider.upgradeList
        {
            get { return m_upgrade_list; }
        }
        CareerSeasonDefinition ILeagueDataProvider.careerSeasonDefinition
        {
            get { return m_career_season_definition; }
        }
        TeamList ILeagueDataProvider.teamList
        {
            get { return m_team_list; }
        }
        EventList ILeagueDataProvider.hotSeatSchedule
        {
            get { return m_hot_seat_schedule; }
        }
        HotSeatList ILeagueDataProvider.hotSeatList
        {
            get { return m_hot_seat_list; }
        }
        IncentiveOfferList ILeagueDataProvider.incentiveOfferList
        {
            get { return m_incentive_offer_list; }
        }
        IIncentivePayoutSchedule ILeagueDataProvider.incentivePayoutSchedule
        {
            // The asset is returned typed as its interface, so CalcPayout is reachable only
            // through IIncentivePayoutSchedule.
            get { return m_incentive_payout_schedule; }
        }
        IIncentiveList ILeagueDataProvider.incentiveList
        {
            get { return m_incentive_list; }
        }
        PayoutSchedule ILeagueDataProvider.payoutSchedule
        {
            get { return m_payout_schedule; }
        }
        ICustomTeamLogoList ILeagueDataProvider.customTeamLogoList
        {
            get { return m_custom_team_logo_list; }
        }
        ISponsorInfoList ILeagueDataProvider.sponsorInfoList
        {
            get { return m_sponsor_info_list; }
        }
        IShowcaseInfoList ILeagueDataProvider.showcaseInfoList
        {
            get { return m_showcase_info_list; }
        }
        EventList ILeagueDataProvider.teamPickSchedule
        {
            get { return m_team_pick_schedule; }
        }
        EventSet[] ILeagueDataProvider.multiplayerEventSets
        {
            // The same array that Start initialized; its elements are the inspector-assigned
            // EventSet objects.
            get { return m_multiplayer_event_sets; }
        }
    }
}
