/*
 * Id-keyed view of an EventResourceList that exposes events as IEventInfo.
 */
namespace DORNEMEX {
	public class EventList : IdDataList<EventResourceList,EventInfo,IEventInfo,EventId>, IEventList {
		public EventList( EventResourceList erl ) : base( erl ) {
		}
	}
}
