using System.Collections;
using Steamworks;

namespace DORNEMEX.Platform.Steam
{
    /// <summary>
    /// Steam sells the full game only, with no trial: the license is full when the user owns the
    /// app, none otherwise, and there are no consumables.
    /// </summary>
    public class SteamEntitlements : IPlatformEntitlements
    {
        private EntitlementLicenseType m_license = EntitlementLicenseType.NONE;

        public IEnumerator UpdateEntitlements()
        {
            m_license = (SteamManager.Initialized && SteamApps.BIsSubscribed()) ? EntitlementLicenseType.FULL : EntitlementLicenseType.NONE;
            yield break;
        }

        public int GetConsumableEntitlementsRemaining(EntitlementType ent)
        {
            return 0;
        }

        public IEnumerator ConsumeEntitlement(EntitlementType ent)
        {
            yield break;
        }

        public EntitlementLicenseType GetTitleLicenseType()
        {
            return m_license;
        }

        public bool PlatformUsesGameTrial()
        {
            return false;
        }
    }
}
