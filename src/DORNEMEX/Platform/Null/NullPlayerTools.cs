using System.Collections;

namespace DORNEMEX.Platform.Null
{
    /// <summary>
    /// For platforms without a player card or an invite dialog of their own.
    /// </summary>
    public class NullPlayerTools : IPlatformPlayerTools
    {
        public void ViewPlayerInfo(string platform_user_id)
        {
        }

        public IEnumerator ProduceInviteDialog(string platform_session_id)
        {
            yield break;
        }
    }
}
