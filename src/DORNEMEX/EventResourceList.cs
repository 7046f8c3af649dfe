/*
 * Creatable asset that holds EventInfo entries keyed by EventId; it is the data an EventList
 * wraps.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX {
	[System.Serializable]
	[CreateAssetMenu( fileName="New Event List.asset", menuName="DORNEMEX/Events/Event List" )]
	public class EventResourceList : IdResourceList<EventInfo,IEventInfo,EventId> {
		public EventResourceList() {
		}
	}
}
