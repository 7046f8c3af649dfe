/// <summary>
/// Asset holding an EventId, built on BaseIdAsset with string values.
/// </summary>
public class EventIdAsset : BaseIdAsset<string,EventId> {
	public EventIdAsset() {
	}
}
