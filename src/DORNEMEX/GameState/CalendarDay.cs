/*
 * One calendar day: weekday, the event held, its league and logo sprite, hot-seat and showcase
 * flags, and a showcase display.
 */
namespace DORNEMEX.GameState {
	using UnityEngine;
	using DORNEMEX.Game;

	public struct CalendarDay {
        public DayOfWeek dayOfWeek;
        public IEventInfo todaysEvent;
        public LeagueType eventsLeague;
        public Sprite leagueLogo;
        public bool isHotSeat;
        public bool isShowcase;
        public ShowcaseDisplay showcaseDisplay;
    }
}
