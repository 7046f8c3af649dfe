namespace DORNEMEX
{
    /// <summary>
    /// Who an agent message comes from: the player's agent or a friend.
    /// </summary>
    public enum AgentPersona
    {
        AGENT,
        FRIEND
    }
}
