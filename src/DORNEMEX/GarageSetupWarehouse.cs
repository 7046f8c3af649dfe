using System;
using System.Collections.Generic;

namespace DORNEMEX
{
    /// <summary>
    /// The player's own garage setups, one per league, track and slot. Each mode that lets the
    /// player tune keeps a warehouse of its own, told apart by its name.
    /// </summary>
    public class GarageSetupWarehouse
    {
        public enum Slot
        {
            CUSTOM_RACE,
            CUSTOM_QUALIFY
        }

        [Serializable]
        private class Entry
        {
            public LeagueType league;
            public TrackId track_id;
            public Slot slot;
            public NHostData.GarageSetup setup;
        }

        [Serializable]
        private class GarageSaveData
        {
            public string name;
            public List<Entry> setups = new List<Entry>();
        }

        private GarageSaveData m_data;

        public GarageSetupWarehouse(string name)
        {
            m_data = new GarageSaveData();
            m_data.name = name;
        }

        /// <summary>
        /// Drops every stored setup.
        /// </summary>
        public void Clear()
        {
            m_data.setups.Clear();
        }

        public object GetGarageSaveData()
        {
            return m_data;
        }

        /// <summary>
        /// Adopts the loaded block; anything else leaves the setups as they are and returns false.
        /// </summary>
        public bool NotifyGarageLoad(object o)
        {
            GarageSaveData d = o as GarageSaveData;
            if (d == null || d.setups == null)
            {
                return false;
            }

            m_data = d;
            return true;
        }
    }
}
