/*
 * An id-keyed upgrade with a type, sort value, price, names and display texts. It has a
 * prerequisite upgrade id, flagged by hasPrerequisite, and car upgrade deltas.
 */
using DORNEMEX;

public interface IUpgradeInfo: IIdResourceType<UpgradeId> {
    
	DORNEMEX.UpgradeData.UpgradeType type { get; }	
	int sortValue { get; }	
	int price { get; }	
	string upgradeName { get; }	
   string shortName { get; }	
	string displayBenefit { get; }	
	string displayDescription { get; }
	bool hasPrerequisite { get; }	
	UpgradeId prerequisite { get; }
	DORNEMEX.UpgradeData.ICarUpgradeDeltas upgradeDeltas { get; }

}
