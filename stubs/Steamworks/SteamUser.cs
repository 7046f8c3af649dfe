// Stand-in for the Steam API (Steamworks.NET): the signed-in user.
namespace Steamworks
{
    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            return new CSteamID(SteamStandIn.SteamId);
        }

        public static bool BLoggedOn()
        {
            return SteamAPI.s_initialized;
        }
    }
}
