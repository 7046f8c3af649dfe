/*
 * Wraps a CustomTeamLogoResourceList in IdDataList, exposing its logos as ICustomTeamLogo keyed by
 * CustomTeamLogoId.
 */
namespace DORNEMEX {
	public class CustomTeamLogoList : IdDataList<CustomTeamLogoResourceList,CustomTeamLogo,ICustomTeamLogo,CustomTeamLogoId>, ICustomTeamLogoList {
		public CustomTeamLogoList( CustomTeamLogoResourceList ctlrl ) : base( ctlrl ) {
		}
	}
}
