namespace Overlay
{
    /// <summary>
    /// A message for an overlay and the controller it came from (0 for messages no controller
    /// sent).
    /// </summary>
    public struct OverlayMessage
    {
        public Message msg;
        public int controller_idx;

        public OverlayMessage(Message m, int controller)
        {
            msg = m;
            controller_idx = controller;
        }
    }
}
