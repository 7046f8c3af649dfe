// Stand-in for the Steam API (Steamworks.NET): the app's ownership and its DLC. The game itself is
// owned; a DLC is owned and installed only once a test has marked it bought.
namespace Steamworks
{
    public static class SteamApps
    {
        public static bool BIsSubscribed()
        {
            // Always true here, whereas Steam answers whether the user owns a license for the app.
            return true;
        }

        public static bool BIsSubscribedApp(AppId_t appID)
        {
            if (appID == SteamStandIn.AppId)
            {
                return true;
            }
            SteamStandIn.Dlc d = SteamStandIn.FindDlc(appID);
            return d != null && d.owned;
        }

        public static int GetDLCCount()
        {
            return SteamStandIn.s_dlc.Count;
        }

        public static bool BGetDLCDataByIndex(int iDLC, out AppId_t pAppID, out bool pbAvailable, out string pchName, int cchNameBufferSize)
        {
            if (iDLC < 0 || iDLC >= SteamStandIn.s_dlc.Count)
            {
                pAppID = new AppId_t(0);
                pbAvailable = false;
                pchName = string.Empty;
                return false;
            }
            SteamStandIn.Dlc d = SteamStandIn.s_dlc[iDLC];
            pAppID = d.appId;
            pbAvailable = d.available;
            pchName = d.name.Length < cchNameBufferSize ? d.name : d.name.Substring(0, cchNameBufferSize - 1);
            return true;
        }

        public static bool BIsDlcInstalled(AppId_t appID)
        {
            SteamStandIn.Dlc d = SteamStandIn.FindDlc(appID);
            return d != null && d.owned;
        }

        public static uint GetAppInstallDir(AppId_t appID, out string pchFolder, uint cchFolderBufferSize)
        {
            // Both appID and the buffer size are ignored: every app gets
            // SteamStandIn.AppInstallDir in full.
            pchFolder = SteamStandIn.AppInstallDir;
            return (uint)pchFolder.Length;
        }
    }
}
