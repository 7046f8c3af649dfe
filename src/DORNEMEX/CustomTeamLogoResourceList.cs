/*
 * Creatable asset that holds CustomTeamLogo entries keyed by CustomTeamLogoId; it is the data a
 * CustomTeamLogoList wraps.
 */
using UnityEngine;

namespace DORNEMEX {
	[System.Serializable]
	[CreateAssetMenu( fileName="New Custom Team Logo List.asset", menuName="DORNEMEX/Career/Custom Team Logo List" )]
	public class CustomTeamLogoResourceList : IdResourceList<CustomTeamLogo,ICustomTeamLogo,CustomTeamLogoId> {
		public CustomTeamLogoResourceList() {
		}
	}
}
