/*
 * Pairs a sponsor's display data with the league it is offered in, for the sponsor card list.
 */
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Screens.Career_SponsorSelection
{
    public struct SponsorDisplayInfo
    {
        public SponsorDisplay sponsorDisplay;
        public LeagueType series;
        public SponsorDisplayInfo(SponsorDisplay sponsor_display, LeagueType _series)
        {
            sponsorDisplay = sponsor_display;
            series = _series;
        }
    }
}
