/// <summary>
/// String-keyed identifier for driver victories, built on BaseIdType.
/// </summary>
public class DriverVictoryId : BaseIdType<string,DriverVictoryId> {
	public DriverVictoryId() {
	}

	public DriverVictoryId( string val ) : base( val ) {
	}
}
