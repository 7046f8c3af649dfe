namespace DORNEMEX.Platform.Null
{
    /// <summary>
    /// For platforms that show no presence for the player.
    /// </summary>
    public class NullPresenceFeatures : IPlatformPresenceFeatures
    {
        public void SetUsersPresenceToInMenus(bool isPlayerActiveInGame)
        {
        }

        public void SetUsersPresenceToRacing(ITrackInfo track)
        {
        }
    }
}
