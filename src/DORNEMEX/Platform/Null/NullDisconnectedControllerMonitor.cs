namespace DORNEMEX.Platform.Null
{
    /// <summary>
    /// For platforms that do not bind a controller to each player: no player's controller is ever
    /// reported lost (-1).
    /// </summary>
    public class NullDisconnectedControllerMonitor : IDisconnectedControllerMonitor
    {
        private int m_num_players;

        public void SetNumberPlayers(int num)
        {
            m_num_players = num;
        }

        public int GetDisconnectedControllerPlayerIdx()
        {
            return -1;
        }
    }
}
