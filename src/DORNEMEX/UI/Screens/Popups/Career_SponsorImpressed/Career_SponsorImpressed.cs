/*
 * Shows the sponsors the player just earned, grouped under the current league and the next harder
 * league. The handler passes the sponsor list to the screen's "SetDisplay" immediate action at
 * init. It then polls input until accept or cancel and returns HA_ACCEPT. The screen splits the
 * list by league, fills the logo slots, writes a count-based body text and shows a new-team cost
 * footer when the next league has sponsors. Sponsors from any other league are left out of both
 * groups.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Popups.Career_SponsorImpressed
{
    /// <summary>
    /// Wrapper class to hold the returned value of the handler for the populated screen.
    /// </summary>
    public class Career_SponsorImpressedReturn : MachUI.HandlerReturn
    {
        public Career_SponsorImpressedReturn(MachUI.HandlerAction action_to_exit) : base(action_to_exit) { }
    }

    /// <summary>
    /// Instance class created with player specific data to be displayed on the Sponsor Impressed Popup Screen.
    /// </summary>
    public class Career_SponsorImpressedHandler : MachUI.AMachScreenHandler<Career_SponsorImpressedReturn>
    {
        private bool m_is_popup;
        /// <summary>
        /// The constructor replaces this with the caller's list object, so the list is shared, not
        /// copied.
        /// </summary>
        List<GameState.RecentlyEarnedSponsor> m_recent_sponsors = new List<GameState.RecentlyEarnedSponsor>();

        /// <summary>
        /// The screen is named by the full type name of Career_SponsorImpressed, which pairs this
        /// handler with that screen.
        /// </summary>
        public Career_SponsorImpressedHandler(List<GameState.RecentlyEarnedSponsor> recentSponsors, bool isPopup, MachUI.HandlerAction action_to_enter)
            : base(typeof(Career_SponsorImpressed).ToString(), action_to_enter)
        {
            m_recent_sponsors = recentSponsors;
            m_is_popup = isPopup;
        }

        /// <summary>
        /// Returns the constructor's isPopup flag as the popup override.
        /// </summary>
        protected override bool? override_as_popup()
        {
            return m_is_popup;
        }

        protected override void mach_init()
        {
            // send the info but don't await a return value because there isn't one to wait for
            m_screen.DoImmediateAction("SetDisplay", m_recent_sponsors);
        }

        /// <summary>
        /// Polls once per frame; accept and cancel both produce HA_ACCEPT, so the caller cannot
        /// tell them apart.
        /// </summary>
        protected override System.Collections.IEnumerator mach_update()
        {
            bool exit = false;
            while (!exit)
            {
                if (m_input_state.ACCEPT_BTN || m_input_state.CANCEL_BTN)
                {
                    SetReturnValue(new Career_SponsorImpressedReturn(MachUI.HandlerAction.HA_ACCEPT));
                    exit = true;
                }

                yield return null;
            }
        }

        protected override System.Collections.IEnumerator mach_transition_off()
        {
            m_should_block_on_transtion_off = false;
            yield return base.mach_transition_off();
        }

        /// <summary>
        /// HA_EXIT is distinct from the HA_ACCEPT that mach_update sets when a button is pressed.
        /// </summary>
        public override Career_SponsorImpressedReturn GetExitValue()
        {
            return new Career_SponsorImpressedReturn(MachUI.HandlerAction.HA_EXIT);
        }

        //hack since i cannot find a way from within this class to call the generic base method
        private GameState.ICareerProgress get_career_progress()
        {
            return GameState.GSProxy.gameState.GetCareerProgress();
        }
    }

    /// <summary>
    /// Display class for the Sponsor Impressed Popup. Sets the display of the screen with the new sponsor data to be
    /// shown as well as the button prompts.
    /// </summary>
    public class Career_SponsorImpressed : MachUI.AMachScreen
    {
        [SerializeField]
        TextMeshProUGUI m_title_text = null;
        [SerializeField]
        TextMeshProUGUI m_body_text = null;
        [SerializeField]
        GameObject m_sponsors_current_series = null;
        [SerializeField]
        GameObject m_sponsors_next_series = null;
        [SerializeField]
        Image[] m_sponsor_logos_current = null;
        [SerializeField]
        Image[] m_sponsor_logos_next = null;
        [SerializeField]
        TextMeshProUGUI m_series_name_current = null;
        [SerializeField]
        TextMeshProUGUI m_series_name_next = null;
        [SerializeField]
        GameObject m_footer = null;
        [SerializeField]
        TextMeshProUGUI m_team_cost = null;
        [SerializeField]
        Elements.MUI_ButtonPrompt m_a_button = null;

        protected override void mach_init()
        {
            // The "SetDisplay" name must match the string the handler sends in its own mach_init.
            m_msg_handler_registry.RegisterImmediateAction<List<GameState.RecentlyEarnedSponsor>>("SetDisplay", set_display);
        }

        void set_display(List<GameState.RecentlyEarnedSponsor> sponsor_data_list)
        {
            LeagueType current_league_type = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
            // The second group is always the league one step harder than the current one.
            LeagueType next_league_type = LeagueManager.NextHarderLeague(current_league_type);

            List<GameState.RecentlyEarnedSponsor> current_league_sponsor_list = new List<GameState.RecentlyEarnedSponsor>();
            List<GameState.RecentlyEarnedSponsor> next_league_sponsor_list = new List<GameState.RecentlyEarnedSponsor>();

            // Sorts sponsors into the two leagues. Sponsors from any other league go in neither
            // list but are still counted in the body text.
            for (int i = 0; i < sponsor_data_list.Count; i++)
            {
                LeagueType league_of_sponsor = sponsor_data_list[i].league;
                if (league_of_sponsor == current_league_type)
                {
                    current_league_sponsor_list.Add(sponsor_data_list[i]);
                }
                else if (league_of_sponsor == next_league_type)
                {
                    next_league_sponsor_list.Add(sponsor_data_list[i]);
                }
                else
                {
                    //this shouldn't happen since new sponsors are only recorded with a reset to a new team. 
                    //may change in the future
                }
            }

            //current season display
            {
                // Label reads as the league short name plus " Sponsor", with a suffix from
                // StringUtil.PluralSuffix chosen by the group's count.
                m_series_name_current.text = LeagueManager.Instance.GetLeagueInfo(current_league_type).shortName + " Sponsor" +
                    StringUtil.PluralSuffix(current_league_sponsor_list.Count);
                // With 3 slots and 2 sponsors, slots 0 and 1 get logos and slot 2 is hidden.
                // Sponsors beyond the slot count are not shown.
                for (int i = 0; i < m_sponsor_logos_current.Length; ++i)
                {
                    m_sponsor_logos_current[i].gameObject.SetActive(i < current_league_sponsor_list.Count);
                    if (i < current_league_sponsor_list.Count)
                    {
                        m_sponsor_logos_current[i].sprite = current_league_sponsor_list[i].sponsor.logo;
                    }
                }
                // The whole group is hidden when it has no sponsors.
                m_sponsors_current_series.SetActive(current_league_sponsor_list.Count > 0);
            }


            //next season display
            {
                m_series_name_next.text = LeagueManager.Instance.GetLeagueInfo(next_league_type).shortName + " Sponsor" +
                    StringUtil.PluralSuffix(next_league_sponsor_list.Count);
                for (int i = 0; i < m_sponsor_logos_next.Length; ++i)
                {
                    m_sponsor_logos_next[i].gameObject.SetActive(i < next_league_sponsor_list.Count);
                    if (i < next_league_sponsor_list.Count)
                    {
                        m_sponsor_logos_next[i].sprite = next_league_sponsor_list[i].sponsor.logo;
                    }
                }
                m_sponsors_next_series.SetActive(next_league_sponsor_list.Count > 0);
            }

            // Counts the full input list: 1 gives "a Sponsor", 3 gives "3 Sponsors", 0 gives "0
            // Sponsors".
            string body_differentiator = sponsor_data_list.Count == 1 ? "a Sponsor" : sponsor_data_list.Count.ToString() + " Sponsors";
            // The TextMeshPro style tag "Accent" highlights only the sponsor count phrase.
            string body = "Your performance at the showcase has impressed <style=\"Accent\">"
                + body_differentiator
                + "</style>!\nThey have offered to support you next season.";
            m_body_text.text = body;

            // The new-team cost is shown only when the next league has sponsors and is not
            // LeagueType.MAX.
            if(next_league_sponsor_list.Count > 0 && next_league_type != LeagueType.MAX)
            {
                m_footer.SetActive(true);
                m_team_cost.text = StringUtil.MakeCashString(CareerProgressUtil.CalculateNewTeamCost(next_league_type));
            }
            else
            {
                m_footer.SetActive(false);
            }
        }
    }
}
