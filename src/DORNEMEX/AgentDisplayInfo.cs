namespace DORNEMEX
{
    /// <summary>
    /// One message from the player's agent, shown on the agent screen.
    /// </summary>
    public class AgentDisplayInfo
    {
        public int tweetId;
        public string message;
    }
}
