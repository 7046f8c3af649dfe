using DORNEMEX;

namespace DORNEMEX
{
	/// <summary>
	/// Runtime representation of TeamResourceList where it is keyed by the team id rather than resource id.
	/// </summary>
	public class TeamList :
		IdDataList<
			TeamResourceList,
			TeamInfo,
			ITeamInfo,
			TeamId>,
		ITeamList
	{
		/// <summary>
		/// Rebuilds the resource-keyed list into a lookup keyed by TeamId.
		/// </summary>
		public TeamList( TeamResourceList trl ) :
			base( trl )
		{
		}
	}
}
