using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Common_MachLeagueSelection
{
	/// <summary>
	/// The series chosen on the league screen; selection stays NONE when no series was chosen.
	/// </summary>
	public class Common_MachLeagueSelectionReturn : HandlerReturn
	{
		public Common_MachLeagueSelectionReturnValue selection = Common_MachLeagueSelectionReturnValue.NONE;

		public Common_MachLeagueSelectionReturn( HandlerAction action_to_exit ) : base( action_to_exit ) { }

		/// <summary>
		/// The league of the selection; LeagueType.MAX when no series was chosen.
		/// </summary>
		public LeagueType GetLeague()
		{
			switch( selection )
			{
				case Common_MachLeagueSelectionReturnValue.CUP:
					return LeagueType.CUP;
				case Common_MachLeagueSelectionReturnValue.XFINITY:
					return LeagueType.XFINITY;
				case Common_MachLeagueSelectionReturnValue.TRUCK:
					return LeagueType.TRUCK;
				case Common_MachLeagueSelectionReturnValue.DIRT:
					return LeagueType.DIRT;
			}

			return LeagueType.MAX;
		}
	}
}
