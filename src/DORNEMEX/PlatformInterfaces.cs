using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;

namespace DORNEMEX
{
	// the platform features interface - main interface to the OS from the game
	// game may activate and destroy this interface multiple times per session (i.e. going to and from application limbo).
	public interface IPlatformFeatures
	{
		// the platform should return the actual type!
		PlatformType 					GetPlatformType				();

		// console platforms may suspend your init process while your computer is doing some BS in kernel
		// process the this interface *while* the platform wants you to know whats up. If platform doesn't have seizures
		// then don't worry about it.
		// if you don't have this, the game will hang on platform init
		IEnumerator						PlatformInit				();

		// get the platform specific movie player
		IPlatMoviePlayer				GetMoviePlayer				();

		// get the platform specific platform state
		IPlatformState					GetPlatformState			();

		// get the platform specific network interface
		IPlatformNetworkConnectionManager GetNetworkConnectionManager();

		// get the platform specific DLC loader
		IPlatformDLCLoader				GetDLCLoader				();

		// get the platform specific command line parameters
		IPlatformCommandLineParams		GetCommandLineParams		();

		// get the platform specific temporary storage
		IPlatformTemporaryStorage		GetTemporaryStorage			();

		// get the platform specific streaming install state
		IPlatformStreamingInstall		GetStreamingInstall			();

		// get the platform specific message dialog calls
		IPlatformMessageDialog			GetMessageDialog			();

		// get the platform specific vsync control
		IPlatformVsyncPolicy 			GetVsyncPolicy				();

		// get the platform specific renderer
		IPlatformRenderer 				GetRenderer					();
	}

	// user specific features, spin up and down on user change
	public interface IPlatformUserFeatures
	{
		// wait for platform specific user management things to initialize
		IEnumerator						UserBegin				();
		/// <summary>
		/// Ends a user session; call it before a new user's UserBegin so each user's features start
		/// and stop in turn.
		/// </summary>
		IEnumerator						UserEnd					();
		/// <summary>
		/// Refreshes the cached PlatformUserInfo, for example after a user change.
		/// </summary>
		void							UpdateUserInfo();

		// interface methods, if the platform supports it.
		// get the interface for this
		PlatformUserInfo				GetUserInfo				();
		/// <summary>
		/// Each getter returns that platform's implementation of a feature, so callers must cope
		/// when a platform does not support it.
		/// </summary>
		IMemCardTransport 				GetMemCardTransport 	();
		IPlatAchievements				GetAchievements			();
		IPlatformStats					GetStats				();
		IPlatformPresenceFeatures		GetPresenceFeatures		();
		IPlatformInviteManager			GetInviteManager		();
		IPlatformPlayerTools			GetPlayerTools			();
		IPlatformPrivilegeChecker		GetPrivilegeChecker		();
		IDisconnectedControllerMonitor	GetDisconnectedControllerMonitor();
		IPlatformAgeGate				GetAgeGate				();
		IPlatformMarketplace			GetMarketplace			();
		IPlatformControllerAudio		GetControllerAudio		();
		IPlatformKeyboard				GetKeyboard				();
		IPlatformEntitlements			GetEntitlements			();
	}
} // end namespace
