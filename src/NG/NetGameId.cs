namespace NG
{
    /// <summary>
    /// The game server's id of a game session (a lobby), as platforms pass it in invitations.
    /// Two ids with the same text are the same session.
    /// </summary>
    public class NetGameId
    {
        private readonly string m_id;

        public NetGameId(string id)
        {
            m_id = id;
        }

        public string value
        {
            get { return m_id; }
        }

        public override bool Equals(object obj)
        {
            NetGameId other = obj as NetGameId;
            return !ReferenceEquals(other, null) && other.m_id == m_id;
        }

        public override int GetHashCode()
        {
            return m_id == null ? 0 : m_id.GetHashCode();
        }

        public override string ToString()
        {
            return m_id;
        }
    }
}
