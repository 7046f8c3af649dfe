/// <summary>
/// String-keyed event identifier; other code gets instances only through NONE_EVENT_ID or the
/// parameterless constructor.
/// </summary>
[System.Serializable]
public class EventId : BaseIdType<string,EventId> {
	public EventId() {
	}

	EventId( string val ) : base( val ) {
	}

	public static readonly EventId NONE_EVENT_ID = new EventId( "NONE");
}
