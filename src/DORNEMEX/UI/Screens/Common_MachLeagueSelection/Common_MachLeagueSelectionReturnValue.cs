namespace DORNEMEX.UI.Screens.Common_MachLeagueSelection
{
	/// <summary>
	/// The series a league button stands for; NONE is no series (the player backed out).
	/// </summary>
	public enum Common_MachLeagueSelectionReturnValue
	{
		NONE,
		CUP,
		XFINITY,
		TRUCK,
		DIRT
	}
}
