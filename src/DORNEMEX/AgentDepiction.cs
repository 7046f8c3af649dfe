namespace DORNEMEX
{
    /// <summary>
    /// Who the agent screen shows speaking: the player's agent or friend. NONE is what the screen
    /// starts with, so the first depiction set always draws.
    /// </summary>
    public enum AgentDepiction
    {
        NONE,
        AGENT,
        FRIEND
    }
}
