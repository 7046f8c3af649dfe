using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// One career news article: its series, layout and text, and the driver, photo or event it
    /// pictures. photo is null for articles pictured from their event; eventId is null when no
    /// event goes with the article; persona may be null.
    /// </summary>
    public class CareerNewsDisplayInfo
    {
        public LeagueType league;
        public NewsMessageStyle newsMessageStyle;
        public string headline;
        public string subHeadline;
        public PersonaId persona;
        public Sprite photo;
        public EventId eventId;
    }
}
