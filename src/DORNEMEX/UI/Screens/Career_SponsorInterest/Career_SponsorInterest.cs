/*
 * Shows a row of sponsor interest cards for one league, along with that league's logo and a button
 * prompt for switching leagues. A handler sends the logo, a list of display infos and whether to
 * show the switch button as immediate actions. The list is turned into card data elements, which
 * are assigned to the serialized cards by index. On transition on, the cards play their visual
 * transition in a cascade once the base transition finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;

using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Career_SponsorInterest
{
    /// <summary>
    /// Per-card input: the sponsor's status, the league shown, whether it is the player's current
    /// sponsor, whether it can be signed, the showcase requirement text and whether the chance has
    /// passed.
    /// </summary>
    public struct SponsorInterestDisplayInfo
    {
        public SponsorStatusDisplay sponsorDisplay;
        public LeagueType series;
        public bool isCurrent;
        public bool isAvailable;
        public string showcaseRequirement;
        public bool opportunityHasPassed;

        public SponsorInterestDisplayInfo(SponsorStatusDisplay sponsor_display, LeagueType _series, bool is_current, bool is_available, string requirement_discription, bool opportunity_has_passed)
        {
            sponsorDisplay = sponsor_display;
            series = _series;
            isCurrent = is_current;
            isAvailable = is_available;
            showcaseRequirement = requirement_discription;
            opportunityHasPassed = opportunity_has_passed;
        }
    }

    public class Career_SponsorInterest : AMachScreen
    {
        [SerializeField] private Image m_series_logo;
        [SerializeField] private SponsorInterestCard[] m_sponsor_displays;
        [SerializeField] private MUI_ButtonPrompt m_switch_series_button;
        private const float SPONSOR_DISPLAY_CASCADE_DELAY = 0.10f;

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<Sprite>("SetSeriesLogo", set_series_logo);
            m_msg_handler_registry.RegisterImmediateAction<List<SponsorInterestDisplayInfo>>("CreateDisplay", create_sponsor_tiles);
            m_msg_handler_registry.RegisterImmediateAction<bool>("ShowSeriesButton", m_switch_series_button.ShowImageAndText);
        }

        /// <summary>
        /// Empty coroutine handed to the cascade where a controller animation is expected; it only
        /// waits one frame.
        /// </summary>
        IEnumerator no_controller_animation()
        {
            yield return null;
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();
            var sd_list = new List<SponsorInterestCard>();
            for(var i = 0; i < m_sponsor_displays.Length; i++)
            {
                sd_list.Add(m_sponsor_displays[i]);
            }
            // Each card starts its VisualTransitionOn 0.10 seconds after the previous one.
            yield return AnimationHelper.CascadeTransition(m_anim_system, sd_list, no_controller_animation, "VisualTransitionOn", SPONSOR_DISPLAY_CASCADE_DELAY);
        }

        private void set_series_logo(Sprite logo)
        {
            m_series_logo.sprite = logo;
        }

        /// <summary>
        /// The sponsor id serves as both the element's string id and its payload. The part discount
        /// fraction becomes a whole percent; for example, 0.2 becomes 20.
        /// </summary>
        private SponsorInterestCardDataElement create_data_element(SponsorInterestDisplayInfo display_info)
        {
            
            var card_data_element = new SponsorInterestCardDataElement(
                                display_info.sponsorDisplay.sponsor.id.ToString(),
                                display_info.sponsorDisplay.sponsor.logo,
                                display_info.sponsorDisplay.sponsor.racePayout,
                                display_info.sponsorDisplay.sponsor.signingBonus,
                                Mathf.RoundToInt(display_info.sponsorDisplay.sponsor.partDiscount * 100f),
                                display_info.sponsorDisplay.sponsor.discountBrandLogo,
                                display_info.isCurrent,
                                display_info.isAvailable,
                                display_info.showcaseRequirement, 
                                display_info.opportunityHasPassed);
            card_data_element.SetPayload(display_info.sponsorDisplay.sponsor.id);
            return card_data_element;
        }

        /// <summary>
        /// Cards are filled by index, so the list needs at least as many entries as there are
        /// cards. Entries beyond the card count are built but not shown.
        /// </summary>
        private void create_sponsor_tiles(List<SponsorInterestDisplayInfo> display_list)
        {
            var data_element_list = new List<SponsorInterestCardDataElement>();
            for(var i = 0; i < display_list.Count; i++)
            {
                data_element_list.Add(create_data_element(display_list[i]));
            }
            for(var i = 0; i < m_sponsor_displays.Length; i++)
            {
                m_sponsor_displays[i].SetData(data_element_list[i]);
            }
        }
    }
}
