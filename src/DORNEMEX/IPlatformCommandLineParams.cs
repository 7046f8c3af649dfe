using UnityEngine;

namespace DORNEMEX {
	/// <summary>
	/// for setting values from external command line script args to PC.
	/// </summary>
	public interface IPlatformCommandLineParams {

		// test mode codes
		bool ShouldResetGraphics();
		/// <summary>
		/// Test switch that clears cloud saves at startup.
		/// </summary>
		bool ShouldClearCloudSaveData();

		// lan mode

		/// <summary>
		/// Do you want to connect to a multiplayer lan game kiosk lobby.
		/// </summary>
		/// <returns><c>true</c> if this instance is a lan kiosk client; otherwise, <c>false</c>.</returns>
		bool IsLANKioskClient();

		/// <summary>
		/// Are you a LAN kiosk lobby observer? (does not restart race)
		/// </summary>
		/// <returns><c>true</c> if this instance is lan kiosk lobby observer; otherwise, <c>false</c>.</returns>
		bool IsLANKioskLobbyObserver();

		/// <summary>
		/// Is LAN service discovery enabled.
		/// </summary>
		/// <returns><c>true</c> if LAN service discovery is enabled; otherwise, <c>false</c>.</returns>
		bool IsLANServiceDiscoveryEnabled();

		/// <summary>
		/// Headless test mode for torturing mainframe and clients.
		/// </summary>
		bool IsHeadlessMultiplayerTestBuild();  //It is important that this be used along with both IsLANKioskClient and IsLANServiceDiscoveryEnabled
		
        /// <summary>
		/// Jump straight to multiplayer.
		/// </summary>
		/// <returns><c>true</c> if should jump directly to multiplayer; otherwise, <c>false</c>.</returns>
		bool ShouldJumpDirectlyToMultiplayer();

		/// <summary>
		/// Should automatically spectate.
		/// </summary>
        bool ShouldAutomaticallySpectate();

		/// <summary>
		/// Should enable the deluxe spectator controls.
		/// </summary>
		bool ShouldEnableDeluxeSpectatorControls();

        /// <summary>
        /// Ignores the game version, other build, and quest completion.
        /// </summary>
        bool CanBrowseAllMultiplayerGameSessions();

        /// <summary>
        /// Hides the spectator ui.
        /// </summary>
        bool ShouldHideSpectatorUI();
        
        /// <summary>
        /// Undocumented test switch read from the command line.
        /// </summary>
        bool ShouldPaveTheWorld();

        /// <summary>
        /// Gets the multiplayer race laps override.
        /// </summary>
        /// <returns>The multiplayer race laps override.</returns>
		int GetMultiplayerRaceLapsOverride();

		/// <summary>
		/// Replaces the player name when set on the command line.
		/// </summary>
		string GetUsernameOverride();

		/// <summary>
		/// Stands in for the platform user id in esport testing.
		/// </summary>
		string EsportTestPlatformUserID();
    }
}
