/*
 * Track and id lookups over the event list of the game data provider, which is fetched again on
 * each call.
 */
namespace DORNEMEX.GameState {
	public static class EventListUtil {
		private static IGameDataProvider get_data_provider() {
		    return GSProxy.gameState.GetGameDataProvider();			
		}

		/// <summary>
		/// event_idx counts only events at the given track, from 0 in list order, so 1 returns the
		/// second such event. Returns null when the track has fewer events.
		/// </summary>
		public static IEventInfo GetEventInfoAtTrack( TrackId track_id, int event_idx ) {
			IEventList el = get_data_provider().eventList;
			for ( int i = 0, e = 0 ; i < el.Count ; ++i ) {
				if ( el[i].track.id != track_id ) {
					continue;
				}

				if ( e++ == event_idx ) {
					return el[i];
				}
			}

			return null;
		}

		public static int GetEventCountAtTrack( TrackId track_id ) {
			IEventList el = get_data_provider().eventList;
			int cnt = 0;

			for ( int i = 0 ; i < el.Count ; ++i ) {
				if ( el[i].track.id != track_id ) {
					continue;
				}
				cnt += 1;
			}

			return cnt;
		}

		public static IEventInfo GetEventInfo( EventId event_id ) {
			IEventInfo il = get_data_provider().eventList.GetById( event_id );
			return il;
		}
	}
}
