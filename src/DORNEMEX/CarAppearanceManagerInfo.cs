using System;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// How one persona may use one car appearance: the events it is run at, whether it is that
    /// persona's default, whether it is only shown to age-verified players and whether it is
    /// unlocked without a DLC.
    /// </summary>
    [Serializable]
    public class CarAppearanceManagerInfo
    {
        [SerializeField] private CarAppearanceId m_id;
        [SerializeField] private EventId[] m_events = new EventId[0];
        [SerializeField] private bool m_is_default;
        [SerializeField] private bool m_age_restricted;
        [SerializeField] private bool m_unlocked;

        public CarAppearanceId id { get { return m_id; } }

        /// <summary>
        /// The events this appearance is run at; empty slots are null.
        /// </summary>
        public EventId[] events { get { return m_events; } }

        public bool isDefault { get { return m_is_default; } }

        public bool ageRestricted { get { return m_age_restricted; } }

        public bool unlocked { get { return m_unlocked; } }

        /// <summary>
        /// Marks the appearance unlocked for the rest of the session; the manager calls it once the
        /// DLC unlock manager reports the appearance owned.
        /// </summary>
        public void Unlock()
        {
            m_unlocked = true;
        }
    }
}
