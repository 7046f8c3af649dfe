using System;

namespace DORNEMEX.Platform.PC
{
    /// <summary>
    /// Reads the switches given on the game's command line: "-name" for a switch, "-name value"
    /// for a value. Names are matched without regard to case.
    /// </summary>
    public class SteamPlatformCommandLineParams : IPlatformCommandLineParams
    {
        private readonly string[] m_args;

        public SteamPlatformCommandLineParams()
        {
            m_args = Environment.GetCommandLineArgs();
        }

        private int find(string name)
        {
            for (int i = 0; i < m_args.Length; ++i)
            {
                if (string.Equals(m_args[i], "-" + name, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }

            return -1;
        }

        private bool has_switch(string name)
        {
            return find(name) >= 0;
        }

        /// <summary>
        /// The word after the switch, or null when the switch or its value is missing.
        /// </summary>
        private string get_value(string name)
        {
            int i = find(name);
            if (i < 0 || i + 1 >= m_args.Length)
            {
                return null;
            }

            return m_args[i + 1];
        }

        public bool ShouldResetGraphics() { return has_switch("resetgraphics"); }

        public bool ShouldClearCloudSaveData() { return has_switch("clearcloudsavedata"); }

        public bool IsLANKioskClient() { return has_switch("lankioskclient"); }

        public bool IsLANKioskLobbyObserver() { return has_switch("lankioskobserver"); }

        public bool IsLANServiceDiscoveryEnabled() { return has_switch("lanservicediscovery"); }

        public bool IsHeadlessMultiplayerTestBuild() { return has_switch("headlessmultiplayertest"); }

        public bool ShouldJumpDirectlyToMultiplayer() { return has_switch("jumptomultiplayer"); }

        public bool ShouldAutomaticallySpectate() { return has_switch("autospectate"); }

        public bool ShouldEnableDeluxeSpectatorControls() { return has_switch("deluxespectator"); }

        public bool CanBrowseAllMultiplayerGameSessions() { return has_switch("browseallsessions"); }

        public bool ShouldHideSpectatorUI() { return has_switch("hidespectatorui"); }

        public bool ShouldPaveTheWorld() { return has_switch("pavetheworld"); }

        /// <summary>
        /// 0 when no override is given or the value is not a number.
        /// </summary>
        public int GetMultiplayerRaceLapsOverride()
        {
            int laps;
            return int.TryParse(get_value("multiplayerlaps"), out laps) ? laps : 0;
        }

        public string GetUsernameOverride() { return get_value("username"); }

        public string EsportTestPlatformUserID() { return get_value("esportuserid"); }
    }
}
