/*
 * Each feature is made once with this object and kept for every user, except the save transport.
 * UserBegin must run before saves are used: it makes the user's name, a new save transport that it
 * initializes, and then begins achievements, the age gate and the entitlements, in that order.
 * UserEnd ends achievements and drops the transport. Every other feature stays in place across
 * UserEnd, so invitations, products and licenses carry over to the next user.
 */
using System.Collections;
using Steamworks;

namespace DORNEMEX.Platform.Steam
{
    /// <summary>
    /// The signed-in Steam user's features. Saves go to Steam Cloud with a local copy, awards to
    /// Steam achievements, purchases to the Steam store; the features Steam lacks use the Null
    /// implementations.
    /// </summary>
    public class SteamPlatformUserFeatures : IPlatformUserFeatures
    {
        private PlatformUserInfo m_user_info;
        /// <summary>
        /// Set by UserBegin and set back to null by UserEnd, so it is null outside that span.
        /// </summary>
        private IMemCardTransport m_memcard;
        /// <summary>
        /// Kept as SteamAchievements rather than an interface, because UserBegin and UserEnd call
        /// its own UserBegin and UserEnd.
        /// </summary>
        private readonly SteamAchievements m_achievements = new SteamAchievements();
        private readonly IPlatformStats m_stats = new SteamStats();
        private readonly IPlatformPresenceFeatures m_presence = new Null.NullPresenceFeatures();
        private readonly IPlatformInviteManager m_invites = new SteamInviteManager();
        private readonly IPlatformPlayerTools m_player_tools = new Null.NullPlayerTools();
        private readonly IPlatformPrivilegeChecker m_privileges = new SteamPrivilegeChecker();
        private readonly IDisconnectedControllerMonitor m_controller_monitor = new Null.NullDisconnectedControllerMonitor();
        private readonly IPlatformAgeGate m_age_gate = new Null.NullAgeGate();
        private readonly IPlatformMarketplace m_marketplace = new SteamMarketplace();
        private readonly IPlatformControllerAudio m_controller_audio = new Null.NullControllerAudio();
        private readonly IPlatformKeyboard m_keyboard = new Null.NullKeyboard();
        private readonly IPlatformEntitlements m_entitlements = new SteamEntitlements();

        /// <summary>
        /// The save transport is made for the user, once Steam is up; it reads the cloud
        /// settings of that user.
        /// </summary>
        public IEnumerator UserBegin()
        {
            // The name is read first, so it is there before any other feature begins.
            UpdateUserInfo();

            // A new transport for each UserBegin, so nothing from an earlier user's transport is
            // reused. Its Init finishes before achievements begin.
            m_memcard = new SteamMemCardTransport();
            yield return m_memcard.Init();

            m_achievements.UserBegin();
            yield return m_age_gate.UserBegin();
            // Entitlements are read last, and their license stays NONE until this has run.
            yield return m_entitlements.UpdateEntitlements();
        }

        public IEnumerator UserEnd()
        {
            m_achievements.UserEnd();
            // Only the transport is dropped; GetMemCardTransport gives null until the next
            // UserBegin.
            m_memcard = null;
            yield break;
        }

        /// <summary>
        /// The name is the Steam persona name, unless the command line gives one.
        /// </summary>
        public void UpdateUserInfo()
        {
            // A null or empty override falls through to the persona name. Without Steam running
            // the name is an empty string, not null.
            string name = PlatformProxy.platformFeatures.GetCommandLineParams().GetUsernameOverride();
            if (string.IsNullOrEmpty(name))
            {
                name = SteamManager.Initialized ? SteamFriends.GetPersonaName() : string.Empty;
            }

            // Replaced on each call, so GetUserInfo gives whatever the latest call produced.
            m_user_info = new PlatformUserInfo { name = name };
        }

        public PlatformUserInfo GetUserInfo()
        {
            return m_user_info;
        }

        /// <summary>
        /// Null until UserBegin has run.
        /// </summary>
        public IMemCardTransport GetMemCardTransport()
        {
            return m_memcard;
        }

        public IPlatAchievements GetAchievements()
        {
            return m_achievements;
        }

        public IPlatformStats GetStats()
        {
            return m_stats;
        }

        public IPlatformPresenceFeatures GetPresenceFeatures()
        {
            return m_presence;
        }

        public IPlatformInviteManager GetInviteManager()
        {
            return m_invites;
        }

        public IPlatformPlayerTools GetPlayerTools()
        {
            return m_player_tools;
        }

        public IPlatformPrivilegeChecker GetPrivilegeChecker()
        {
            return m_privileges;
        }

        public IDisconnectedControllerMonitor GetDisconnectedControllerMonitor()
        {
            return m_controller_monitor;
        }

        public IPlatformAgeGate GetAgeGate()
        {
            return m_age_gate;
        }

        public IPlatformMarketplace GetMarketplace()
        {
            return m_marketplace;
        }

        public IPlatformControllerAudio GetControllerAudio()
        {
            return m_controller_audio;
        }

        public IPlatformKeyboard GetKeyboard()
        {
            return m_keyboard;
        }

        public IPlatformEntitlements GetEntitlements()
        {
            return m_entitlements;
        }
    }
}
