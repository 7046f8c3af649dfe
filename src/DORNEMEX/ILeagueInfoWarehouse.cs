/*
 * Supplies the list of league info records to callers.
 */
using System.Collections.Generic;


namespace DORNEMEX
{
	public interface ILeagueInfoWarehouse
	{
		List<LeagueInfo> GetLeagueInfos();
	}
}
