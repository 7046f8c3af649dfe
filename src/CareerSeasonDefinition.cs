using UnityEngine;
using DORNEMEX;

/// <summary>
/// The season a career races in each series.
/// </summary>
[CreateAssetMenu( fileName="New Career Season Definition.asset", menuName="DORNEMEX/Career/Career Season Definition" )]
public class CareerSeasonDefinition : ScriptableObject {
	[SerializeField] SeasonInfo m_truck_season;
	[SerializeField] SeasonInfo m_xfinity_season;
	[SerializeField] SeasonInfo m_cup_season;
	[SerializeField] SeasonInfo m_dirt_season;

	/// <summary>
	/// Null for a series with no career season.
	/// </summary>
	public ISeasonInfo GetByLeague( LeagueType league ) {
		switch ( league ) {
			case LeagueType.TRUCK:
				return m_truck_season;
			case LeagueType.XFINITY:
				return m_xfinity_season;
			case LeagueType.CUP:
				return m_cup_season;
			case LeagueType.DIRT:
				return m_dirt_season;
		}

		return null;
	}
}
