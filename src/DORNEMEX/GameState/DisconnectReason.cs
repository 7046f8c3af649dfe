/*
 * Reasons a session ends, from a user request to a received error.
 */
namespace DORNEMEX.GameState {

	public enum DisconnectReason {
		UserRequest,
		HorrificSynchronization,
		GameIsSuspended,
		PlayerInactivity,
		PlayerDrivingBackwards,
		ReceivedError
	};
}
