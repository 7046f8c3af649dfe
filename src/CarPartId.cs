/// <summary>
/// Serializable integer-keyed identifier for car part types, built on BaseIdType.
/// </summary>
[System.Serializable]
public class CarPartId : BaseIdType<int, CarPartId> {
	public CarPartId() {
	}

	public CarPartId( int val ) : base( val ) {
	}
}
