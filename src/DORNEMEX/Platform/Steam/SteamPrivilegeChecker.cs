using System.Collections;
using Steamworks;

namespace DORNEMEX.Platform.Steam
{
    /// <summary>
    /// On Steam every privilege comes with a user signed in to Steam.
    /// </summary>
    public class SteamPrivilegeChecker : IPlatformPrivilegeChecker
    {
        private bool m_has_privilege;

        public IEnumerator CheckPrivilege(PlatformPrivilegeTypes type)
        {
            m_has_privilege = SteamManager.Initialized && SteamUser.BLoggedOn();
            yield break;
        }

        public bool HasPrivilege()
        {
            return m_has_privilege;
        }
    }
}
