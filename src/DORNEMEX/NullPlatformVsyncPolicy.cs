namespace DORNEMEX
{
    /// <summary>
    /// Leaves vsync as the player's graphics settings have it, on track and in movies alike.
    /// </summary>
    public class NullPlatformVsyncPolicy : IPlatformVsyncPolicy
    {
        void IPlatformVsyncPolicy.NotifyEnterTrack()
        {
        }

        void IPlatformVsyncPolicy.NotifyLeaveTrack()
        {
        }

        void IPlatformVsyncPolicy.NotifyEnterFullscreenMovie()
        {
        }

        void IPlatformVsyncPolicy.NotifyLeaveFullscreenMovie()
        {
        }
    }
}
