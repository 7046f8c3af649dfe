namespace DORNEMEX {
	/// <summary>
	/// on screen keyboard result
	/// </summary>
	public enum PlatformKeyboardExitState {
		ACCEPTED,
		CANCELED
	}
	
	/// <summary>
	/// Platform keyboard result.
	/// </summary>
	public struct PlatformKeyboardResult {
		/// <summary>
		/// Only use text when exit_state is ACCEPTED.
		/// </summary>
		public string text;
		public PlatformKeyboardExitState exit_state;
	}
}
