/// <summary>
/// Integer-keyed identifier for event sets; EventSet builds it from its set type.
/// </summary>
[System.Serializable]
public class EventSetId : BaseIdType<int, EventSetId> {
	public EventSetId() {
	}
	public EventSetId( int val ) : base( val ) {
	}
}
