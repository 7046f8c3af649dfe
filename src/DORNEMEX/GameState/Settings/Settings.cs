namespace DORNEMEX.GameState.Settings
{
    /// <summary>
    /// Holds the player's settings. The saved block is the Data object itself, and a load adopts
    /// the loaded object.
    /// </summary>
    public class Settings
    {
        private Data m_data;

        public Settings()
        {
            m_data = new Data();
        }

        public Data Get()
        {
            return m_data;
        }

        public object GetSaveData()
        {
            return m_data;
        }

        /// <summary>
        /// Anything that is not a Data leaves the current settings in place and returns false.
        /// </summary>
        public bool NotifyLoad(object o)
        {
            Data d = o as Data;
            if (d == null)
            {
                return false;
            }

            m_data = d;
            return true;
        }
    }
}
