using System.Collections;
using UnityEngine;

namespace DORNEMEX
{
	public interface IPlatformDLCLoader
	{
		/// <summary>
		/// Runs as a coroutine so mounting can span frames; callers should drive it to completion
		/// before asking for DLC paths.
		/// </summary>
		IEnumerator MountAllDLC();

        // Get the paths of all mounted/loaded DLC.  This will include install folders ($DLC_DIR) as well as mounted archives (PFS)
        string[] GetAllDLCPaths();

        // Returns true iff the DLC loader has encountered new DLC it couldn't activate.  The platform loader can do a check like this at some time when it's no longer possible to immediately mount newly installed content.
        bool IsNewDLCAvailable();
    }

	/// <summary>
	/// Lets each platform supply its own scratch location instead of a shared hard-coded path.
	/// </summary>
	public interface IPlatformTemporaryStorage
	{
		// Every platform needs to be able to return a separate path for temporary storage.
		// Pass in the name of the subdir, and if not null will make a directory under that path for managing scratch data
		// Not attempting to create a full tmp dir subsystem.
		string				GetSubdir(string name);
	}


	// Streaming Install for (PS4) platforms
	public interface IPlatformStreamingInstall
	{
		// Returns true after all streaming versions of files have downloaded and installed.
		bool 		IsInstallComplete();
	}


	//
	// Message dialog	(PS4) platforms
	//
	// DisplayMessage will lock the UI until the Message is closed.
	// (only one message can be open at a time)
	// theEventSystem.enabled = false gets set preventing input from any other controllers.
	public interface IPlatformMessageDialog
	{
		/// <summary>
		/// Yields until the dialog is closed, so a caller that waits on it blocks its own flow
		/// until the user dismisses the message.
		/// </summary>
		IEnumerator DisplayMessage	(string msg);
		/// <summary>
		/// Closes an open message early, which ends a pending DisplayMessage wait.
		/// </summary>
		void 		CancelMessage	();
	}

	//
	// On screen keyboard dialog for PS4.
	//
	public interface IPlatformKeyboard
	{
		/// <summary>
		/// Coroutine that finishes when the keyboard closes; read the outcome afterwards with
		/// GetLastResult.
		/// </summary>
		IEnumerator						ShowKeyboard		(string title, string description, int max_length);
		/// <summary>
		/// Only meaningful after ShowKeyboard has finished; check exit_state before using the text.
		/// </summary>
		PlatformKeyboardResult 			GetLastResult		();
		void							CancelKeyboard		();
	}

	//
	// Marketplace connection interface
	//
	public interface IPlatformMarketplace
	{
		bool					MarketplaceIsEnabled			();
		string					GetMarketplaceName				();

		/// <summary>
		/// Coroutine because toggling the store indicator may need a platform round trip.
		/// </summary>
		IEnumerator				SetMarketplaceIndicator			(bool active);

		Pandaze.Controlla.Transaction	EnterMarketplace		();
		IEnumerator				LeaveMarketplace		();
		
		MarketplaceProduct[]	GetProducts				();
		/// <summary>
		/// Takes the per-platform id struct so one call site serves every store; each platform
		/// reads its own field.
		/// </summary>
		IEnumerator 			ViewProductPage			(MarketplaceProductPlatformId plat_id);
	}

	// ------------------------------------
	// Network connection manager interface
	// ------------------------------------

	// minimal callback for PC (steam) connections for now
	public delegate void PlatformNetworkConnectionDisconnectHandler();

	public interface IPlatformNetworkConnectionManager
	{
		/// <summary>
		/// Holds a single handler; installing again is expected to replace the earlier one, and
		/// UninstallDisconnectHandler takes no argument.
		/// </summary>
		void	InstallDisconnectHandler 	(PlatformNetworkConnectionDisconnectHandler handler);
		void	UninstallDisconnectHandler	();
	};

	// ------------------------------------
	// controller audio
	// ------------------------------------
	public interface IPlatformControllerAudio
	{
		// return the speaker output caps of the current platform
		GameState.Settings.SpeakerOutput		GetCaps					();

		/// <summary>
		/// The three Route calls pick an output for one mixer; GetCaps says which outputs the
		/// platform has.
		/// </summary>
		void									RouteMixerToSpeakers	(AudioSystem.Mixer m);
		void									RouteMixerToController	(AudioSystem.Mixer m);
		void									RouteMixerToHeadphones	(AudioSystem.Mixer m);
	}

	// ------------------------------------
	// vsync policy
	// ------------------------------------
	public interface IPlatformVsyncPolicy
	{
		/// <summary>
		/// Enter and leave notifications are meant to come in pairs so the policy can restore the
		/// earlier vsync state.
		/// </summary>
		void	NotifyEnterTrack				();
		void	NotifyLeaveTrack				();
		/// <summary>
		/// Fullscreen movies get their own pair of notifications so movie playback can use a
		/// different vsync setting from the track.
		/// </summary>
		void	NotifyEnterFullscreenMovie		();
		void	NotifyLeaveFullscreenMovie		();
	}

	// ------------------------------------
	// age gate
	// ------------------------------------
	public interface IPlatformAgeGate
	{
		/// <summary>
		/// Coroutine run for each user; query PlayerAgeIsVerified only after it completes.
		/// </summary>
		IEnumerator		UserBegin				();
		bool			PlatformHasAgeGate		();
		bool			PlayerAgeIsVerified		();
	}

	// ------------------------------------
	// invites and parties
	// ------------------------------------
	public interface IPlatformInviteManager
	{
		bool		IsEnabled				();

		/// <summary>
		/// An invitation carries a session id and an invitation id; ClearInvitation is meant to run
		/// once it has been handled so it is not acted on twice.
		/// </summary>
		bool		HasInvitation			();
		string		GetInvitedSessionId		();
		string		GetInvitationId			();
		void		ClearInvitation			();

		bool		HasParty				();
		string[]	GetPartyInviteeIds		();
		void		ClearParty				();

		/// <summary>
		/// Queues an invitation from inside the game, using the same storage the platform invites
		/// fill.
		/// </summary>
		void		AddInvitation			(string session_id);
	}

	public interface IPlatformPlayerTools
	{
		void			ViewPlayerInfo			(string platform_user_id);
		/// <summary>
		/// Coroutine that waits on the platform invite dialog for the given session.
		/// </summary>
		IEnumerator		ProduceInviteDialog		(string platform_session_id);
	}

	// ------------------------------------
	// presence
	// ------------------------------------
	public interface IPlatformPresenceFeatures
	{
		/// <summary>
		/// The flag tells the platform whether the player is active in a game while sitting in the
		/// menus.
		/// </summary>
		void	SetUsersPresenceToInMenus	(bool isPlayerActiveInGame);
		void	SetUsersPresenceToRacing	(ITrackInfo track);
	}

	// ------------------------------------
	// controllers
	// ------------------------------------
	public interface IDisconnectedControllerMonitor
	{
		/// <summary>
		/// Sets how many player slots are watched, up to Consts.MAX_PLAYERS.
		/// </summary>
		void	SetNumberPlayers						(int num);
		/// <summary>
		/// Returns the index of the player whose controller has dropped.
		/// </summary>
		int		GetDisconnectedControllerPlayerIdx		();
	}

	// ------------------------------------
	// user info
	// ------------------------------------
	public struct PlatformUserInfo
	{
		public string	name;
		/// <summary>
		/// Each platform fills only its own id fields and leaves the others at their default
		/// values.
		/// </summary>
		public int		ps4_user_id;
		public int		xb1_user_id;
		public string	xb1_uid;
	}

	// -------------------------------------------------------------------------
	// Entitlements
	// -------------------------------------------------------------------------

	// Check if we have the right to play
	public interface IPlatformEntitlements
	{
		// Forces an update with the Platform entitlements interface
		IEnumerator					UpdateEntitlements				();

		// How many consumables do we have left ?
		int							GetConsumableEntitlementsRemaining	(EntitlementType ent);

		// Subtract one from the ent.
		IEnumerator 				ConsumeEntitlement					(EntitlementType ent);

		// Check trial
		EntitlementLicenseType		GetTitleLicenseType					();

		/// <summary>
		/// When false, callers can skip the trial license and consumable checks.
		/// </summary>
		bool						PlatformUsesGameTrial				();
	}
} // end namespace
