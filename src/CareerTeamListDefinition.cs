/*
 * Asset that holds the truck, Xfinity and Cup team lists assigned in the Inspector. Each list is
 * exposed read-only as an ITeamList for its series.
 */
using UnityEngine;
using DORNEMEX;

[CreateAssetMenu( fileName="New Career Team List Definition.asset", menuName="DORNEMEX/Career/Career Team List Definition" )]
public class CareerTeamListDefinition : ScriptableObject {
	[SerializeField] TeamList m_truck_team_list;
	[SerializeField] TeamList m_xfinity_team_list;
	[SerializeField] TeamList m_cup_team_list;

	public ITeamList truckTeamList { get { return m_truck_team_list; } }
	public ITeamList xfinityTeamList { get { return m_xfinity_team_list; } }
	public ITeamList cupTeamList { get { return m_cup_team_list; } }
}
