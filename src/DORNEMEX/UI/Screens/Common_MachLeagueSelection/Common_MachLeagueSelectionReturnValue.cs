namespace DORNEMEX.UI.Screens.Common_MachLeagueSelection
{
	/// <summary>
	/// The series a league button stands for. NONE is no series; CANCEL is the player backing out
	/// of the screen.
	/// </summary>
	public enum Common_MachLeagueSelectionReturnValue
	{
		NONE,
		CUP,
		XFINITY,
		TRUCK,
		DIRT,
		CANCEL
	}
}
