using System.Collections.Generic;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// One showcase event with its sponsors, split by whether the current showcase is enough or a
    /// future one is needed.
    /// </summary>
    public class ShowcaseDisplay
    {
        public ShowcaseId                   id;
        public IEventInfo                   showcaseEvent;
        public List<SponsorDisplay>         currentSeriesSponsors;         // Ones that are available with the current showcase
        public List<SponsorDisplay>         nextSeriesSponsors;            // Ones that need a future showcase
    }
}
