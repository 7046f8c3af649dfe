/// <summary>
/// String-keyed logo identifier; its string constructor is private, so other code uses the
/// parameterless one.
/// </summary>
[System.Serializable]
public class CustomTeamLogoId : BaseIdType<string, CustomTeamLogoId> {
	public CustomTeamLogoId() {
	}

	CustomTeamLogoId( string val ) : base( val ) {
	}
}
