/*
 * Gives static access to a single PlatformProxy instance. The instance owns two feature objects,
 * one for platform-only services and one for per-user services, plus a flag recording whether a
 * user session has begun. UserBegin and UserEnd set that flag and then start the user features'
 * matching coroutine, and PlatformInit starts the platform features' init coroutine. Each returns
 * the Unity Coroutine so callers can yield until it finishes.
 */
using UnityEngine;
using DORNEMEX.Platform;
using DORNEMEX.Utility.Coroutines;

/// <summary>
/// A proxy interface to the platforms we support.
/// Encasulates all platform specific code in a polymorphic design
/// so code can be swapped out per platform or platform type.
/// </summary>
namespace DORNEMEX {
    public class PlatformProxy : DORNEMEX.Types.Singleton<PlatformProxy> {
        public static IPlatformUserFeatures platformUserFeatures {
            get {
                if (DORNEMEX.Globals.AppManager.AppRunModeIsGameProject()) {
                }
                return DORNEMEX.Types.BaseSingleton<PlatformProxy>.Instance.m_plat_user_features;
            }
        }

        public static IPlatformFeatures platformFeatures {
            get {				
                return DORNEMEX.Types.BaseSingleton<PlatformProxy>.Instance.m_plat_features;
            }
        }
        
        public static bool hasUserBegun {
            get {
                return DORNEMEX.Types.BaseSingleton<PlatformProxy>.Instance.m_user_begun;
            }
        }
    
        public static Coroutine UserBegin() {
            // The flag is set before the coroutine starts, so hasUserBegun is already true while
            // the platform's begin work is still running.
            DORNEMEX.Types.BaseSingleton<PlatformProxy>.Instance.m_user_begun = true;
            Util.Ignore(DORNEMEX.Types.BaseSingleton<PlatformProxy>.Instance.m_user_begun);
            // Starts a named coroutine over the user features' UserBegin iterator and hands back
            // its underlying Unity Coroutine.
            DORNEMEXCoroutine<DORNEMEXCoroutineNoReturnVal> new_user_begin = DORNEMEXCoroutine<DORNEMEXCoroutineNoReturnVal>.Start("PlatformProxy.Begin", DORNEMEX.Types.BaseSingleton<PlatformProxy>.Instance.m_plat_user_features.UserBegin());
            return new_user_begin.theCoroutine;
        }

        public static Coroutine UserEnd() {			
            // Likewise, the flag is cleared before the end coroutine runs.
            DORNEMEX.Types.BaseSingleton<PlatformProxy>.Instance.m_user_begun = false;
            DORNEMEXCoroutine<DORNEMEXCoroutineNoReturnVal> new_user_end = DORNEMEXCoroutine<DORNEMEXCoroutineNoReturnVal>.Start("PlatformProxy.End", DORNEMEX.Types.BaseSingleton<PlatformProxy>.Instance.m_plat_user_features.UserEnd());
            return new_user_end.theCoroutine;
        }

        public static Coroutine PlatformInit() {			
            return DORNEMEXCoroutine.StartCoroutine(DORNEMEX.Types.BaseSingleton<PlatformProxy>.Instance.m_plat_features.PlatformInit());
        }

        public PlatformProxy() {
            // The constructor always creates the Steam implementations, whatever the build
            // platform.
            this.m_plat_features = new DORNEMEX.Platform.Steam.SteamPlatformFeatures();
            this.m_plat_user_features = new DORNEMEX.Platform.Steam.SteamPlatformUserFeatures();
        }

        /// <summary>
        /// Both feature objects are created once in the constructor and never replaced.
        /// </summary>
        private readonly IPlatformFeatures m_plat_features; // platform-only functions
        private readonly IPlatformUserFeatures m_plat_user_features; // platform-plus-user functions
        private bool m_user_begun;
    }
}
