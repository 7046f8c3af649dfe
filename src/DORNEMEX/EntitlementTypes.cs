namespace DORNEMEX {
	//
	// A place for entitlement things to be stored for PC and original (XB1) platforms
	//
	public enum EntitlementType {
		/// <summary>
		/// Consumable kind counted by GetConsumableEntitlementsRemaining.
		/// </summary>
		TRIAL_RACE,
	}
	
	/// <summary>
	/// NONE means no license has been found.
	/// </summary>
	public enum EntitlementLicenseType {
		NONE,
		TRIAL,
		FULL
	}
}
