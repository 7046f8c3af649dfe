// Stand-in for the Steam API (Steamworks.NET): the user's name and the overlay's store page. The
// store page opens and closes again with nothing bought: a purchase is never paid here.
namespace Steamworks
{
    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return SteamStandIn.PersonaName;
        }

        public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag)
        {
            SteamStandIn.StorePagesOpened.Add(nAppID);
            CallbackDispatcher.PostCallback(new GameOverlayActivated_t { m_bActive = 1 });
            CallbackDispatcher.PostCallback(new GameOverlayActivated_t { m_bActive = 0 });
        }
    }
}
