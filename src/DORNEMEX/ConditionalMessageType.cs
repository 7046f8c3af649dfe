namespace DORNEMEX {
	 //Coredata compatibility, order matters, do not reorganize
	public enum ConditionalMessageType {
		/// <summary>
		/// Stored as integers, so the order must be kept.
		/// </summary>
		TWEET,
		MENTOR,
		INCIDENT,
		AGENT,
		NEWS
	}
}
